/*
 * Attaches extra per-instance state to each CLOracleBehavior through a ConditionalWeakTable. The
 * Pebbles entry is created on first access and is dropped when its behavior object is garbage
 * collected.
 */
using MoreSlugcats;
using System.Runtime.CompilerServices;
using Desiccation.SaveData;
using UnityEngine;

namespace Desiccation.ExtendedPebbles
{
    public static class PebblesCWT
    {
        public static readonly ConditionalWeakTable<CLOracleBehavior, Pebbles> CWT = new();
        /// <summary>
        /// GetValue only runs the factory when the key has no entry yet, so repeated calls return
        /// the same Pebbles object.
        /// </summary>
        public static Pebbles PebblesCWTData(this CLOracleBehavior pebble) => CWT.GetValue(pebble, _ => new Pebbles());

        public class Pebbles
        {
            public int stage;
            public bool knowsWhatYouDid;
            public bool playerHasMark;
            public bool killQuest;
            public CLOracleBehavior self;
            public int kills;
            public bool friend;
            public int assumedKills;
            public int counter;
            public int speechCounter;

            /// <summary>
            /// Reads through self, which the factory never sets, so self must be assigned before
            /// State is used.
            /// </summary>
            public CLOracleState State => DesiccationSaveData.DSave(self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData).CLOracleState;
        }
    }
}
