/*
 * Enable hook with an empty body; calling it does nothing.
 */
namespace Desiccation;

internal class Desert
{
    public static void OnEnable()
    {
    }
}
