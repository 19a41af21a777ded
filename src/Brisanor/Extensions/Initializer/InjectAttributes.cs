namespace Brisanor.Extensions.Initializer
{
    /// <summary>
    /// A field component marked so lives on the project initializer.
    /// </summary>
    public class ProjectInject : Inject
    {
    }

    /// <summary>
    /// A field component marked so lives on the scene initializer.
    /// </summary>
    public class SceneInject : Inject
    {
    }
}
