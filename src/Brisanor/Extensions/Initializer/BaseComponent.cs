/*
 * Base for components that pull data assets and field components through the DATAInitializer on
 * their own GameObject. Unless initialize is true, Awake subscribes ReInitialize to that
 * initializer's reinitialize event, or returns early if there is no initializer. It then runs
 * Initialize and ReInitialize once. ReInitialize subscribes Initialize to the same event, so later
 * ReinitializeChilds calls rerun both.
 */
using Brisanor.Extensions.DATA;
using Brisanor.Extensions.Initializer;
using Sirenix.OdinInspector;

using UnityEngine;

namespace Brisanor.Extensions.Initializer
{
    public abstract class BaseComponent : BaseFieldComponent
    {

        protected bool initialize = false;

        protected DATAInitializer initializer;

        protected BaseComponent() { }

        public virtual void Awake(){
            initializer = GetComponent<DATAInitializer>();

            if (!initialize){
                if (!initializer) {
                    return;
                }
                initializer.reinitialize += ReInitialize;
            }

            Initialize();
            ReInitialize();
        }

        /// <summary>
        /// The lookup widens by initializer kind. GameObjectInitializer checks its own datas, then
        /// each SceneInitializer, then the ProjectInitializer singleton. SceneInitializer skips the
        /// first step, and ProjectInitializer asks only the singleton. With no initializer, or any
        /// other kind, it logs and yields null.
        /// </summary>
        protected void InitializeData<T>(ref T data) where T : BaseDATAScriptableObject{
            if(initializer is GameObjectInitializer){
                data = initializer.GetData<T>();

                if (data != null) return;
                
                SceneInitializer[] scInitializers = FindObjectsOfType<SceneInitializer>();

                foreach (var scInit in scInitializers) {
                    data = scInit.GetData<T>();

                    if (data != null) return;
                }

                data = ProjectInitializer.Instance.GetData<T>();
            }
            else if(initializer is SceneInitializer){
                
                SceneInitializer[] scInitializers = FindObjectsOfType<SceneInitializer>();

                foreach (var scInit in scInitializers) {
                    data = scInit.GetData<T>();

                    if (data != null) return;
                }

                data = ProjectInitializer.Instance.GetData<T>();
            }
            else if(initializer is ProjectInitializer){
                data = ProjectInitializer.Instance.GetData<T>();
            }
            else {
                Debug.Log($"{name}=> {typeof(T)}: Not found");
                data = null;
            }
        }

        /// <summary>
        /// Needs a non-null initializer. The field component may be created on demand by GetField.
        /// </summary>
        protected void InitializeField<T>(ref T data) where T : BaseFieldComponent {
            data = initializer.GetField<T>();
        }
        
        public virtual void Initialize() { }

        public virtual void ReInitialize(){
            if (!initialize) {
                // Removing before adding keeps a single Initialize subscription however often this
                // runs.
                initializer.reinitialize -= Initialize;
                initializer.reinitialize += Initialize;
            }
        }

    }
}
