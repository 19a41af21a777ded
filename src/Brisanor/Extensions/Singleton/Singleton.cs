/*
 * Lazily resolves one T: the first access searches the scene, creates a GameObject named after the
 * type if none is found, and marks the result DontDestroyOnLoad so it survives scene loads.
 */
using UnityEngine;

namespace Brisanor.Extensions.Singleton
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T instance;

        public static T Instance
        {
            get
            {
                if (instance == default(T))
                {
                    instance = (T)FindObjectOfType(typeof(T));

                    if (instance == default(T))
                    {
                        instance = new GameObject("" + typeof(T)).AddComponent<T>();
                    }

                    DontDestroyOnLoad(instance);
                }

                return instance;
            }
        }
    }
}
