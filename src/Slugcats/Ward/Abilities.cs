/*
 * Declares an internal class with no members in the Ward namespace.
 */
namespace Desiccation.Slugcats.Ward
{
    internal class Abilities
    {
    }
}
