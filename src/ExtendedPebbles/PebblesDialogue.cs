/*
 * Replaces and extends how the game's oracles behave in this mod's campaigns: custom dialogue,
 * reactions to weapon hits and pain, and a kill quest. OnEnable registers the On hooks. The
 * largest hook, CLOracleBehavior_Update, takes over the CL oracle's per-tick update for desert
 * cats: it checks the mark, tracks the halcyon pearl, and after a 40-tick delay calls
 * InitiateDesicconversation. That method picks one dialogue branch and may start or finish the
 * kill quest through KillQuest and KillQuestDone. Per-oracle flags and counters live in the object
 * from PebblesCWT.PebblesCWTData, while throw-outs, conversations had, quest progress and
 * halcyonStolen go to save data, so choices carry across cycles.
 */
using MoreSlugcats;
using SlugBase.Features;
using SlugBase.SaveData;
using Menu;
using Desiccation.Extensions;
using BepInEx;
using UnityEngine;
using Random = UnityEngine.Random;
using static RWCustom.Custom;
using static SSOracleBehavior.PebblesConversation;
using System;
using Desiccation.Enums;
using DevInterface;
using Fisobs.Creatures;
using static Menu.MainMenu;
using HUD;
using Desiccation.SaveData;
using RWCustom;

namespace Desiccation.ExtendedPebbles;

internal class PebblesDialogue
{
    public static bool youngPebbles;
    /// <summary>
    /// Runs once per tick at the end of CLOracleBehavior_Update and drives a repeating cycle from
    /// the per-oracle counter, switching on the value read before this tick's change. Trace: once
    /// the player is noticed, a read of 0 reloads 400; the next tick reads 400, stuns the player
    /// and counts down to 399; a read of 240 stuns again; a read of 1 sets spasms and leaves 0,
    /// which reloads 400 on the following tick, so one round lasts 401 ticks.
    /// </summary>
    public static void MarkApply(CLOracleBehavior self)
    {
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        int count = pebbles.counter;
        // With no player the counter is zeroed, so the cycle starts over from the reload the next
        // time the player is present and noticed.
        if (self.player == null) { pebbles.counter = 0; return; }
        // Both tests use the old value in count, so the tick that reloads 400 does not also
        // decrement it; before the player is noticed the counter stays where it is.
        if (count <= 0 && self.hasNoticedPlayer) { pebbles.counter = 400; }
        if (count > 0 && self.hasNoticedPlayer) { pebbles.counter--; }
        switch (count)
        {
            case 240:
            case 400:
                // Each stun asks for 240 ticks, while stuns begin 160 ticks apart (reads of 400
                // then 240) and then 241 ticks apart (240 down to the next 400), so the player is
                // held almost without a break while noticed.
                self.player.Stun(240);
                self.player.firstChunk.vel.x += 0.002f;
                break;
            case 1:
                // The read of 1 is the last tick of a round, so the spasm lands right before the
                // counter returns to 0 and the next reload.
                self.oracle.spasms = 20;
                break;
            default: break;

        }
    }
    /// <summary>
    /// Registers the six hooks that make up this feature. Each += adds another handler, so calling
    /// this twice would run every handler twice per event.
    /// </summary>
    public static void OnEnable()
    {
        On.MoreSlugcats.CLOracleBehavior.Update += CLOracleBehavior_Update;
        On.MoreSlugcats.CLOracleBehavior.Pain += CLOracleBehavior_Pain;
        On.Oracle.HitByWeapon += Oracle_HitByWeapon;
        On.SSOracleBehavior.ReactToHitWeapon += SSOracleBehavior_ReactToHitWeapon;
        On.SSOracleBehavior.PebblesConversation.AddEvents += PebblesConversation_AddEvents;
        On.SLOrcacleState.ForceResetState += SLOrcacleState_ForceResetState;
    }

    private static void MainMenu_Update(On.Menu.MainMenu.orig_Update orig, MainMenu self)
    {
        orig(self);
        if (Input.GetKey(KeyCode.D))
        {
            self.manager.RequestMainProcessSwitch(MoreSlugcats.MoreSlugcatsEnums.ProcessID.DatingSim);
        }
    }

    private static void SlugcatSelectMenu_SetSlugcatColorOrder(On.Menu.SlugcatSelectMenu.orig_SetSlugcatColorOrder orig, SlugcatSelectMenu self)
    {
        if (self.manager.rainWorld.progression.miscProgressionData.currentlySelectedSinglePlayerSlugcat == Desiccation.Enums.Slugcat.Embalmer
            || self.manager.rainWorld.progression.miscProgressionData.currentlySelectedSinglePlayerSlugcat == Desiccation.Enums.Slugcat.Oracle)
        {
            self.slugcatColorOrder =
                                new()
                                {
                                        Desiccation.Enums.Slugcat.Oracle,
                                        Desiccation.Enums.Slugcat.Embalmer
                                };
            return;
        }
        orig(self);
    }

