using UnityEngine;

namespace Brisanor.Extensions.Initializer
{
    /// <summary>
    /// The one project initializer: the scene's, or one created on first use, kept across scene loads.
    /// </summary>
    public class ProjectInitializer : DATAInitializer
    {
        private static ProjectInitializer instance;

        public static ProjectInitializer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProjectInitializer>();

                    if (instance == null)
                    {
                        instance = new GameObject(nameof(ProjectInitializer)).AddComponent<ProjectInitializer>();
                    }

                    DontDestroyOnLoad(instance);
                }

                return instance;
            }
        }
    }
}
