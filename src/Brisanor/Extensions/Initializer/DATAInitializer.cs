/*
 * Base for initializers that own a scope's data assets and field components. Awake ensures a
 * components child GameObject exists to host created fields, then calls Initialize. GetData and
 * GetField return the first entry whose type is T or derives from T. GetField chooses the scope
 * from T's attributes and creates a missing component on that scope's host, so later calls get the
 * same instance. ReinitializeChilds raises reinitialize for subscribed components.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sirenix.OdinInspector;

using Brisanor.Extensions.DATA;
using UnityEngine;

namespace Brisanor.Extensions.Initializer{
    [RequireComponent(typeof(InitializerHelper))]
    public abstract class DATAInitializer : SerializedMonoBehaviour{

        public GameObject components;

        [InlineEditor]
        [SerializeField] public List<BaseDATAScriptableObject> datas = new List<BaseDATAScriptableObject>();
        
        [InlineEditor]
        [SerializeField] public List<Component> fields = new List<Component>();

        public event Action reinitialize;

        protected DATAInitializer() { }

        protected virtual void Awake(){

            // When unassigned, an unnamed GameObject is created and parented here to hold added
            // fields.
            if (!components){
                components = new GameObject();
                components.transform.SetParent(transform);
            }

            Initialize();
        }

        public T GetData<T>() where T : BaseDATAScriptableObject
            => datas.Count > 0 ? datas.Find(x => x.GetType() == typeof(T) || x.GetType().IsSubclassOf(typeof(T))) as T : null;

        public T GetField<T>() where T : BaseFieldComponent {
            T field;

            if (typeof(T).GetCustomAttributes(true).Any(x => x.GetType().Equals(typeof(ProjectInject)))){

                // The assignment doubles as the test through Unity's object-to-bool conversion.
                // With no match, a new component is added to the singleton's host and registered.
                if ( (field = ProjectInitializer.Instance.fields.Find(x => x.GetType() == typeof(T) || x.GetType().IsSubclassOf(typeof(T))) as T) ) {
                    return field;
                }

                field = ProjectInitializer.Instance.components.AddComponent<T>();
                ProjectInitializer.Instance.fields.Add(field);
            }
            else if(typeof(T).GetCustomAttributes(true).Any(x => x.GetType().Equals(typeof(SceneInject)))){
                // With several SceneInitializers loaded, whichever one FindObjectOfType returns is
                // used.
                var initializer = FindObjectOfType<SceneInitializer>();
                
                if ( (field = initializer.fields.Find(x => x.GetType() == typeof(T) || x.GetType().IsSubclassOf(typeof(T))) as T) ) {
                    return field;
                }

                field = initializer.components.AddComponent<T>();
                initializer.fields.Add(field);
            }else{

                if ((field = fields.Find(x => x.GetType() == typeof(T) || x.GetType().IsSubclassOf(typeof(T))) as T)){
                    return field;
                }

                field = components.AddComponent<T>();
                fields.Add(field);
            }
            
            return field;
        }

        public virtual void Initialize() { }

        public void ReinitializeChilds(){
            reinitialize?.Invoke();
        }
    }

}
