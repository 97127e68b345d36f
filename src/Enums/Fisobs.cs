/*
 * Registers PoisonSpear as a new abstract object type the first time this class is touched.
 */
namespace Desiccation.Enums
{
    public static class Fisobs
    {
        public static AbstractPhysicalObject.AbstractObjectType PoisonSpear = new AbstractPhysicalObject.AbstractObjectType("PoisonSpear", true);
    }
}
