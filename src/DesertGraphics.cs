/*
 * Enable hook with an empty body; calling it does nothing.
 */
namespace Desiccation;

internal class DesertGraphics
{
    public static void OnEnable()
    {
    }
}
