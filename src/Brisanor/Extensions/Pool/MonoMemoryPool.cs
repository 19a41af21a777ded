/*
 * Pools of Unity components that tie each item's GameObject active flag to its pool state. New
 * clones and despawned items are switched off, and spawned items are switched on. The six classes
 * differ only in which MemoryPool base they extend, one for each count of type parameters, and
 * each overrides the same three hooks of MemoryPoolBase in the same way.
 */
using UnityEngine;


namespace Brisanor.Extensions.Pool
{
    public abstract class MonoMemoryPool<TValue> : MemoryPool<TValue>
        where TValue : Component
    {
        /// <summary>
        /// Clones start hidden, so the initial fill in Construct and any ExpandPool growth leave
        /// nothing visible in the scene.
        /// </summary>
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs after GetInternal has moved the item to the active list, so the object appears only
        /// once it is tracked as spawned.
        /// </summary>
        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivating rather than destroying keeps the clone in the scene, ready for the next
        /// spawn.
        /// </summary>
        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same hooks as the parameterless variant; only the base class differs.
    /// </summary>
    public abstract class MonoMemoryPool<TParam1, TValue> : MemoryPool<TParam1, TValue>
        where TValue : Component
    {
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }

    public abstract class MonoMemoryPool<TParam1, TParam2, TValue> : MemoryPool<TParam1, TParam2, TValue>
        where TValue : Component
    {
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }

    public abstract class MonoMemoryPool<TParam1, TParam2, TParam3, TValue> : MemoryPool<TParam1, TParam2, TParam3, TValue>
        where TValue : Component
    {
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }

    public abstract class MonoMemoryPool<TParam1, TParam2, TParam3, TParam4, TValue> : MemoryPool<TParam1, TParam2, TParam3, TParam4, TValue>
        where TValue : Component
    {
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }

    public abstract class MonoMemoryPool<TParam1, TParam2, TParam3, TParam4, TParam5, TValue> : MemoryPool<TParam1, TParam2, TParam3, TParam4, TParam5, TValue>
        where TValue : Component
    {
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }
}
