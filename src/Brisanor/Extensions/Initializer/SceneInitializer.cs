/*
 * Adds nothing to DATAInitializer; in the example it holds the LevelData.
 */
namespace Brisanor.Extensions.Initializer
{
    public class SceneInitializer : DATAInitializer
    {
    }
}
