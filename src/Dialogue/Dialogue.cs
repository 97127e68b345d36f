/*
 * Changes the oracles' storm warnings for desert slugcats, and holds a handler for an oracle
 * talking over a dead player. OnEnable must be called to register the two InterruptRain hooks. The
 * Looks to the Moon hook runs the game's method first and then adds lines picked by how many
 * neurons she has left. The Five Pebbles hooks only add their lines for Trailblazer or Dreamer.
 * They choose between a grim line, when save data shows the halcyon was stolen or the player was
 * thrown out, and randomly picked lines otherwise.
 */
using Desiccation.Extensions;
using MoreSlugcats;
using System;

namespace Desiccation.Dialogue
{
    internal class Dialogue
    {
        public static void OnEnable()
        {
            On.MoreSlugcats.CLOracleBehavior.InterruptRain += CLOracleBehavior_InterruptRain;
            On.SLOracleBehaviorHasMark.InterruptRain += SLOracleBehaviorHasMark_InterruptRain;
        }

        /// <summary>
        /// Only passes through to the original Update and adds no behaviour of its own.
        /// </summary>
        private static void CLOracleBehavior_Update(On.MoreSlugcats.CLOracleBehavior.orig_Update orig, MoreSlugcats.CLOracleBehavior self, bool eu)
        {
            orig.Invoke(self, eu);
        }

        private static void SLOracleBehaviorHasMark_InterruptRain(On.SLOracleBehaviorHasMark.orig_InterruptRain orig, SLOracleBehaviorHasMark self)
        {
            // The original runs before the slugcat check, so non-desert players still get the
            // game's own warning.
            orig.Invoke(self);

            // Uses the IsDesertCat extension and discards its out value.
            if (!self.player.IsDesertCat(out var _)) return;

            // Neuron counts 2 to 4 give shorter, more broken lines the fewer neurons remain. Any
            // count outside 2 to 5 adds nothing to the game's own lines.
            switch (self.State.neuronsLeft)
            {
                case 2:
                    self.dialogBox.Interrupt("...", 5);
                    self.dialogBox.NewMessage(self.Translate("...storm..."), 5);
                    self.dialogBox.NewMessage(self.Translate("run..."), 10);
                    // Nothing follows the switch, so this break has the same effect as the returns
                    // in the other cases.
                    break;

                case 3:
                    self.dialogBox.Interrupt("...", 5);
                    self.dialogBox.Interrupt(self.Translate("...storm... coming... Go!"), 10);
                    return;

                case 4:
                    self.dialogBox.Interrupt("...", 5);
                    self.dialogBox.Interrupt(self.Translate("Cold... You better go. I will be fine."), 10);
                    return;

                case 5:
                    // An opinion of Dislikes gets curt lines and leaves at once. Any other opinion
                    // falls into the unnamed block below.
                    if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Dislikes)
                    {
                        self.dialogBox.Interrupt(self.Translate("The storm is coming. You should leave."), 5);
                        self.dialogBox.NewMessage(self.Translate("..."), 20);
                        self.dialogBox.NewMessage(self.Translate("Leave."), 20);
                        if (self.player.slugcatStats.name == Enums.Slugcat.Trailblazer) self.dialogBox.NewMessage(self.Translate("I'm sure the scavengers value your company more than I, anyways."), 20);
                        return;
                    }
                    {
                        self.dialogBox.NewMessage(self.Translate("It is getting cold."), 20);
                        self.dialogBox.NewMessage(self.Translate("You better go, <PlayerName>! I will be fine."), 5);
                        if (self.player.slugcatStats.name == Enums.Slugcat.Trailblazer) self.dialogBox.NewMessage(self.Translate("It's warmer where the scavengers hide out, too!"), 20);
                        // The null-conditional makes this a no-op when no conversation is running.
                        self.currentConversation?.Destroy();
                        return;
                    }

                default:
                    return;
            }
        }

        private static void CLOracleBehavior_TalkToDeadPlayer(On.MoreSlugcats.CLOracleBehavior.orig_TalkToDeadPlayer orig, CLOracleBehavior self)
        {
            // Only Trailblazer and Dreamer get custom lines here; every other slugcat goes
            // straight to the original.
            if (self.player.slugcatStats.name == Enums.Slugcat.Trailblazer || self.player.slugcatStats.name == Enums.Slugcat.Dreamer)
            {
                // deadTalk keeps the lines from being queued more than once. The camera check only
                // queues them while the oracle is on screen.
                if (!self.deadTalk && self.oracle.room.ViewedByAnyCamera(self.oracle.firstChunk.pos, 0.0f))
                {
                    // If the halcyon was stolen or there are throw-outs, the method leaves right
                    // after queuing these two lines.
                    if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.halcyonStolen || self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts > 0)
                    {
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...don't... wake..."), 60);

                        return;
                    }

                    // The roll is drawn before the malnourished check, but a malnourished player
                    // always gets the sick lines whatever it is. Otherwise it splits into five
                    // 0.2-wide bands; for example, 0.35 fails the 0.2 test and passes the 0.4
                    // test, giving "Too cold".
                    float roll = UnityEngine.Random.value;
                    if (self.player.Malnourished)
                    {
                        self.dialogBox.NewMessage(self.Translate("...Too sick...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                    }
                    else if (roll <= 0.2f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...Friend...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("...Why did... you stay..."), 60);
                    }
                    else if (roll <= 0.4f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...Too cold... Alone again."), 60);
                    }
                    else if (roll <= 0.6f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...Wake... right up again..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...right?"), 60);
                    }
                    else if (roll <= 0.8f)
                    {
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Couldn't... make w warm..."), 60);
                    }
                    else
                    {
                        self.dialogBox.NewMessage(self.Translate("...Friend?"), 60);
                        self.dialogBox.NewMessage(self.Translate("Why...?"), 60);
                    }

                    // Once set, later calls skip straight to the original.
                    self.deadTalk = true;
                }
            }
            orig.Invoke(self);
        }

        private static void CLOracleBehavior_InterruptRain(On.MoreSlugcats.CLOracleBehavior.orig_InterruptRain orig, CLOracleBehavior self)
        {
            // Outside a desert campaign the game's own behaviour runs unchanged.
            if (!Plugin.DesertPlayer(self.oracle.room.world.game.StoryCharacter))
            {
                orig.Invoke(self);
                return;
            }
            if (self.player.slugcatStats.name == Enums.Slugcat.Trailblazer || self.player.slugcatStats.name == Enums.Slugcat.Dreamer)
            {
                // This grim line replaces the original entirely, because the method returns
                // without invoking it.
                if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.halcyonStolen || self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts > 0)
                {
                    self.dialogBox.Interrupt(self.Translate("...Stay... and freeze..."), 60);
                    return;
                }
                else
                {
                    // Each test draws a fresh random value. The first branch has a 30% chance, the
                    // second 30% of the remaining 70% (21%), and the last 49%. Only the last
                    // branch goes on to the original.
                    if (UnityEngine.Random.value < 0.3f)
                    {
                        self.dialogBox.Interrupt(self.Translate("...Cold coming..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...You will... still be hurt..."), 60);
                        return;
                    }
                    else if (UnityEngine.Random.value < 0.3f)
                    {
                        self.dialogBox.Interrupt(self.Translate("...Please please find... Warmth."), 60);
                        return;
                    }
                    else
                    {
                        self.dialogBox.Interrupt(self.Translate("...Find heat... Cold is d ...danger."), 60);
                        self.dialogBox.NewMessage(self.Translate("...I can't... make warm anymore..."), 60);
                    }
                }
            }
            orig.Invoke(self);
        }
    }
}
