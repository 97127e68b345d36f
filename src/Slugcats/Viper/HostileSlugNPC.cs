/*
 * Declares an empty enable hook and an abstract AI class whose constructor does nothing.
 */
namespace Desiccation.Slugcats.Viper;

internal class HostileSlugNPC
{
    public static void OnEnable()
    {
    }
}

public class HostileSlugNPCAbstractAI
{
    public HostileSlugNPCAbstractAI(World world, AbstractCreature parent)
    {
    }
}