    private static void MainMenu_eeCheck(On.Menu.MainMenu.orig_eeCheck orig, MainMenu self)
    {
        if (Input.anyKey)
        {
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.M) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.P) || Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.B))
            {
                if ((self.eeinput == 0 && Input.GetKey(KeyCode.S)) || (self.eeinput == 1 && Input.GetKey(KeyCode.M)) || (self.eeinput == 2 && Input.GetKey(KeyCode.A)) || (self.eeinput == 3 && Input.GetKey(KeyCode.L)) || (self.eeinput == 4 && Input.GetKey(KeyCode.L)) || (self.eeinput == 5 && Input.GetKey(KeyCode.P)) || (self.eeinput == 6 && Input.GetKey(KeyCode.E)) || (self.eeinput == 7 && Input.GetKey(KeyCode.B)) || (self.eeinput == 8 && Input.GetKey(KeyCode.B)) || (self.eeinput == 9 && Input.GetKey(KeyCode.S)))
                {
                    self.eeinput++;
                    youngPebbles = true;
                }
            }
            else
            {
                self.eeinput = 0;
                youngPebbles = false;
            }
        }
        else if (self.eeinput == 10)
        {
            if (youngPebbles)
            {
                self.manager.rainWorld.progression.miscProgressionData.currentlySelectedSinglePlayerSlugcat = Desiccation.Enums.Slugcat.Oracle;
                self.manager.RequestMainProcessSwitch(ProcessManager.ProcessID.SlugcatSelect);
            }
            return;
        }
    }

    private static void SSOracleBehavior_ReactToHitWeapon(On.SSOracleBehavior.orig_ReactToHitWeapon orig, SSOracleBehavior self)
    {
        // For an Embalmer player the SS oracle's reaction is replaced outright and orig is
        // skipped: a talk sound picked 50/50, then a line that depends on whether a conversation
        // is running. Any other slugcat gets the game's own reaction at the end.
        if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Embalmer)
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                self.oracle.room.PlaySound(SoundID.SS_AI_Talk_1, self.oracle.firstChunk).requireActiveUpkeep = false;
            }
            else
            {
                self.oracle.room.PlaySound(SoundID.SS_AI_Talk_4, self.oracle.firstChunk).requireActiveUpkeep = false;
            }
            // With a conversation running, it is paused and flagged to restart after the
            // interrupting line, and the oracle switches to the polite throw-out action whichever
            // line is picked.
            if (self.conversation != null)
            {
                self.conversation.paused = true;
                self.restartConversationAfterCurrentDialoge = true;
                // Each test draws a fresh Random.value, so the three lines come up about 50%, 25%
                // and 25% of the time.
                if (UnityEngine.Random.value <= 0.5f)
                {
                    self.dialogBox.Interrupt(self.Translate("Am I talking too much? Is that it?! Please, go outside to calm down."), 10);
                    self.NewAction(SSOracleBehavior.Action.ThrowOut_Polite_ThrowOut);
                }
                else if (UnityEngine.Random.value <= 0.5f)
                {
                    self.dialogBox.Interrupt(self.Translate("This behaviour is uncalled for! Although... I do know a few particular individuals you could attack... No, I would never suggest that... hm."), 10);
                    self.NewAction(SSOracleBehavior.Action.ThrowOut_Polite_ThrowOut);
                }
                else
                {
                    self.dialogBox.Interrupt(self.Translate("You are only an animal. I SHOULD not blame you, as you are bound to the Cycle just as I am.<LINE>But please, is it possible to take your frustration out on someone else?!"), 10);
                    self.NewAction(SSOracleBehavior.Action.ThrowOut_Polite_ThrowOut);
                }
                return;
            }
            else
            {
                // Without a conversation only a line is shown and no action is set, so the player
                // is not thrown out for this hit.
                if (UnityEngine.Random.value <= 0.5f)
                {
                    self.dialogBox.Interrupt(self.Translate("...Are you here to hunt me? I... do not think that will work as you expect."), 10);
                }
                else
                    self.dialogBox.Interrupt(self.Translate("Please stop. If any maintenance workers know of you attacking my puppet for sport, you would be in a lot of trouble."), 10);
                return;
            }
        }
        orig(self);
    }

    private static void Oracle_HitByWeapon(On.Oracle.orig_HitByWeapon orig, Oracle self, Weapon weapon)
    {
        // In an Embalmer story session a hit on the SS oracle goes straight to ReactToHitWeapon
        // and the original hit handling is not run. ReactToHitWeapon is hooked above; it picks the
        // Embalmer lines when the player's slugcat name is Embalmer and otherwise runs the game's
        // reaction.
        if (self.ID == Oracle.OracleID.SS && self.room.game.IsStorySession && self.room.game.GetStorySession.saveStateNumber == Desiccation.Enums.Slugcat.Embalmer)
        {
            (self.oracleBehavior as SSOracleBehavior).ReactToHitWeapon();
        }
        else orig(self, weapon);
    }

    private static void PebblesConversation_AddEvents(On.SSOracleBehavior.PebblesConversation.orig_AddEvents orig, SSOracleBehavior.PebblesConversation self)
    {
        // For an Embalmer player the Pebbles_White conversation gets a fully custom event list and
        // orig is skipped; any other conversation id or slugcat falls through to orig. Events play
        // in the order they are added.
        if (self.owner.player.slugcatStats.name == Desiccation.Enums.Slugcat.Embalmer)
        {
            if (self.id == Conversation.ID.Pebbles_White)
            {
                // Without the mark on entry, the oracle opens by checking whether its speech
                // reaches the player and then pauses for 4. With the mark it only pauses for 210
                // before the shared lines below.
                if (!self.owner.playerEnteredWithMark)
                {
                    self.events.Add(new Conversation.TextEvent(self, 0, ".  .  .", 0));
                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...is this, uh... is this reaching you?"), 0));
                    self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 4));
                }
                else
                {
                    self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 210));
                }
                // Every TextEvent here passes 0 for both numeric arguments, so the pacing between
                // lines comes from the PauseAndWaitForStillEvent entries placed among them.
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("A little animal, on the floor of my chamber, trying to get into the safe haven of my creators' design?"), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("And how peculiar you are! Your ideals seem to resemble the world before the void's religion!"), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("The cultures of old have effectively been erased by now, even language as my creators once knew it as is fading."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I must say that you are the first creature I have modified to understand me, strange thing."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Would you say you feel bad? Ill? I would not blame you, you know. Tell me your thoughts, now. The studies, the opportunities... endless!"), 0));
                self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 20));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 0));
                self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 20));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...Ah, yes, you do not possess the capabilities to speak back to me. How disappointing."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Have you seen my sister? I have rarely gotten the time to communicate with her. All of my residents---"), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...Sorry, creature, please wait just a moment!"), 0));
                // The quoted message is one translation key built from concatenated pieces, and
                // each <LINE> marker splits it into separate dialogue lines.
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I'm just getting a message. \"To our Apostate Superstructure Abomination. It is my great Sacrifice as the Baron, Nineteen Thousand Abacuses, Baron! Baron of the House of Sevens" +
                    "<LINE>to most Humbly request for a Delivery Towards the grand Temple of our neighbours, as their Nectar supplies continue to Dwindle." +
                    "<LINE>It is of my Greatest Concern for the future State of our towers above the Poorer Slums that we do not keep our most frivolous of neighbours away from their vices" +
                    "<LINE>lest they return to Politics in the Sourest of moods.\""), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...All of my residents ask me to fulfil requests for them. Not that I mind, as it is my humble purpose!"), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Either way, I do not suggest visiting my \"big sister\", as she didn't cope well with the idea of sharing groundwater with such a young model." +
                    "<LINE>And also, primarily, the fact I am essentially a replacement until she recovers most of her facilities. Even with time, I doubt we would talk often. She has a resentment for her creators hidden within her deepest memory arrays..."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("It is such a shame, too! She must have gotten to witness history many times, and I must confess I have not yet grown accustomed to the chatter of the surrounding local groups. My communication arrays are not fully powered out of my choice alone."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I can only imagine the stories they are telling each other right now. Although, I do not think you would find it interesting. It's a blessing, really, as I prefer the isolation."), 0));
                self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 4));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I must say, you picked an outstanding spot to hibernate in to avoid the threat of rain. But I'm afraid you won't find any food in here, strange animal." +
                    "<LINE>Not to mention my facilities are not made with being edible in mind."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("That's all I have to say, I should really pass on this request to the nearest facilities soon... Goodbye, small animal!"), 0));
                self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 10));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("You're.... sti;; very unique, are you perhaps a certain ancient creature from before my construction?"), 0));
                self.events.Add(new PauseAndWaitForStillEvent(self, self.convBehav, 20));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...No, they did not have your appearance."), 0));
                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("A \"technomancer\", as they called it, would have been very interesting to see for myself! That's all, I won't wring any more questions out of you."), 0));
                // Returning here means orig never runs for this conversation, so none of the
                // game's own Pebbles_White events are added alongside these.
                return;
            }
        }
        orig(self);
    }
    private static void SLOrcacleState_ForceResetState(On.SLOrcacleState.orig_ForceResetState orig, SLOrcacleState self, SlugcatStats.Name saveStateNumber)
    {
        // The game's reset runs first, then neuronsLeft is overridden to 7 for four of this mod's
        // campaigns. InitiateDesicconversation treats fewer than 5 neurons plus a glowing player
        // as harm done, so from 7 that branch needs at least 3 neurons gone.
        orig(self, saveStateNumber);
        if (saveStateNumber == Desiccation.Enums.Slugcat.Dreamer
            || saveStateNumber == Desiccation.Enums.Slugcat.Trailblazer
            || saveStateNumber == Desiccation.Enums.Slugcat.Viper
            || saveStateNumber == Desiccation.Enums.Slugcat.Oracle)
        {
            self.neuronsLeft = 7;
        }
    }

    private static void CLOracleBehavior_Pain(On.MoreSlugcats.CLOracleBehavior.orig_Pain orig, CLOracleBehavior self)
    {
        // Replaces the CL oracle's pain reaction outright; orig is never called. A queued pain
        // line is voiced one time in three, or always once two or more are queued, and is removed
        // from the front of the list.
        if ((self.painLines.Count > 0 && UnityEngine.Random.value < 0.33333334f) || self.painLines.Count >= 2)
        {
            self.AirVoice(self.painLines[0]);
            self.painLines.RemoveAt(0);
        }
        // Only the first hurt, while no throw-outs are recorded, gets the pleading dialogue. The
        // counter is raised right after, so later hits only voice pain lines, and on later visits
        // InitiateDesicconversation goes to its hostile throw-out branch.
        if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts == 0)
        {
            self.dialogBox.Interrupt(self.Translate("..."), 5);
            // A 50/50 draw picks between a one-line plea and a two-line one.
            if (UnityEngine.Random.value < 0.5)
            {
                self.dialogBox.NewMessage(self.Translate("...stop...! That... hurt me... go away..."), 5);
            }
            else
            {
                self.dialogBox.NewMessage(self.Translate("...stop...! Stop stop stop sto... p... stop..."), 5);
                self.dialogBox.NewMessage(self.Translate("...Don't... let me die... plea se..."), 5);
            }
        }
        self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts++;
        // Sets the 900-tick dehabilitate timer, which CLOracleBehavior_Update lowers by one each
        // conscious tick, and clears any stun on the oracle so it keeps reacting.
        self.dehabilitateTime = 900;
        self.oracle.stun = 0;
    }
    /// <summary>
    /// Reacts to the kill quest using assume, which InitiateDesicconversation fills from the saved
    /// KillsActual. Tiers are checked from the top: 25 or more, 10 or more and 5 or more each end
    /// the quest and mark the player a friend in save data, while fewer than 5 only hints at how
    /// many are left. Example: assume 12 fails the first test and takes the second tier; assume 3
    /// gets the general line plus the "two more" hint.
    /// </summary>
    public static void KillQuestDone(CLOracleBehavior self, int assume, int count)
    {
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        if (assume >= 25)
        {
            UnityEngine.Debug.Log("Pebbles understands you killed " + assume + " creatures!");
            self.dialogBox.NewMessage(self.Translate("...wait..."), 60);
            self.dialogBox.NewMessage(self.Translate("...You did that...?"), 120);
            self.dialogBox.NewMessage(self.Translate("...So quiet... you killed... a lot... that's... good...?"), 60);
            // Inside the top tier extra lines stack: reaching 50 adds two, 100 adds one more and
            // 150 one more, so 160 kills shows all seven lines.
            if (assume >= 50)
            {
                self.dialogBox.NewMessage(self.Translate("...I don't hear... anything... don't feel any bad... bites..."), 60);
                self.dialogBox.NewMessage(self.Translate("But you... did kill a lot..."), 60);
                if (assume >= 100)
                {
                    self.dialogBox.NewMessage(self.Translate("I... I think a bit too much... but it's good! It's... good..."), 30);
                    if (assume >= 150)
                    {
                        self.dialogBox.NewMessage(self.Translate("It's all... fine now... you are a friend... you hurt bad things..."), 30);
                    }
                }
            }
            // QuestActive and FriendToPebbles in save data are what InitiateDesicconversation
            // reads to set the per-oracle killQuest and friend flags on later greetings.
            self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().QuestActive = false;
            self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().FriendToPebbles = true;
        }
        else if (assume >= 10)
        {
            UnityEngine.Debug.Log("Pebbles understands you killed " + assume + " creatures!");
            self.dialogBox.NewMessage(self.Translate("...wait!"), 60);
            self.dialogBox.NewMessage(self.Translate("...Noticed much... less... noise... did you do...?"), 120);
            self.dialogBox.NewMessage(self.Translate("...Thank... you..."), 60);
            self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().QuestActive = false;
            self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().FriendToPebbles = true;
        }
        else if (assume >= 5)
        {
            UnityEngine.Debug.Log("Pebbles understands you killed " + assume + " creatures!");
            self.dialogBox.NewMessage(self.Translate("...wait!"), 60);
            self.dialogBox.NewMessage(self.Translate("...Noticed less... noise... did you do...?"), 120);
            self.dialogBox.NewMessage(self.Translate("...Thank... you..."), 60);
            self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().QuestActive = false;
            self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().FriendToPebbles = true;
        }
        else
        {
            // Below 5 kills the quest stays active. Each value from 0 to 4 adds one matching hint
            // line; any other value gets only the general line.
            UnityEngine.Debug.Log("Pebbles understands you killed " + assume + " creatures!");
            self.dialogBox.NewMessage(self.Translate("...got rid of... creatures yet...? Still hear so many..."), 60);
            if (assume == 0)
            {
                self.dialogBox.NewMessage(self.Translate("...So many..."), 60);
            }
            if (assume == 1)
            {
                self.dialogBox.NewMessage(self.Translate("...Maybe... maybe a few more...? You're starting..."), 60);
            }
            if (assume == 2)
            {
                self.dialogBox.NewMessage(self.Translate("...Maybe... maybe... three... not too many... for you...?"), 60);
            }
            if (assume == 3)
            {
                self.dialogBox.NewMessage(self.Translate("...Maybe... maybe two more...? It's a little quieter..."), 60);
            }
            if (assume == 4)
            {
                self.dialogBox.NewMessage(self.Translate("...Maybe... maybe one more... would be quiet enough..."), 60);
            }
        }
    }
    /// <summary>
    /// Starts the kill quest. It records the current kill total as the baseline, both in the
    /// per-oracle data and as KillsAssumed in save data, then sets QuestActive so a later greeting
    /// goes to KillQuestDone instead.
    /// </summary>
    public static void KillQuest(CLOracleBehavior self)
    {
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        self.dialogBox.NewMessage(self.Translate("...Nice to see..."), 60);
        // The flavour line uses strict thresholds on kills.Count: 51 or more, 26 to 50, 11 to 25,
        // otherwise the unsure line. For example, 30 kills picks the "blood" line and exactly 25
        // picks "you fought".
        if (self.oracle.room.game.GetStorySession.saveState.kills.Count > 50)
            self.dialogBox.NewMessage(self.Translate("...You can... hunt well...? You smell... like... dead..."), 60);
        else if (self.oracle.room.game.GetStorySession.saveState.kills.Count > 25)
            self.dialogBox.NewMessage(self.Translate("...You can... hunt well...? You smell... like... blood..."), 60);
        else if (self.oracle.room.game.GetStorySession.saveState.kills.Count > 10)
            self.dialogBox.NewMessage(self.Translate("...You can... hunt well...? You smell... like... you fought..."), 60);
        else
            self.dialogBox.NewMessage(self.Translate("...You can... hunt? I don't know... but..."), 60);
        self.dialogBox.NewMessage(self.Translate("Hunt... things that hurt... my body...?"), 60);
        self.dialogBox.NewMessage(self.Translate("...Some creatures... knock pieces off... Bad..."), 60);
        pebbles.assumedKills = self.oracle.room.game.GetStorySession.saveState.kills.Count;
        // The prompt naming the five-kill goal is added only while the dialog box is not showing a
        // message.
        if (!self.dialogBox.ShowingAMessage)
        {
            self.oracle.room.game.cameras[0].hud.textPrompt.AddMessage(self.oracle.room.game.rainWorld.inGameTranslator.Translate("Erratic Pulse would feel a little bit better after five creature kills."), 20, 20, false, false);
        }
        self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().KillsAssumed = pebbles.assumedKills;
        self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().QuestActive = true;
    }
    public static void JokeDialogue(CLOracleBehavior self, OracleBehavior ok)
    {
        // Reacts to the creature type from ok.CheckStrayCreatureInRoom. The tests are separate ifs
        // on one value, so at most one of the type blocks before the Scavenger test runs.
        CreatureTemplate.Type joke = ok.CheckStrayCreatureInRoom();
        if (joke == CreatureTemplate.Type.Vulture || joke == CreatureTemplate.Type.KingVulture || joke == CreatureTemplate.Type.MirosBird || joke == MoreSlugcatsEnums.CreatureTemplateType.MirosVulture)
        {
            self.dialogBox.NewMessage(self.Translate("Watch... out..."), 10);
        }
        if (joke == CreatureTemplate.Type.LizardTemplate)
        {
            self.dialogBox.NewMessage(self.Translate("Strange... animal near you... a friend...?"), 10);
        }
        if (joke == CreatureTemplate.Type.RedCentipede)
        {
            self.dialogBox.NewMessage(self.Translate("...!"), 10);
            self.dialogBox.NewMessage(self.Translate("...run...!"), 10);
        }
        if (joke == CreatureTemplate.Type.CicadaA || joke == CreatureTemplate.Type.CicadaB)
        {
            self.dialogBox.NewMessage(self.Translate("...used it... to get here...?"), 10);
            self.dialogBox.NewMessage(self.Translate("...it flies well..."), 10);
        }
        if (joke == CreatureTemplate.Type.EggBug)
        {
            self.dialogBox.NewMessage(self.Translate("...oh... that's very..."), 10);
            self.dialogBox.NewMessage(self.Translate("...spindly..."), 10);
            self.dialogBox.NewMessage(self.Translate("...is it your... meal...?"), 10);
        }
        if (joke == CreatureTemplate.Type.JetFish)
        {
            self.dialogBox.NewMessage(self.Translate("...Ruffle...? You... put the wet... creature back with her... now..."), 10);
            self.dialogBox.NewMessage(self.Translate("...before it... takes more of me..."), 10);
        }
        if (joke == CreatureTemplate.Type.BigEel)
        {
            self.dialogBox.NewMessage(self.Translate("...?!?"), 10);
        }
        if (joke == CreatureTemplate.Type.LanternMouse)
        {
            self.dialogBox.NewMessage(self.Translate("...mice..."), 10);
            // A lantern mouse adds the two extra lines half the time.
            if (UnityEngine.Random.value<0.5)
            {
                self.dialogBox.NewMessage(self.Translate("...nice..."), 10);
                self.dialogBox.NewMessage(self.Translate("...nice mice..."), 10);
            }
        }
        if (joke == CreatureTemplate.Type.BigSpider)
        {
            self.dialogBox.NewMessage(self.Translate("...spindly... scared of your... friend... disgust..."), 10);
        }
        // A scavenger gets a Trailblazer-only line or a general one, chosen by the player's
        // slugcat name.
        if (joke == CreatureTemplate.Type.Scavenger)
        {
            if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Trailblazer)
            {
                self.dialogBox.NewMessage(self.Translate("...you brought... friends..."), 10);
            }
            else
            {
                self.dialogBox.NewMessage(self.Translate("...scavenge... how did... get here..."), 10);
            }
        }
        else
        {
            self.dialogBox.NewMessage(self.Translate("...you brought... thing here..."), 10);
        }
    }
    public static void InitiateDesicconversation(CLOracleBehavior self)
    {
        // Chooses what the CL oracle says when greeting a player with the mark, by fixed priority:
        // a stolen halcyon pearl first, then low SL neurons with a glowing player, then any
        // recorded throw-outs, then a one-time first meeting for three campaigns, then nearby
        // rain, and last the kill quest or random chatter. Only the first matching branch runs,
        // and several write back to save data so later visits choose differently.
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        // Stores the current kill total on the per-oracle data; it is passed on to KillQuestDone
        // as its count argument.
        pebbles.kills = self.oracle.room.game.GetStorySession.saveState.kills.Count;
        self.dialogBox.NewMessage(self.Translate("..."), 60);
        if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.halcyonStolen)
        {
            // knowsWhatYouDid is set by the neuron branch below. When it is already set, 55% of
            // greetings end here with the harsher lines; the rest fall through to a regular
            // stolen-pearl line.
            if (pebbles.knowsWhatYouDid)
            {
                self.dialogBox.NewMessage(self.Translate("..."), 60);
                self.dialogBox.NewMessage(self.Translate("...took... everything..."), 60);
                if (UnityEngine.Random.value < 0.55f)
                {
                    self.dialogBox.NewMessage(self.Translate("...hurt both... of us..."), 60);
                    self.dialogBox.NewMessage(self.Translate("...Trusted... terrible rodent... go... don't come back..."), 60);
                    return;
                }
            }
            // Chained tests each draw a fresh Random.value: the first line comes up about 15% of
            // the time, the second about 0.85 × 0.15 ≈ 12.75%, and the last the remaining ≈ 72%.
            if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.NewMessage(self.Translate("...Why... take all I... have..."), 60);
                self.dialogBox.NewMessage(self.Translate("...Trusted..."), 60);
            }
            else if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.NewMessage(self.Translate("...Give it... back...!"), 60);
                self.dialogBox.NewMessage(self.Translate("...I know... know you c can..."), 60);
            }
            else
                self.dialogBox.NewMessage(self.Translate("...Bring it back... round... round bring... back..."), 60);
        }
        else if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SLOracleState.neuronsLeft < 5 && self.player.glowing)
        {
            // Reached when the SL oracle has fewer than 5 neurons and the player glows; after the
            // reset to 7 in SLOrcacleState_ForceResetState, that means at least 3 are gone.
            self.dialogBox.NewMessage(self.Translate("...You... glow."), 60);
            self.dialogBox.NewMessage(self.Translate("...I don't..."), 60);
            self.dialogBox.NewMessage(self.Translate("...I don't have much left of... what you ate..."), 60);
            // Lines stack by neuron count: 4 shows both "hurt her" lines, 1 to 3 shows only the
            // "bad" one, and 0 or below shows the "kill her" lines instead.
            if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SLOracleState.neuronsLeft > 3)
            {
                self.dialogBox.NewMessage(self.Translate("...You hurt her..."), 60);
            }
            if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SLOracleState.neuronsLeft >= 1)
            {
                self.dialogBox.NewMessage(self.Translate("...You hurt her... bad... hurt v very very bad..."), 60);
            }
            else if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SLOracleState.neuronsLeft < 1)
            {
                self.dialogBox.NewMessage(self.Translate("...You hurt her... you..."), 60);
                self.dialogBox.NewMessage(self.Translate("...You kill her..."), 60);
                self.dialogBox.NewMessage(self.Translate("..."), 60);
            }
            self.dialogBox.NewMessage(self.Translate("...Don't talk to me... ever, ever..."), 60);
            // Sets knowsWhatYouDid and adds a throw-out, so once this branch no longer matches,
            // greetings fall to the throw-out branch. A later stolen pearl also picks the harsher
            // lines then.
            pebbles.knowsWhatYouDid = true;
            self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts += 1;
        }
        else if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts > 0)
        {
            // Chained draws: the first three lines come up about 15%, 12.75% and 10.8% of the
            // time, and the "Leave me... alone" line is the fallback.
            if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.NewMessage(self.Translate("...Go away..."), 60);
            }
            else if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.NewMessage(self.Translate("...Not forgotten pain..."), 60);
            }
            else if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.NewMessage(self.Translate("...So little... left. Why hurt... me more..."), 60);
            }
            else if (UnityEngine.Random.value < 0.85f && self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SLOracleState.neuronsLeft < 5 && self.player.glowing)
            {
                self.dialogBox.NewMessage(self.Translate("...hate..."), 60);
            }
            else
                self.dialogBox.NewMessage(self.Translate("...Leave me... alone."), 60);
        }
        else
        {
            // Each campaign's first-meeting speech is gated by SSaiConversationsHad being 0,
            // raises it and returns, so it plays once per save. Later visits, and other slugcats,
            // go on to the rain check below.
            if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Trailblazer)
            {
                if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad == 0)
                {
                    // Trailblazer's first meeting picks one of two speeches 50/50; both end by
                    // allowing the player to stay.
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...you. I... remember... you..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Little... sharp, sharp... green thing...<LINE>But... with ribbon...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Nothing... left... still..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...You are... third to visit... in cold..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...like the... affirm... the..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...I don't... know what that... means... anymore..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...You can stay... I... allow."), 60);
                    }
                    else
                    {
                        self.dialogBox.NewMessage(self.Translate("...!"), 60);
                        self.dialogBox.NewMessage(self.Translate("You... you! You, you, you... you..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...here to... do it again...? I... don't want to..."), 60);
                        self.dialogBox.NewMessage(self.Translate("I always... wake up..."), 60);
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...you... aren't doing it...? You're different..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...You can stay... I... allow."), 60);
                    }
                    self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad += 1;
                    return;
                }
            }
            else if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Dreamer)
            {
                if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad == 0)
                {
                    self.dialogBox.NewMessage(self.Translate("...You... are new...?"), 60);
                    self.dialogBox.NewMessage(self.Translate("...Nothing... left... nothing here..."), 60);
                    self.dialogBox.NewMessage(self.Translate("...You are... second to visit... in a while..."), 60);
                    self.dialogBox.NewMessage(self.Translate("..."), 60);
                    // Karma of 4 or more picks the warm lines; anything lower picks the cold ones.
                    if (self.player.Karma >= 4)
                    {
                        self.dialogBox.NewMessage(self.Translate("...You are... warm... in familiar way..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Like sea... at the... bottom of world... at... sea..."), 60);
                        self.dialogBox.NewMessage(self.Translate("So warm... stay close...?"), 60);
                    }
                    else
                    {
                        self.dialogBox.NewMessage(self.Translate("...are you cold?"), 60);
                        self.dialogBox.NewMessage(self.Translate("`I..."), 20);
                        self.dialogBox.NewMessage(self.Translate("...can't help... you..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...I can't help myself..."), 60);
                    }
                    self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad += 1;
                    return;
                }
            }
            else if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Viper)
            {
                if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad == 0)
                {
                    // With the IHateFun option on, the first meeting also adds a throw-out, so
                    // later greetings go to the hostile branches above instead of quest or
                    // chatter.
                    if (Options.IHateFun.Value)
                    {
                        self.dialogBox.NewMessage(self.Translate("...is this reaching you?"), 60);
                        self.dialogBox.NewMessage(self.Translate("Jeez, little creature. I didn't think you'd make it with no way to hold things."), 60);
                        self.dialogBox.NewMessage(self.Translate("All because you couldn't handle a slight drawback? A little teeny tiny nerf?"), 60);
                        self.dialogBox.NewMessage(self.Translate("LMAOOOOOOOOOO get screwed"), 60);
                        self.dialogBox.NewMessage(self.Translate("Ok now go away, you're sooo pathetic, like, ohmygawd, it's making ME feel pathetic, aha."), 60);
                        self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts += 1;
                    }
                    else
                    {
                        self.dialogBox.NewMessage(self.Translate("...You... are new...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("...Nothing... left... nothing here..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...You are... a strange thing..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...your arm..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...are you cold?"), 30);
                        self.dialogBox.NewMessage(self.Translate("`You don't look... from here... I..."), 20);
                        self.dialogBox.NewMessage(self.Translate("...can't help... you... I can't help myself..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Sorry, little... carnivore... I think you have... better things to do..."), 60);
                    }
                    self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad += 1;
                    return;
                }
            }
            // With TimeUntilRain below 1600 the oracle urges shelter and sets rainInterrupt, which
            // keeps CLOracleBehavior_Update from also firing its own rain interruption this visit.
            if (self.oracle.room.world.rainCycle.TimeUntilRain < 1600)
            {

                self.rainInterrupt = true;
                if (UnityEngine.Random.value < 0.15f)
                {
                    self.dialogBox.NewMessage(self.Translate("...You should... find heat... not as... warm as you think..."), 60);
                    self.dialogBox.NewMessage(self.Translate("...Cold..."), 60);
                }
                else if (UnityEngine.Random.value < 0.15f)
                {
                    self.dialogBox.NewMessage(self.Translate("...Go find... shelter."), 60);
                }
                else
                    self.dialogBox.NewMessage(self.Translate("...friend... please find... safety."), 60);
            }
            else
            {
                // The per-oracle killQuest and friend flags are only ever set to true here, copied
                // from QuestActive and FriendToPebbles in save data.
                if (self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().QuestActive)
                {
                    pebbles.killQuest = true;
                }
                if (self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().FriendToPebbles)
                {
                    pebbles.friend = true;
                }
                // killsActual is read from save data and is the value KillQuestDone grades.
                int killsActual = self.oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().KillsActual;
                // An active quest always goes to KillQuestDone first, so no chatter or new quest
                // is offered while it runs.
                if (pebbles.killQuest)
                {
                    KillQuestDone(self, killsActual, pebbles.kills);
                }
                else if (UnityEngine.Random.value < 0.7f && !pebbles.friend && !pebbles.killQuest)
                {
                    // With no quest running and no friendship yet, 70% of greetings start the
                    // quest; the rest, and every greeting after friendship, fall to the chatter
                    // below.
                    KillQuest(self);
                }
                else
                {
                    // Trailblazer players who hit this 15% draw get a longer speech and return.
                    // Other slugcats only see "...back?" and still continue into the chain below.
                    if (UnityEngine.Random.value < 0.15f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...back?"), 60);
                        if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Trailblazer)
                        {
                            self.dialogBox.NewMessage(self.Translate("...Know where... other... friend is...?"), 60);
                            self.dialogBox.NewMessage(self.Translate("...Brighter green... friend went away..."), 60);
                            self.dialogBox.NewMessage(self.Translate("Second... nighttime friend... maybe near...?"), 60);
                            self.dialogBox.NewMessage(self.Translate("...Less... lonely... that way..."), 60);
                            return;
                        }
                    }
                    // The chatter options form one else-if chain. Each test draws a new
                    // Random.value, and some also require friendship, a den position of CL_S08, or
                    // malnourishment, so a failed draw or requirement moves on to the next option.
                    // The final else is the fallback when all of them fail.
                    if (UnityEngine.Random.value < 0.25f && pebbles.friend)
                    {

                        self.dialogBox.NewMessage(self.Translate("...there you are..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...had a feeling... you'd return..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...creature... there's more out there..."), 60);
                        self.dialogBox.NewMessage(self.Translate("I... am dying still... you won't need to visit... you... don't need to...!"), 60);
                        if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.EverMetMoon)
                        {
                            self.dialogBox.NewMessage(self.Translate("...She would... enjoy your presence more... I can't think like... her anymore..."), 60);
                        }
                    }
                    else if (UnityEngine.Random.value < 0.25f && pebbles.friend)
                    {
                        self.dialogBox.NewMessage(self.Translate("...I didn't..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...like little... rodents like you..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...always scratching... always... scratching..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...took parts of me, too..."), 60);
                        self.dialogBox.NewMessage(self.Translate("That's why... I made a few bad creatures... to kill... rodents..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...but now I'm not so sure..."), 60);
                        if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Dreamer)
                        {
                            self.dialogBox.NewMessage(self.Translate("..."), 60);
                            self.dialogBox.NewMessage(self.Translate("...but you're... not one of those..."), 60);
                            // A Dreamer with karma 9 or more gets more lines; the apology also
                            // needs more than 5 entries in ghostsTalkedTo.
                            if (self.player.Karma >= 9)
                            {
                                self.dialogBox.NewMessage(self.Translate("...I know what you... are..."), 60);
                                if (self.oracle.room.game.GetStorySession.saveState.deathPersistentSaveData.ghostsTalkedTo.Count > 5)
                                {
                                    self.dialogBox.NewMessage(self.Translate("..."), 60);
                                    self.dialogBox.NewMessage(self.Translate("...Are you... real...?"), 30);
                                    self.dialogBox.NewMessage(self.Translate("...I'm sorry that... I did this... I didn't fix anything..."), 30);
                                    self.dialogBox.NewMessage(self.Translate("I was angry... and fell and ruined but... I'll fix your problem, I swear..."), 30);
                                    self.dialogBox.NewMessage(self.Translate("I was... built to be better than her... right...? I'll... do it..."), 60);
                                }
                                else
                                {
                                    self.dialogBox.NewMessage(self.Translate("...I don't... know what that... what... that is, though..."), 60);
                                }
                            }
                        }
                    }
                    else if (UnityEngine.Random.value < 0.25f && self.oracle.room.game.GetStorySession.saveState.denPosition == "CL_S08")
                    {
                        if (pebbles.friend) { self.dialogBox.NewMessage(self.Translate("Friend...!"), 20); }
                        self.dialogBox.NewMessage(self.Translate("...You visited quickly..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Do you... hibernate near...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("...You... like to come back... and sleep close..."), 60);
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...That's... very kind..."), 60);
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        if (pebbles.friend) { self.dialogBox.NewMessage(self.Translate("Friend...!"), 20); }
                        self.dialogBox.NewMessage(self.Translate("You are... very... persistent..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Not many come back..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Even less... can hear me... like you can..."), 60);
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        if (pebbles.friend) { self.dialogBox.NewMessage(self.Translate("...Is that... you...?"), 20); }
                        self.dialogBox.NewMessage(self.Translate("Moon..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Am I... dying...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("...I don't... want to... fall... is the Rot still... is it..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Why are you... quiet...?"), 60);
                    }
                    else if (UnityEngine.Random.value < 0.75f && self.player.Malnourished)
                    {
                        if (pebbles.friend) { self.dialogBox.NewMessage(self.Translate("Friend...!"), 20); }
                        else { self.dialogBox.NewMessage(self.Translate("creature..."), 20); }
                        self.dialogBox.NewMessage(self.Translate("You are... sick... today..."), 60);
                        self.dialogBox.NewMessage(self.Translate("..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Are you... like the other sick one...? Very hard to... remember..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Get better... Now..."), 60);
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...!"), 60);
                        self.dialogBox.NewMessage(self.Translate("...who... are you?"), 60);
                        self.dialogBox.NewMessage(self.Translate("A new creature...? So familiar..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...wait..."), 30);
                        if (pebbles.friend)
                        {
                            self.dialogBox.NewMessage(self.Translate("...Friend... that is... you..."), 30);
                            self.dialogBox.NewMessage(self.Translate("I don't... mean to forget..."), 30);
                        }
                        else
                            self.dialogBox.NewMessage(self.Translate("You are that creature..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...it is nice to see you again..."), 60);
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...It is... warmer... today."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Maybe will... think clearer... next time...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("...Warmness is good..."), 60);
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Trailblazer)
                        {
                            self.dialogBox.NewMessage(self.Translate("...Little sharp... sharp green... sharp friend. Hello."), 60);
                            self.dialogBox.NewMessage(self.Translate("...Said sharp... too much...?"), 60);
                            self.dialogBox.NewMessage(self.Translate("...Oh."), 60);
                        }
                        self.dialogBox.NewMessage(self.Translate("...I... think I speak... better today..."), 60);
                        if (self.player.slugcatStats.name == Desiccation.Enums.Slugcat.Trailblazer)
                        {
                            self.dialogBox.NewMessage(self.Translate("...Maybe not..."), 60);
                        }
                        else
                        {
                            self.dialogBox.NewMessage(self.Translate("...Sky is clearer too... maybe... can't tell, anymore..."), 60);
                        }
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...Are you... cold...?"), 60);
                        self.dialogBox.NewMessage(self.Translate("...Head... west... past the farm arrays... and down, into the... ground..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Maybe... bright green... friend headed west, too...? I... remember..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...I remember a... path... to warm place, there..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Where... there is no cold wind..."), 60);
                        self.dialogBox.NewMessage(self.Translate("At least... you can go there... I stay... stuck..."), 60);
                        if (pebbles.friend)
                        {
                            self.dialogBox.NewMessage(self.Translate("..."), 60);
                            self.dialogBox.NewMessage(self.Translate("...I will... try to remember you..."), 60);
                            self.dialogBox.NewMessage(self.Translate("but... that may not mean much..."), 60);
                        }
                    }
                    else if (UnityEngine.Random.value < 0.15f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...I don't... understand..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...so long since... I fell, and you are here..."), 60);
                        self.dialogBox.NewMessage(self.Translate("Don't you... want to go..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...the sea was to help... they always said... to help..."), 60);
                        self.dialogBox.NewMessage(self.Translate("...but you stay... and you stay near..."), 60);
                        self.dialogBox.NewMessage(self.Translate("..."), 30);
                        self.dialogBox.NewMessage(self.Translate("Don't go... to the sea..."), 60);
                        self.dialogBox.NewMessage(self.Translate("I like... company..."), 60);
                    }
                    else if (UnityEngine.Random.value < 0.00001f)
                    {
                        self.dialogBox.NewMessage(self.Translate("...If you got this message, then surprise!!"), 60);
                        self.dialogBox.NewMessage(self.Translate("This is the super secret development message!"), 0);
                        self.dialogBox.NewMessage(self.Translate("Nothing special happens here, despite how secret this is."), 0);
                        self.dialogBox.NewMessage(self.Translate("My voice works normally now, too! I'm practically at tip top shape!"), 0);
                        self.dialogBox.NewMessage(self.Translate("...sadly, this isn't canon. Have you done my quest yet?"), 60);
                        if (pebbles.friend)
                        {
                            self.dialogBox.NewMessage(self.Translate("Oh sweet, you did. We're now buddies, you and I."), 0);
                            self.dialogBox.NewMessage(self.Translate("Wanna go order Subway? The one down the road is still open."), 0);
                        }
                        else
                        {
                            self.dialogBox.NewMessage(self.Translate("...no?"), 60);
                            self.dialogBox.NewMessage(self.Translate("shucks. you know what that means"), 60);
                            if (self.dialogBox.CurrentMessage == null)
                                self.player.PyroDeath();
                        }
                    }
                    else
                    {
                        // The fallback when every chained draw above fails; the middle line
                        // depends on whether EverMetMoon is set in save data.
                        self.dialogBox.NewMessage(self.Translate("...Thank you... for... company."), 60);
                        self.dialogBox.NewMessage(self.Translate("...Make... sure to... keep her company, too..."), 60);
                        if (self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.EverMetMoon)
                        {
                            self.dialogBox.NewMessage(self.Translate("...She must... miss you..."), 60);
                        }
                        else
                        {
                            self.dialogBox.NewMessage(self.Translate("...She likes... creatures like you..."), 60);
                        }
                        self.dialogBox.NewMessage(self.Translate("...For now... Stay longer...?"), 60);
                    }
                }
            }
        }
    }
    public static void CLOracleMarkCheck(CLOracleBehavior self)
    {
        // Copies theMark from death-persistent save data into the per-oracle playerHasMark flag
        // once; this method never clears the flag. While the mark is absent it logs on every call,
        // and CLOracleBehavior_Update calls it each tick.
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        if (!pebbles.playerHasMark && self.oracle.room.game.GetStorySession.saveState.deathPersistentSaveData.theMark)
        {
            UnityEngine.Debug.Log("Mark located and added!");
            pebbles.playerHasMark = true;
        }
        else if (!pebbles.playerHasMark && !self.oracle.room.game.GetStorySession.saveState.deathPersistentSaveData.theMark)
        {
            UnityEngine.Debug.Log("Mark not located! Your code is bad!");
        }
    }
    private static void CLOracleBehavior_Update(On.MoreSlugcats.CLOracleBehavior.orig_Update orig, CLOracleBehavior self, bool eu)
    {
        // Takes over the CL oracle's update for desert cats; with no player, or any other slugcat,
        // the game's update runs unchanged. On this path orig is not called, and this method calls
        // UpdateNormal itself near the end.
        if (self.player == null || !PlayerExtension.IsDesertCat(self.player, out DesiccationData DesiccationData))
        {
            orig(self, eu);
            return;
        }
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        // The mark check runs before any dialogue decision, so playerHasMark is current when the
        // greeting fires.
        CLOracleMarkCheck(self);
        // One-time setup: creates the projection screen if there is none and sets initiated so
        // this block is skipped on later ticks.
        if (!self.initiated)
        {
            if (self.oracle.myScreen == null)
            {
                self.oracle.myScreen = new OracleProjectionScreen(self.oracle.room, self);
            }
            self.initiated = true;
        }
        if (self.dontHoldKnees > 0)
        {
            self.dontHoldKnees--;
        }
        // While sitting, arm joints moving faster than 0.05 lose 2% of their velocity per tick;
        // for example, a speed of 1.0 falls to about 0.13 after 100 ticks.
        if (self.InSitPosition && self.oracle.arm != null)
        {
            for (int j = 0; j < self.oracle.arm.joints.Length; j++)
            {
                if (self.oracle.arm.joints[j].vel.magnitude > 0.05f)
                {
                    self.oracle.arm.joints[j].vel *= 0.98f;
                }
            }
        }
        // While focused on the pearl, it hovers at an offset of (-40, 5) from the oracle's first
        // chunk and the oracle looks at it. Otherwise the hover target is cleared, and a pearl
        // with no room is dropped so the search below can find it again.
        if (self.FocusedOnHalcyon)
        {
            self.halcyon.hoverPos = self.oracle.firstChunk.pos + new UnityEngine.Vector2(-40f, 5f);
            self.lookPoint = self.halcyon.firstChunk.pos;
        }
        else if (self.halcyon != null)
        {
            self.halcyon.hoverPos = default(Nullable<UnityEngine.Vector2>);
            if (self.halcyon.room == null)
            {
                self.halcyon = null;
                UnityEngine.Debug.Log("halcyon pearl room nulled | desiccation ver");
            }
        }
        // An unconscious oracle stops here, after the pearl hover handling but before noticing,
        // dialogue, counters, UpdateNormal and MarkApply.
        if (!self.oracle.Consious)
        {
            return;
        }
        // Scans every physical-object layer for the first HalcyonPearl; the inner break leaves the
        // layer and the outer check ends the whole scan.
        if (self.halcyon == null)
        {
            for (int i = 0; i < self.oracle.room.physicalObjects.Length; i++)
            {
                for (int j = 0; j < self.oracle.room.physicalObjects[i].Count; j++)
                {
                    if (self.oracle.room.physicalObjects[i][j] is HalcyonPearl)
                    {
                        self.halcyon = (self.oracle.room.physicalObjects[i][j] as HalcyonPearl);
                        break;
                    }
                }
                if (self.halcyon != null)
                {
                    break;
                }
            }
        }
        // halcyonStolen works as a latch. It is cleared whenever the pearl is in the oracle's room
        // and set by HalcyonSteal on the first tick the pearl is missing, so the steal lines play
        // once per removal rather than every tick.
        if (self.halcyon != null && self.halcyon.room == self.oracle.room)
        {
            self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.halcyonStolen = false;
        }
        else if (self.player != null && (self.halcyon == null || self.halcyon.room != self.oracle.room) && !self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.halcyonStolen)
        {
            HalcyonSteal(self);
            UnityEngine.Debug.Log("I'm gonna be honest, that was pretty rude of you!");
        }
        if (!self.FocusedOnHalcyon && self.player != null && self.hasNoticedPlayer)
        {
            self.lookPoint = self.player.DangerPos;
        }
        // The player counts as in the sit zone between x 1430 and 1660 with the oracle to their
        // right; any other position adds one to timeOutOfSitZone.
        if (self.player != null && self.player.mainBodyChunk.pos.x >= 1430f && self.player.mainBodyChunk.pos.x <= 1660f && self.oracle.firstChunk.pos.x > self.player.mainBodyChunk.pos.x)
        {
            self.timeOutOfSitZone = 0;
        }
        else
        {
            self.timeOutOfSitZone++;
        }
        // Lowers the timer that the pain hook sets to 900; nothing here stops it at zero.
        self.dehabilitateTime--;
        if (!self.hasNoticedPlayer)
        {
            // Before noticing, the oracle looks at a safari creature if there is one, at a fixed
            // point offset (-145, -45) while sitting, and otherwise at its move target.
            if (self.safariCreature != null)
            {
                self.lookPoint = self.safariCreature.mainBodyChunk.pos;
            }
            else if (self.InSitPosition)
            {
                self.lookPoint = self.oracle.firstChunk.pos + new UnityEngine.Vector2(-145f, -45f);
            }
            else
            {
                self.lookPoint = self.OracleGetToPos;
            }
            // The player is noticed once in the oracle's room with x beyond 2248, and the oracle's
            // two body chunks get a small push at that moment.
            if (self.player != null && self.player.room == self.oracle.room && self.player.mainBodyChunk.pos.x > 2248f)
            {
                self.hasNoticedPlayer = true;
                self.oracle.firstChunk.vel += RWCustom.Custom.DegToVec(45f) * 3f;
                self.oracle.bodyChunks[1].vel += RWCustom.Custom.DegToVec(-90f) * 2f;
            }
        }
        else if (!self.saidHello)
        {
            // Greets 40 ticks after noticing, only when the player has the mark. saidHello is set
            // either way, so a player without the mark is never greeted later during the same stay.
            if (self.helloDelay >= 40)
            {
                if (pebbles.playerHasMark)
                {
                    InitiateDesicconversation(self);
                    UnityEngine.Debug.Log("Desiccation Conversation initiated! You know in the off chance that someone reads this, the name for the conversation code is called InitiateDesicconveration because I thought it was kinda funny. and it is.");
                }
                self.saidHello = true;
            }
            else
            {
                self.helloDelay++;
            }
        }
        else if (self.hasNoticedPlayer && !self.rainInterrupt && self.player.room == self.oracle.room && self.oracle.room.world.rainCycle.TimeUntilRain < 1600 && self.oracle.room.world.rainCycle.pause < 1 && self.saidHello && self.noConversationTime >= 80 && pebbles.playerHasMark && self.player != null && !self.player.dead)
        {
            // The rain interruption needs, among other things, at least 80 idle ticks, the
            // greeting done, the mark, a living player, and a rain timer below 1600 with no rain
            // pause. rainInterrupt then blocks repeats, and any running conversation is destroyed.
            self.InterruptRain();
            self.rainInterrupt = true;
            if (self.currentConversation != null)
            {
                self.currentConversation.Destroy();
            }
        }
        else if (self.hasNoticedPlayer && self.player != null && self.saidHello)
        {
            // After the greeting the oracle keeps looking at the player, and it talks to a dead
            // player only if that player bears the mark.
            self.lookPoint = self.player.firstChunk.pos;
            if (self.player.dead && pebbles.playerHasMark)
            {
                self.TalkToDeadPlayer();
            }
        }
        // noConversationTime counts consecutive ticks with no conversation and no queued messages;
        // any message resets it to 0, and the count gates the rain interruption above.
        if (self.currentConversation == null && (self.dialogBox == null || self.dialogBox.messages.Count == 0))
        {
            self.noConversationTime++;
        }
        else
        {
            self.noConversationTime = 0;
        }
        // UpdateNormal runs after all of the above, then the arm is set inactive and MarkApply
        // advances its stun cycle, on every conscious tick.
        self.UpdateNormal(eu);
        self.oracle.arm.isActive = false;
        MarkApply(self);
    }
    public static void HalcyonSteal(CLOracleBehavior self)
    {
        // Called by CLOracleBehavior_Update on the first tick the pearl is missing. Mark holders
        // get one reaction picked by chained draws: about 15%, 12.75% and 10.8% for the first
        // three, the rest ≈ 61%. halcyonStolen is set either way, so this is not called again
        // until the pearl returns to the room.
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        if (pebbles.playerHasMark)
        {
            if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.Interrupt(self.Translate("...No, don't... take! Don't..."), 60);
            }
            else if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.Interrupt(self.Translate("...No... my..."), 60);
                self.dialogBox.Interrupt(self.Translate("...or... giving to... her? Did she... ask..."), 60);
            }
            else if (UnityEngine.Random.value < 0.15f)
            {
                self.dialogBox.Interrupt(self.Translate("...Give... back..."), 60);
            }
            else
                self.dialogBox.Interrupt(self.Translate("...All I... have... to hold..."), 60);
            UnityEngine.Debug.Log("Pebbles is sad!");
        }
        self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.halcyonStolen = true;
    }
    public static void CLOracleBehaviourHasMark(CLOracleBehavior self)
    {
        // Sets playerHasMark directly, without the save-data check in CLOracleMarkCheck; since
        // that check never clears the flag, it stays set for this oracle.
        PebblesCWT.Pebbles pebbles = PebblesCWT.PebblesCWTData(self);
        pebbles.playerHasMark = true;
    }
}
