/*
 * Attaches per-instance mod data to Creature and AbstractCreature objects through
 * ConditionalWeakTables, so each entry lives only as long as its game object; each extension
 * method returns the existing entry or creates a default one on first access.
 */
using System.Runtime.CompilerServices;
// ReSharper disable InconsistentNaming

namespace Desiccation;

public static class CreatureCwt
{
    public class Crit
    {
        public int stage;
        public int venomCounter;
        public float[] heldMasses;
    }
    public static readonly ConditionalWeakTable<Creature, Crit> CWT = new();

    public static Crit PebblesCWTData(this Creature pebble)
    {
        return CWT.GetValue(pebble, _ => new Crit());
    }
}

public static class AbstractCreatureCwt
{
    public class AbCrit
    {
        public float Hyperthermia;
        public bool HyperthermiaImmune;
    }

    public static readonly ConditionalWeakTable<AbstractCreature, AbCrit> CWT = new();

    public static AbCrit PebblesCWTData(this AbstractCreature pebble)
    {
        return CWT.GetValue(pebble, _ => new AbCrit());
    }
}
