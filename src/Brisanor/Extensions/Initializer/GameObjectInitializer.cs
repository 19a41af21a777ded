/*
 * Adds nothing to DATAInitializer; the example's hero holds its HeroData in one.
 */
namespace Brisanor.Extensions.Initializer
{
    public class GameObjectInitializer : DATAInitializer
    {
    }
}
