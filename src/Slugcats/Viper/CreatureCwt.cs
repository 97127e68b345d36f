/*
 * Keeps venom, bite and tag state for each creature in a weak table, creating a zeroed record the
 * first time a creature is looked up.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Desiccation.Slugcats.Viper
{
    public static class CreatureCwt
    {
        public class Crit
        {
            public int stage;
            public bool envenomed = false;
            public bool lethalVenom = false;
            public int lethalVenomCounter = 0;
            public int bites = 0;
            public AbstractCreature tag;
            public BodyChunk tagChunk;
            public int venomCounter;
        }
        public static readonly ConditionalWeakTable<Creature, Crit> CWT = new();
        /// <summary>
        /// Every call for the same creature returns the same record, so changes made by one caller
        /// are seen by all.
        /// </summary>
        public static Crit PebblesCWTData(this Creature creature) => CWT.GetValue(creature, _ => new());
    }
}
