/*
 * Gives the Dreamer slugcat its own behaviour by hooking game methods, plus a shared music
 * override for three story characters. Once OnEnable registers the hooks, Player_UpdateMSC runs
 * after every Player.UpdateMSC. For the Dreamer it calls CapCheck to turn karma into a jump cap,
 * then ClassMechanicsDreamer, which gates the jump mechanics on karma and pings regions whose echo
 * has not been fully met. Per-player state such as jump counters, cooldowns and the saved rain
 * timer lives in the object returned by IsDesertCat. The rain spell is the exception: its active
 * flag, beginRain, is one static shared by all players.
 */
using Fisobs.Core;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using System;
using Desiccation.Enums;
using Desiccation.Extensions;
using System.Runtime.CompilerServices;
using static SlugBase.Features.FeatureTypes;

namespace Desiccation.Dreamer;

/// <summary>
/// Holds only static hook handlers and helpers, so it is never instantiated and all of its state is
/// static.
/// </summary>
internal class DreamerDynamics
{
    /// <summary>
    /// Static, so one value is shared by every player and game. Judgements only casts while it is
    /// false and sets it true, and BeginRain does nothing while it is false.
    /// </summary>
    public static bool beginRain;

    /// <summary>
    /// Each += adds another subscription, so calling this more than once would make every handler
    /// below run several times per call.
    /// </summary>
    public static void OnEnable()
    {
        On.Player.UpdateMSC += Player_UpdateMSC;
        On.MoreSlugcats.HalcyonPearl.MusicControl += HalcyonPearl_MusicControl;
        On.PoleMimic.ChunkTastyness_BodyChunk += PoleMimic_ChunkTastyness_BodyChunk;
        On.GhostConversation.AddEvents += GhostConversation_AddEvents;
        On.PoleMimic.BeingClimbedOn += PoleMimic_BeingClimbedOn;
        On.Mushroom.BitByPlayer += Mushroom_BitByPlayer;
    }
    /// <summary>
    /// For Dreamer, Trailblazer and Viper, this keeps requesting the Halcyon song and skips the
    /// original until a HalcyonSong is playing. After that it falls through to the original music
    /// control.
    /// </summary>
    static void HalcyonPearl_MusicControl(On.MoreSlugcats.HalcyonPearl.orig_MusicControl orig, MoreSlugcats.HalcyonPearl self)
    {
        if (self.room.game.StoryCharacter == Desiccation.Enums.Slugcat.Dreamer || self.room.game.StoryCharacter == Desiccation.Enums.Slugcat.Trailblazer || self.room.game.StoryCharacter == Desiccation.Enums.Slugcat.Viper)
        {
            if (self.room.game.manager.musicPlayer.song == null || !(self.room.game.manager.musicPlayer.song is HalcyonSong))
            {
                self.room.game.manager.musicPlayer.RequestHalcyonSong("NA_19x - Halcyon Memories");
                return;
            }
        }
        orig.Invoke(self);
    }
    /// <summary>
    /// For a Dreamer save the original is never invoked, so the vanilla echo dialogue is replaced
    /// outright. Lines are appended by echo id, and any id not listed gets only the karma-cap lines
    /// just below, or no events at all.
    /// </summary>
    static void GhostConversation_AddEvents(On.GhostConversation.orig_AddEvents orig, GhostConversation self)
    {
        if (self.ghost.room.world.game.GetStorySession.saveStateNumber == Desiccation.Enums.Slugcat.Dreamer)
        {
            // These two lines come before any echo-specific text, and they are added for every
            // echo when the karma cap is 9. Several branches below check the same cap to add or
            // drop a closing line.
            if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.karmaCap == 9)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "You have what you could ask for.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "We cannot assist you any further...", 0));
            }
            if (self.id == Conversation.ID.Ghost_CC)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "We remain even now, still ignoring the bitter cold.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Is this what you find in your dreams? Salvation, or imprisonment?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "We are as permanent as the changing landscapes around us.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Nobody was ready for our experiences, and you commune with ghosts to cope with this.", 0));
            }
            else if (self.id == Conversation.ID.Ghost_SI)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "Another one adorned with beads of amber, so close and yet so unreachable.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "I and We both can hear everyone's voices, the silence too deafening.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Our lives are like water now, old friend. They will never be exactly like how they once were.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Maybe it is better to not try to find your own reflection amidst the disorder.", 0));
                if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.karmaCap == 9)
                    self.events.Add(new Conversation.TextEvent(self, 10, "How is Bell, anyways? We are near each other, you know.", 0));
            }
            else if (self.id == Conversation.ID.Ghost_LF)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "Are we bound by frustration? By memories, or maybe by regrets?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Is there an answer for why there are seas of memories, tethered to this world?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "By trying to eliminate our consciousness, we stay put with knowledge banging against our distorted minds.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Do you feel the same entrapment with your old home, these farms away from the cities of the end times?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "We both tended to the grasses here, and they remember, old friend.", 0));
                if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.karmaCap != 9)
                    self.events.Add(new Conversation.TextEvent(self, 10, "Do you?", 0));
            }
            else if (self.id == Conversation.ID.Ghost_SB)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "How long does an undoing take?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Eons, or maybe minutes?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "The world marches on, and all the void has to say about it is spit out a little messenger.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Are you a little mockery of what we once preached? Something older, something newer...", 0));
                if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.karmaCap != 9)
                    self.events.Add(new Conversation.TextEvent(self, 10, "Or one of my kin? I cannot tell. There is no need for sight when there is nothing left.", 0));
                else
                    self.events.Add(new Conversation.TextEvent(self, 10, "Or one of us? Your presence is easy to grasp, friend.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "You must want an answer from me, don't you>", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "There is and isn't an undoing, that must be the answer! If the world changes to what you pilgrims want to see, then so must what I say.", 0));
            }
            else if (ModManager.MSC && self.id == MoreSlugcats.MoreSlugcatsEnums.ConversationID.Ghost_UG)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "Can you see it? This fragment of something greater?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "There is a beauty in life trapped within us both. We are one and the same, in a way!", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "We both had to escape, but from what? What did our peers say, so long ago?", 0));
                // A save with 50 or more deaths gets an extra line. The Ghost_MS branch below uses
                // the same threshold.
                if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.deaths >= 50)
                    self.events.Add(new Conversation.TextEvent(self, 10, "No matter the frustrations, we both remain.", 0));
            }
            else if (ModManager.MSC && self.id == MoreSlugcats.MoreSlugcatsEnums.ConversationID.Ghost_SL)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "To call what we stood on a god...", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Wasn't it meant to be the architects who were the deities, not the constructions?", 0));
                // Any nonzero throw-out count from the save's world data adds two lines.
                if (self.ghost.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts > 0)
                {
                    self.events.Add(new Conversation.TextEvent(self, 10, "Even our creations don't respect us anymore.", 0));
                    self.events.Add(new Conversation.TextEvent(self, 10, "Did they forget the rules and laws we placed into every atom of their being?", 0));
                }
                self.events.Add(new Conversation.TextEvent(self, 10, "Common sense was thrown away. We can all tell you that, friend.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "You put your frustrations into the words of your long-gone kin...", 0));
                // The closing line is picked fresh on each conversation, with even odds for either
                // sentence.
                if (UnityEngine.Random.value < 0.5f)
                    self.events.Add(new Conversation.TextEvent(self, 10, "But we speak our minds nonetheless.", 0));
                else
                    self.events.Add(new Conversation.TextEvent(self, 10, "But we scream nonetheless!", 0));
            }
            else if (ModManager.MSC && self.id == MoreSlugcats.MoreSlugcatsEnums.ConversationID.Ghost_CL)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "Can it even be called attunement?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "Is it not just an old memory, of something you grasped so long ago?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "There is an ancient pain in your eyes.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "It will never leave.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "The tide was never meant to be challenged.", 0));
                if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.karmaCap != 9)
                {
                    self.events.Add(new Conversation.TextEvent(self, 10, "Seek no more of us, live in ignorance.", 0));
                    self.events.Add(new Conversation.TextEvent(self, 10, "The tide claims pilgrims like you.", 0));
                }
            }
            else if (ModManager.MSC && self.id == MoreSlugcats.MoreSlugcatsEnums.ConversationID.Ghost_MS)
            {
                self.events.Add(new Conversation.TextEvent(self, 10, "Have you climbed to the top of here for enlightenment?", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "I must confess that there is nothing here, but your journey could be considered enlightenment itself.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "There is something to be loved about watching the struggle.", 0));
                if (self.ghost.room.game.GetStorySession.saveState.deathPersistentSaveData.deaths >= 50)
                    self.events.Add(new Conversation.TextEvent(self, 10, "And you sure have struggled!", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "It, in all words, is what we had to bind ourselves to this world.", 0));
                self.events.Add(new Conversation.TextEvent(self, 10, "It's rather nice to be able to walk, still. Enjoy it, old friend!", 0));
            }
        }
        else
            orig.Invoke(self);
    }
    /// <summary>
    /// Scoring a null chunk or any chunk of a Dreamer player as 0 makes the pole mimic treat it as
    /// worthless to grab. Every other chunk keeps the original score.
    /// </summary>
    static float PoleMimic_ChunkTastyness_BodyChunk(On.PoleMimic.orig_ChunkTastyness_BodyChunk orig, PoleMimic self, BodyChunk chunk)
    {
        if (chunk == null || (chunk.owner is Player && (chunk.owner as Player).slugcatStats.name == Desiccation.Enums.Slugcat.Dreamer))
        {
            return 0f;
        }
        return orig.Invoke(self, chunk);
    }

    /// <summary>
    /// For a Dreamer climbing on it, the mimic stays asleep instead of running the original
    /// reaction. It resets its delay counter to 40 and its mimic level to 0.5, drops any wish to
    /// wake up, and detaches its tip if it is free standing.
    /// </summary>
    static void PoleMimic_BeingClimbedOn(On.PoleMimic.orig_BeingClimbedOn orig, PoleMimic self, Creature crit)
    {
        if (crit is Player && (crit as Player).slugcatStats.name == Desiccation.Enums.Slugcat.Dreamer)
        {
            self.mimicDelayCounter = 40;
            self.mimic = 0.5f;
            // The grab sound plays only while the mimic has no wake-up count running and is still
            // in a room.
            if (self.wakeUpCounter == 0 && self.room != null)
            {
                self.room.PlaySound(SoundID.Player_Grab_Pole_Mimic, crit.mainBodyChunk.pos);
            }
            self.wantToWakeUp = false;
            if (self.freeStanding)
            {
                self.tipAttached = false;
            }
            return;
        }
        orig.Invoke(self, crit);
    }

    /// <summary>
    /// For a Dreamer, one bite consumes the whole mushroom. It is pulled to the grabber, counted as
    /// eaten, and SaintStagger(200) is applied. The grasp is released before the mushroom is
    /// destroyed, so the player is not left holding a destroyed object. Every other grabber gets
    /// the original bite.
    /// </summary>
    static void Mushroom_BitByPlayer(On.Mushroom.orig_BitByPlayer orig, Mushroom self, Creature.Grasp grasp, bool eu)
    {
        if ((grasp.grabber as Player).slugcatStats.name == Desiccation.Enums.Slugcat.Dreamer)
        {
            self.firstChunk.MoveFromOutsideMyUpdate(eu, grasp.grabber.mainBodyChunk.pos);
            (grasp.grabber as Player).ObjectEaten(self);
            (grasp.grabber as Player).SaintStagger(200);
            grasp.Release();
            self.Destroy();
            return;
        }
        else
        {
            orig.Invoke(self, grasp, eu);
        }
    }
    /// <summary>
    /// GetKeyDown is true only on the frame the key goes down, so this check has to run every
    /// frame. A cast needs key 1 pressed while up is held, no spell already active, and at least
    /// one food pip, which the cast spends.
    /// </summary>
    public static void Judgements(Player self)
    {
        if (!self.IsDesertCat(out var desiccationData))
            return;
        if (UnityEngine.Input.GetKeyDown("1") && self.input[0].y > 0 && !beginRain && self.FoodInStomach > 0)
        {
            Debug.Log("RAINSPELL time! Returning: " + desiccationData.returnRain.ToString());
            beginRain = true;
            self.SubtractFood(1);
            BeginRain(self, desiccationData.returnRain);
        }
    }
    /// <summary>
    /// Swaps the rain cycle timer in and out of the player's data. The first call takes time,
    /// because returnRain starts false. For example, with the timer at 3000 of 20000, 3000 is saved
    /// and the timer jumps to 20000. The next call restores 3000. If hasRainCalled is set, that
    /// flag is cleared and nothing else happens.
    /// </summary>
    public static void BeginRain(Player self, bool returnRain)
    {
        if (!self.IsDesertCat(out var desiccationData))
            return;
        if (beginRain)
        {
            if (!desiccationData.hasRainCalled)
            {
                // Both branches test the parameter, not desiccationData.returnRain. Flipping the
                // field inside one branch therefore cannot make the other branch also run in the
                // same call.
                if (returnRain)
                {
                    Debug.Log("RAINSPELL Dreamer Cycle jumper called! Bringing back time! " + self.room.world.rainCycle.timer.ToString());
                    self.room.world.rainCycle.timer = desiccationData.timer;
                    desiccationData.timer = 0;
                    desiccationData.returnRain = false;
                }
                // Either branch then has the blizzard refresh below run.
                if (!returnRain)
                {
                    // The current cycle time is saved before it is overwritten, to be given back.
                    desiccationData.timer = self.room.world.rainCycle.timer;
                    // Setting the timer to cycleLength moves the cycle straight to its end.
                    self.room.world.rainCycle.timer = self.room.world.rainCycle.cycleLength;
                    Debug.Log("RAINSPELL Dreamer Cycle jumper called! Taking time! " + self.room.world.rainCycle.timer.ToString());
                    desiccationData.returnRain = true;
                }
                // Blizzard graphics exist only on some cameras. When present, they are flagged to
                // rebuild their wind map and graphics so the changed timer is reflected.
                if (self.room.game.cameras[0].blizzardGraphics != null)
                {
                    self.room.game.cameras[0].blizzardGraphics.windMapUpdate = true;
                    self.room.game.cameras[0].blizzardGraphics.needsUpdate = true;
                }
            }
            else
                desiccationData.hasRainCalled = false;
        }
    }
    /// <summary>
    /// The original runs first, so the vanilla MSC update has already happened when the Dreamer
    /// mechanics run. CapCheck is called before ClassMechanicsDreamer so that canJumpAgain is
    /// computed against this frame's jump cap.
    /// </summary>
    public static void Player_UpdateMSC(On.Player.orig_UpdateMSC orig, Player self)
    {
        orig.Invoke(self);
        if (self.slugcatStats.name == Desiccation.Enums.Slugcat.Dreamer)
        {
            DreamerJumps.CapCheck(self);
            ClassMechanicsDreamer(self);
        }
    }
    /// <summary>
    /// In story mode, karma below 4 disables both the jump mechanics and the echo pings. In arena
    /// sessions they always run, whatever the karma.
    /// </summary>
    public static void ClassMechanicsDreamer(Player self)
    {
        if (!self.IsDesertCat(out var desiccationData))
            return;
        if (self.Karma < 4 && !self.room.game.IsArenaSession)
        {
            return;
        }

        DreamerJumps.DreamerJumpMechanics(self);

        if (self.abstractCreature.world.game.IsStorySession && self.room.world.region != null)
        {
            // The first region seen only seeds lastPingRegion, so entering it never produces a
            // ping.
            if (self.lastPingRegion == "")
            {
                self.lastPingRegion = self.room.world.region.name;
            }
            // lastPingRegion is updated before the echo check, so each change of region can ping
            // at most once. Gate rooms are skipped so that passing through a gate does not count
            // as arriving.
            if (self.lastPingRegion != self.room.world.region.name && !self.room.abstractRoom.gate)
            {
                self.lastPingRegion = self.room.world.region.name;
                // Whether a region has an echo is checked against Saint's echo placement, not the
                // Dreamer's.
                if (self.room != null && World.CheckForRegionGhost(MoreSlugcatsEnums.SlugcatStatsName.Saint, self.room.world.region.name))
                {
                    GhostWorldPresence.GhostID id = GhostWorldPresence.GetGhostID(self.room.world.region.name);
                    // A ping is added when the echo has never been talked to in this save, or has
                    // been talked to fewer than 2 times.
                    if (!(self.room.game.session as StoryGameSession).saveState.deathPersistentSaveData.ghostsTalkedTo.ContainsKey(id) || (self.room.game.session as StoryGameSession).saveState.deathPersistentSaveData.ghostsTalkedTo[id] < 2)
                    {
                        self.room.AddObject(new GhostPing(self.room));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Handles mid-air jumps. CapCheck sets how many repeat jumps are allowed, DreamerJumpMechanics
    /// decides each frame whether a jump fires and when the counters reset, and GhostJump applies
    /// one jump.
    /// </summary>
    internal class DreamerJumps
    {
        /// <summary>
        /// Each call overwrites jumpCap as karma minus 4 for karma 5 to 9 (cap 1 to 5), or 0 below
        /// 5. Karma above 9 leaves the cap unchanged. At karma 4, ClassMechanicsDreamer still runs
        /// but the cap is 0, so only the first jump after a reset is possible.
        /// </summary>
        public static void CapCheck(Player self)
        {
            if (!self.IsDesertCat(out var desiccationData))
                return;
            if (self.Karma == 5)
                desiccationData.jumpCap = 1;
            if (self.Karma == 6)
                desiccationData.jumpCap = 2;
            if (self.Karma == 7)
                desiccationData.jumpCap = 3;
            if (self.Karma == 8)
                desiccationData.jumpCap = 4;
            if (self.Karma == 9)
                desiccationData.jumpCap = 5;
            if (self.Karma < 5)
                desiccationData.jumpCap = 0;
        }
        /// <summary>
        /// Applies one jump. It marks the jump, sets several lock and effect timers, adds visuals,
        /// sounds and a loud noise, then sets the body chunks' velocities. Its airCap is 12, while
        /// the recovery logic in DreamerJumpMechanics uses 15.
        /// </summary>
        public static void GhostJump(Player self)
        {
            if (!self.IsDesertCat(out var desiccationData))
                return;
            desiccationData.dreamerJumped = true;
            Debug.Log("Jump initiated. Counter = " + desiccationData.counter.ToString() + "! Cap = " + desiccationData.jumpCap.ToString());

            // pyroJumpDropLock and noGrabCounter are set to fixed values on every jump, so
            // repeated jumps restart them rather than add to them. holoCount gets the same
            // reset-style treatment.
            self.pyroJumpDropLock = 40;
            desiccationData.holoCount = 20;
            desiccationData.haloDrain = 18;
            self.noGrabCounter = 5;
            Vector2 pos = self.firstChunk.pos;
            // Unlike the counters above, mushroomCounter is added to, so chained jumps stack its
            // duration.
            self.mushroomCounter += 15;
            self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
            self.room.AddObject(new ShockWave(self.bodyChunks[1].pos, 150f, 0.02f, 4, false));
            self.room.AddObject(new Explosion.ExplosionLight(pos, 160f, 1f, 3, desiccationData.EyeColor));
            for (int i = 0; i < 10; i++)
            {
                Vector2 a = Custom.RNV();
            }
            self.room.PlaySound(SoundID.HUD_Karma_Reinforce_Bump, pos, 0.3f + UnityEngine.Random.value * 0.3f, 1.5f);
            self.room.PlaySound(SoundID.SS_AI_Give_The_Mark_Boom, pos, 0.1f + UnityEngine.Random.value * 0.3f, 1.5f);
            // The noise has an 8000 radius, so creatures far across the room can hear every jump.
            self.room.InGameNoise(new Noise.InGameNoise(pos, 8000f, self, 1f));
            int airCap = Mathf.Max(1, 12);
            // In zero gravity the jump follows the stick in both axes. With no input, the loop
            // rolls a random direction, where each axis is 0 with chance 0.33 and otherwise ±1,
            // until at least one axis is nonzero.
            if (self.bodyMode == Player.BodyModeIndex.ZeroG || self.room.gravity == 0f || self.gravity == 0f)
            {
                float dirX = self.input[0].x;
                float dirY = self.input[0].y;
                for (; dirX == 0f && dirY == 0f;)
                {
                    dirX = ((UnityEngine.Random.value <= 0.33) ? 0 : ((UnityEngine.Random.value <= 0.5) ? 1 : (-1)));
                    dirY = ((UnityEngine.Random.value <= 0.33) ? 0 : ((UnityEngine.Random.value <= 0.5) ? 1 : (-1)));
                }
                self.bodyChunks[0].vel.x = 9f * dirX;
                self.bodyChunks[0].vel.y = 9f * dirY;
                self.bodyChunks[1].vel.x = 8f * dirX;
                self.bodyChunks[1].vel.y = 8f * dirY;
                desiccationData.dreamerJumpCooldown = 150;
                desiccationData.dreamerJumpCounter++;
                desiccationData.Cooldown = 1f;
            }
            else
            {
                // Taking the minimum with 0 drops any upward speed but keeps downward speed. A
                // player falling at -5 gets only +3 on the head chunk, while a rising one gets the
                // full 8.
                if (self.input[0].x != 0)
                {
                    self.bodyChunks[0].vel.y = UnityEngine.Mathf.Min(self.bodyChunks[0].vel.y, 0f) + 8f;
                    self.bodyChunks[1].vel.y = UnityEngine.Mathf.Min(self.bodyChunks[1].vel.y, 0f) + 7f;
                    self.jumpBoost = 6f;
                }
                // When horizontal input is held together with up, both this block and the one
                // above run. These fixed values then override the vertical speed set above. Once
                // dreamerJumpCounter has reached 12, the jump is stronger, at 16 and 15, just
                // before the stun below applies.
                if (self.input[0].x == 0 || self.input[0].y == 1)
                {
                    if (desiccationData.dreamerJumpCounter >= airCap)
                    {
                        self.bodyChunks[0].vel.y = 16f;
                        self.bodyChunks[1].vel.y = 15f;
                        self.jumpBoost = 10f;
                    }
                    else
                    {
                        self.bodyChunks[0].vel.y = 11f;
                        self.bodyChunks[1].vel.y = 10f;
                        self.jumpBoost = 8f;
                    }
                }
                // Holding up trades horizontal speed for height: 10 and 8 instead of 15 and 13,
                // scaled by the stick's x, which is 0 when no direction is held.
                if (self.input[0].y == 1)
                {
                    self.bodyChunks[0].vel.x = 10f * self.input[0].x;
                    self.bodyChunks[1].vel.x = 8f * self.input[0].x;
                }
                else
                {
                    self.bodyChunks[0].vel.x = 15f * self.input[0].x;
                    self.bodyChunks[1].vel.x = 13f * self.input[0].x;
                }
                self.animation = Player.AnimationIndex.Flip;
                desiccationData.dreamerJumpCounter++;
                desiccationData.Cooldown = 1f;
                desiccationData.dreamerJumpCooldown = 150;
                // Forcing Default body mode after the flip clears whatever mode the jump started
                // from.
                self.bodyMode = Player.BodyModeIndex.Default;
            }
            if (desiccationData.dreamerJumpCounter >= airCap)
            {
                // With airCap 12, a dreamerJumpCounter of 14 gives 60 * (14 - 11) = 180 frames.
                self.Stun(60 * ((int)desiccationData.dreamerJumpCounter - (airCap - 1)));
            }
        }
        /// <summary>
        /// Two counters are kept apart here. counter limits jumps per airtime and is zeroed on
        /// landing or climbing. dreamerJumpCounter is never zeroed here. It decays over time and
        /// drives GhostJump's stronger jump and stun.
        /// </summary>
        public static void DreamerJumpMechanics(Player self)
        {
            if (!self.IsDesertCat(out var desiccationData))
                return;
            // A further mid-air jump is allowed only while counter is below jumpCap, an earlier
            // jump has happened since the last reset, and jumpRepeatCooldown has run down to zero. The
            // first jump after a reset is gated by !dreamerJumped at the call site, not by this
            // value.
            desiccationData.canJumpAgain = desiccationData.counter < desiccationData.jumpCap && desiccationData.dreamerJumped && desiccationData.jumpRepeatCooldown == 0;

            // This decrements dreamerJumpDropLock but does not read it. GhostJump sets the
            // player's own pyroJumpDropLock instead.
            if (desiccationData.dreamerJumpDropLock > 0f)
            {
                desiccationData.dreamerJumpDropLock--;
            }
            if (self.SlugCatClass == Desiccation.Enums.Slugcat.Dreamer)
            {
                // A jump needs a pending jump press while pickup is held in the same frame.
                bool reg = self.wantToJump > 0 && self.input[0].pckp;
                // Eating meat for 20 or more frames, or a maul timer of 15 or more, blocks
                // jumping.
                bool wallOverride = self.eatMeat >= 20 || !(self.maulTimer < 15);
                int airCap = Mathf.Max(1, 15);

                if (desiccationData.holoCount > 0)
                    desiccationData.holoCount--;

                // Recovery counts dreamerJumpCooldown down while jumps are counted, and each time
                // it runs out the count comes down by one.
                if (desiccationData.dreamerJumpCounter > 0 && (self.Consious || self.dead))
                {
                    desiccationData.dreamerJumpCooldown--;
                    if (desiccationData.dreamerJumpCooldown <= 0f)
                    {
                        // Recovery is faster at or above 15 counts, at one count per 40 frames,
                        // than below, at one per 60. For example, after a jump sets the cooldown
                        // to 150 with the counter at 2, the counter reaches 1 after 150 frames and
                        // 0 after 60 more.
                        if (desiccationData.dreamerJumpCounter >= airCap)
                            desiccationData.dreamerJumpCooldown = 40;
                        else
                            desiccationData.dreamerJumpCooldown = 60;
                        desiccationData.dreamerJumpCounter--;
                        // A negative Cooldown is written each time a count recovers. A jump sets
                        // it to 1.
                        desiccationData.Cooldown = -0.05f;
                    }
                }

                // The first jump after touching down passes on !dreamerJumped; later ones need
                // canJumpAgain. Holding down only triggers a jump in zero or low gravity, and any
                // climbing, crawling, swimming, shortcut entry or being carried on a back blocks
                // it.
                if (reg && (!desiccationData.dreamerJumped || desiccationData.canJumpAgain) && self.canJump <= 0 && !wallOverride && (self.input[0].y >= 0 || (self.input[0].y < 0 && (self.bodyMode == Player.BodyModeIndex.ZeroG || self.gravity <= 0.1f))) && self.Consious && self.bodyMode != Player.BodyModeIndex.Crawl && self.bodyMode != Player.BodyModeIndex.CorridorClimb && self.bodyMode != Player.BodyModeIndex.ClimbIntoShortCut && self.animation != Player.AnimationIndex.HangFromBeam && self.animation != Player.AnimationIndex.ClimbOnBeam && self.bodyMode != Player.BodyModeIndex.WallClimb && self.bodyMode != Player.BodyModeIndex.Swimming && self.animation != Player.AnimationIndex.AntlerClimb && self.animation != Player.AnimationIndex.VineGrab && self.animation != Player.AnimationIndex.ZeroGPoleGrab && self.onBack == null)
                {
                    // GhostJump runs before the cooldown and counter updates below, so those
                    // updates see dreamerJumped already true.
                    GhostJump(self);
                    // Each jump adds 10 to jumpRepeatCooldown. It only counts down on frames where pickup
                    // is released, so holding the button cannot chain jumps.
                    desiccationData.jumpRepeatCooldown += 10;
                    // GhostJump sets dreamerJumped before this check, so counter rises on every
                    // jump including the first. With jumpCap 1 (karma 5), the first jump makes
                    // counter 1 and canJumpAgain then fails, so only one mid-air jump is possible.
                    if (desiccationData.dreamerJumped)
                    {
                        desiccationData.counter++;
                        Debug.Log("Counter increased to " + desiccationData.counter.ToString() + "!");
                    }
                }

                if (!self.input[0].pckp && desiccationData.jumpRepeatCooldown != 0)
                    desiccationData.jumpRepeatCooldown--;
            }

            // Standing on the ground, losing consciousness, being stunned, climbing, swimming, or
            // being in low gravity without holding jump and pickup clears the airtime state.
            // Because a heavy GhostJump stuns the player, that stun also resets counter, though
            // dreamerJumpCounter keeps its value.
            if (self.canJump > 0 || !self.Consious || self.Stunned || self.animation == Player.AnimationIndex.HangFromBeam || self.animation == Player.AnimationIndex.ClimbOnBeam || self.bodyMode == Player.BodyModeIndex.WallClimb || self.animation == Player.AnimationIndex.AntlerClimb || self.animation == Player.AnimationIndex.VineGrab || self.animation == Player.AnimationIndex.ZeroGPoleGrab || self.bodyMode == Player.BodyModeIndex.Swimming || ((self.bodyMode == Player.BodyModeIndex.ZeroG || self.room.gravity <= 0.5f || self.gravity <= 0.5f) && (self.wantToJump == 0 || !self.input[0].pckp)))
            {
                // Clearing dreamerJumped makes the next jump count as the first, which passes on
                // !dreamerJumped regardless of canJumpAgain.
                desiccationData.dreamerJumped = false;
                desiccationData.counter = 0;
            }
        }
    }
}
