/*
 * Keeps a pool of prefab clones split between an inactive list and an active list, and moves items
 * between the two on spawn and despawn. Construct fills the inactive list. GetInternal hands out
 * the last inactive item and calls ExpandPool to grow the pool by settings.expandMethod when the
 * list is empty. Despawn and DespawnLast put items back. Subclasses react to each step through the
 * OnCreated, OnSpawned and OnDespawned hooks, which run after the lists are updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using UnityEngine;
using Object = UnityEngine.Object;
using Sirenix.OdinInspector;

namespace Brisanor.Extensions.Pool
{
    public abstract class MemoryPoolBase<TContract> : IMemoryPool
    {
        /// <summary>
        /// Prefab cloned by AllocNew; what enters the pool is the clone's TContract component from
        /// GetComponent, so the prefab must carry one.
        /// </summary>
        [Required(InfoMessageType.Warning)]
        [AssetsOnly]
        [OnValueChanged("HasPool", includeChildren: false)]
        public GameObject poolObject;
        [HideInInspector]
        public Transform parent;
        [FoldoutGroup("DisplaySettings")]
        [HideInEditorMode]
        [ReadOnly]
        [InlineEditor(InlineEditorModes.GUIAndPreview)]
        public List<TContract> inactiveItems;
        [FoldoutGroup("DisplaySettings")]
        [HideInEditorMode]
        [ReadOnly]
        [InlineEditor(InlineEditorModes.GUIAndPreview)]
        public List<TContract> activeItems;
        /// <summary>
        /// Count of handed-out items, raised in GetInternal and lowered in Despawn and DespawnLast;
        /// NumActive reads this counter rather than activeItems.Count.
        /// </summary>
        [FoldoutGroup("DisplaySettings")]
        [CustomValueDrawer("MyStaticCustomDrawerInstance")]
        [ReadOnly]
        [HideInEditorMode]
        public int activeCount = 0;
        public MemoryPoolSettings settings = new MemoryPoolSettings();

        /// <summary>
        /// Must run before any spawn, because it creates both lists; a null _settings keeps the
        /// current settings object. With initialSize 3, three clones are made, each passed through
        /// OnCreated, and all start inactive.
        /// </summary>
        public void Construct(Transform _parent, MemoryPoolSettings _settings = null)
        {
            if (_settings != null)
                settings = _settings;

            inactiveItems = new List<TContract>(settings.initialSize);
            activeItems = new List<TContract>();

            for (var i = 0; i < settings.initialSize; i++)
            {
                inactiveItems.Add(AllocNew());
            }
        }

        public IEnumerable<TContract> InactiveItems
        {
            get
            {
                return inactiveItems;
            }
        }

        public int NumTotal
        {
            get { return NumInactive + NumActive; }
        }

        public int NumInactive
        {
            get
            {
                return inactiveItems.Count;
            }
        }

        public int NumActive
        {
            get { return activeCount; }
        }

        public Type ItemType
        {
            get
            {
                return typeof(TContract);
            }
        }

        public void Despawn(TContract item)
        {
            // Rejects an item that is already in the inactive list, so returning one object twice
            // fails here rather than letting it be handed to two callers later.
            Assert.That(!inactiveItems.Contains(item),
                "Tried to return an item to pool {0} twice", GetType());

            activeCount--;
            activeItems.Remove(item);
            inactiveItems.Add(item);

            OnDespawned(item);
        }

        /// <summary>
        /// Returns the most recently spawned item, because GetInternal appends to the end of
        /// activeItems; with nothing active it does nothing.
        /// </summary>
        public void DespawnLast()
        {
            if (activeItems.Count == 0)
                return;

            activeCount--;
            var item = activeItems.Last();
            activeItems.Remove(item);
            inactiveItems.Add(item);

            OnDespawned(item);
        }

        TContract AllocNew()
        {
            TContract instance = Object.Instantiate(poolObject).GetComponent<TContract>();

            OnCreated(instance);

            return instance;
        }

        /// <summary>
        /// Reuses the last inactive item first, in stack order, and calls ExpandPool only when none
        /// are left; OnSpawned runs after the item is counted as active.
        /// </summary>
        protected TContract GetInternal()
        {
            if (inactiveItems.Count == 0)
            {
                ExpandPool();
            }

            var item = inactiveItems.Last();
            inactiveItems.Remove(inactiveItems.Last());
            activeItems.Add(item);

            activeCount++;

            OnSpawned(item);

            return item;
        }

        void ExpandPool()
        {
            switch (settings.expandMethod)
            {
                case PoolExpandMethods.Fixed:
                    {
                        Debug.LogWarning("Maximum size on " + this.ToString() + "Pool");
                        break;
                    }
                case PoolExpandMethods.OneAtATime:
                    {
                        inactiveItems.Add(AllocNew());
                        break;
                    }
                case PoolExpandMethods.Double:
                    {
                        if (NumTotal == 0)
                        {
                            inactiveItems.Add(AllocNew());
                        }
                        else
                        {
                            // NumTotal is captured before the loop because each Add raises it.
                            // With 4 active and 0 inactive, 4 clones are added, for a total of 8.
                            var numToAdd = NumTotal;

                            for (var i = 0; i < numToAdd; i++)
                            {
                                inactiveItems.Add(AllocNew());
                            }
                        }

                        break;
                    }
                default:
                    {
                        // Any expandMethod value other than the three handled cases throws.
                        throw Assert.CreateException();
                    }
            }
        }

        protected virtual void OnDespawned(TContract item)
        {
        }

        protected virtual void OnSpawned(TContract item)
        {
        }

        protected virtual void OnCreated(TContract item)
        {
        }
    }
}
