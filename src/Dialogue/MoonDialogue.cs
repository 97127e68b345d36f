/*
 * Hooks Moon's conversation builder so that three custom save files, Trailblazer, Dreamer and
 * Viper, get their own dialogue in place of the game's. OnEnable attaches
 * MoonConversation_AddEvents to the AddEvents hook, and the handler then runs each time a
 * MoonConversation fills its event list. The handler branches on the conversation id, then on
 * neurons, opinion, karma, held item or save file, and either adds TextEvent entries to
 * self.events or calls the conversation's own pearl and file loaders. Branches that finish their
 * work return early, and any path that falls through reaches a final check that calls the original
 * AddEvents only when Plugin.DesertPlayer is false for the save file. Nothing is stored between
 * calls except one counter on the oracle state.
 */
using System;
using UnityEngine;
using RWCustom;
using Menu;
using System.Linq;
using MoreSlugcats;
using System.Runtime.CompilerServices;
using Desiccation.Enums;
using Conv = Conversation;

namespace Desiccation.Dialogue
{
    /// <summary>
    /// Has only static members and is never instantiated; all of its behavior is wired in through
    /// OnEnable.
    /// </summary>
    internal class MoonDialogue
    {
        /// <summary>
        /// Must run once during mod load, before any Moon conversation is built. Each call adds the
        /// handler again with +=, so a second call would run it twice per AddEvents and queue every
        /// line twice.
        /// </summary>
        public static void OnEnable()
        {
            On.SLOracleBehaviorHasMark.MoonConversation.AddEvents += MoonConversation_AddEvents;
        }

        /// <summary>
        /// Stands in for the game's AddEvents, with orig as the original method. Lines are queued
        /// in self.events in the order they are added, and that order is the order Moon speaks.
        /// Returning without calling orig leaves only the lines added here. Reaching the end of the
        /// method hands the decision to the DesertPlayer check at the bottom.
        /// </summary>
        public static void MoonConversation_AddEvents(On.SLOracleBehaviorHasMark.MoonConversation.orig_AddEvents orig, SLOracleBehaviorHasMark.MoonConversation self)
        {
            // Custom dialogue applies only to these three save files. For any other save file the
            // whole id chain is skipped, and only the final check decides whether orig supplies
            // events.
            if (self.currentSaveFile == Slugcat.Trailblazer || self.currentSaveFile == Slugcat.Dreamer || self.currentSaveFile == Slugcat.Viper)
            {
                // The flags are computed once so the branches below can test the save file by
                // name. Inside this block exactly one of the first three is true.
                bool isTrail = self.currentSaveFile == Slugcat.Trailblazer;
                bool isDream = self.currentSaveFile == Slugcat.Dreamer;
                bool isViper = self.currentSaveFile == Slugcat.Viper;
                bool isOracle = self.currentSaveFile == Slugcat.Oracle;

                // Logs the conversation id and the remaining neuron count on every call. This lets
                // an in-game conversation be matched to the case that produced it.
                Debug.Log(self.id + " " + self.State.neuronsLeft);


                #region FIRST_TALK / MORE
                // First conversation after the mark. How much Moon says depends on how many
                // neurons she has left, with fewer neurons giving shorter and more broken speech.
                if (self.id == Conversation.ID.MoonFirstPostMarkConversation)
                {
                    // Clamp folds the neuron count into 0 to 5 so that one of the cases below
                    // always matches. For example, 7 neurons is treated as 5 and -1 as 0.
                    switch (Mathf.Clamp(self.State.neuronsLeft, 0, 5))
                    {
                        // With no neurons nothing is queued. The break leaves both the switch and
                        // the if chain, so control goes straight to the DesertPlayer check.
                        case 0:
                            break;
                        case 1:
                            // In the game's TextEvent, the first number is the wait before the
                            // text appears and the last is how long it lingers. Here 40 delays the
                            // first mumble. This text and the next are queued without Translate.
                            self.events.Add(new Conversation.TextEvent(self, 40, "...", 10));
                            self.events.Add(new Conversation.TextEvent(self, 40, "...h...elp...", 10));
                            // Returning here keeps orig from adding the game's own lines after
                            // these two.
                            return;
                        case 2:
                            // Trailblazer and Viper share the 'sharp' wording and Dreamer gets the
                            // 'shaded' one. Since exactly one flag is true, exactly one of these
                            // two lines is queued before the shared plea.
                            if (isTrail || isViper)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("Get... get away... sharp... thing."), 10));
                            }
                            if (isDream)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("Get... get away... shaded... thing."), 10));
                            }
                            // Shared by all three save files. It starts with no wait, straight
                            // after the line above.
                            self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Please... all we have left."), 10));
                            return;
                        case 3:
                            // Three neurons gives a short outburst of two events, and the case
                            // returns so the game's lines never follow.
                            self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("You!"), 10));
                            // The <LINE> marker splits this event's text across lines. A linger of
                            // 0 lets the conversation move on right away.
                            self.events.Add(new Conversation.TextEvent(self, 60, self.Translate("...you ate... me. Please go away. I won't speak... to you.<LINE>I... CAN'T speak to you... because... you ate...me..."), 0));
                            return;
                        case 4:
                            // Four neurons is one long line that mixes anger with relief. The same
                            // text is used for all three save files.
                            self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I'm still angry at you, but it is good to have someone to talk to after all this time.<LINE>The scavengers aren't exactly good listeners. They do bring me things though, occasionally..."), 0));
                            return;
                        // Five neurons is the full talk, split by save file. Trailblazer returns
                        // from its own block. Dreamer and Viper share an opening line and then
                        // branch, and the case ends at the final return below.
                        case 5:
                            {
                                // Both messages only go to the log and add no dialogue.
                                Debug.Log("Moon case 5 running! Will she speak? Who knows.");
                                Debug.Log("Another one bites the dust.");
                                if (isOracle)
                                {
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("what the fuck"), 5));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("what the fuck"), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 5));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("ok."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("ok then hi pebbles."), 5));
                                    return;
                                }
                                // Trailblazer's version is random on each visit. A coin flip picks
                                // the longer mistaken-identity opening or the shorter one, and
                                // both then continue into the same closing lines before returning.
                                if (isTrail)
                                {
                                    Debug.Log("Flag1 Dialogue Running / Trailblazer");
                                    // Random.value lies between 0 and 1, so the longer opening is
                                    // chosen about half the time.
                                    if (UnityEngine.Random.value < 0.5f)
                                    {
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate(". . ."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...Again? I was enjoying this cycle, creature..."), 0));
                                        // A second roll picks how the sentence ends. A value under
                                        // 0.8 gives 'us?', about four times in five, and otherwise
                                        // the longer ending is used. The string is joined before
                                        // Translate is called, so each complete sentence is looked
                                        // up as a whole.
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("It is your purpose... but still, must you hurt " + (UnityEngine.Random.value < 0.8f ? "us?" : "him...? He doesn't... need this.")), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Know that I will not give you any respect, you... you..."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...<LINE>...Oh.<LINE>...Oh!"), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Apologies, creature! I must have confused you with something... else."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Looking closer, you're a very unique little thing!"), 5));
                                    }
                                    else
                                    {
                                        // Shorter opening, taken when the first roll is 0.5 or
                                        // above. It is three lines, against seven in the other
                                        // branch.
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Have you returned after picking him off first, you...<LINE>You..."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...You little, unaware creature."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I assumed you were something else for a moment there, but you are not like them."), 5));
                                    }
                                    // Shared closing for both Trailblazer openings. It runs after
                                    // the if/else and ends with the return below.
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("If you must know, cycles ago, I saw a creature just like you.<LINE>I am amazed that, even still, your species manages to survive."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Maybe you're a descendant of them? You seem to have forgotten what your ancestor preached, however."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Your frills are sharpened and hard, but they still protect you from the cold, I assume? And look at those decorations... The scavengers must like you!"), 5));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Either way... Perhaps...<LINE>Perhaps there is something more than suffering out there."), 5));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I can't imagine you're here for the same reason they were, after all~!"), 5));
                                    return;
                                }
                                // Queued for Dreamer and Viper alike, because Trailblazer has
                                // already returned by this point.
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...Ah! Another one."), 0));

                                if (isDream)
                                {
                                    // Karma is compared as a number, and only values above 8, that
                                    // is 9 and up, take this recognition branch. Karma 8 itself
                                    // goes to the else branch and is handled by its switch.
                                    if (self.myBehavior.player.Karma > 8)
                                    {
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("You desire the same enlightenment as you did before."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I have nothing for you. Not many of my memories remain, either."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("But I remember your kind, yes. I remember what you set out to achieve."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...Did you find it? Did you finally find what gave you purpose?"), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Perhaps not.<LINE>Perhaps there is nothing more than suffering in there. It's not like you'll answer me, anyways."), 5));
                                    }
                                    else
                                    {
                                        // Lower-karma Dreamer gets six fixed lines, then extra
                                        // lines chosen by karma in the switch below.
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Are you just lost, creature? You have a strange aura around you. Just like my last visitor..."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Do you desire the same enlightenment as they did?"), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("As you can see, I have nothing for you. Not even many of my memories."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 5));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I am amazed that, even still, your species manages to survive."), 0));
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Perhaps...<LINE>Perhaps there is something more than suffering out there."), 5));
                                        // Karma 4 adds one question. Karma 5 through 8 add four
                                        // lines about the cycle and the warning about Pebbles. Any
                                        // other value, such as 0 to 3, adds nothing more.
                                        switch (self.myBehavior.player.Karma)
                                        {
                                            case 4:
                                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...I wonder, do you try to follow in its steps? Or is your attunement natural?"), 5));
                                                break;
                                            // Cases 5 to 8 share one body because their labels are
                                            // stacked.
                                            case 5:
                                            case 6:
                                            case 7:
                                            case 8:
                                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 5));
                                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...I wonder if you're here to continue its little cycle? You were familiar to it in a way."), 5));
                                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Learn from its mistakes, then. A self-perpetuating cycle will come again, and... it will not free us from our own."), 5));
                                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("So, do not -- I repeat, not -- harm Little Brother Pebbles."), 5));
                                                break;
                                        }
                                    }
                                    // Dreamer returns here whichever karma branch ran, so orig
                                    // never adds to this talk.
                                    return;
                                }

                                // Viper's five-neuron text is fixed, with no random or karma
                                // choice, and uses six events after the shared opening.
                                if (isViper)
                                {
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Are you just lost, creature? You don't look like you can survive in the cold..."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Do you desire the warmth of your home? Or are you here to hunt with your little fangs?"), 5));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("As you can see, I have nothing for you. Not even many of my memories."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 5));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I am amazed that, with your injury, you still strive for survival."), 0));
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Perhaps...<LINE>Perhaps there is something more than suffering out there."), 5));
                                }
                                // Ends the five-neuron case for Viper and for any save file not
                                // matched above, so orig is never called for a five-neuron first
                                // talk.
                                return;
                            }
                    }
                }
                #endregion MOON_FIRST_MARK
                #region SECOND_TALK / MORE
                else if (self.id == Conversation.ID.MoonSecondPostMarkConversation)
                {
                    // Second conversation after the mark, using the same 0 to 5 clamp on the
                    // neuron count.
                    switch (Mathf.Clamp(self.State.neuronsLeft, 0, 5))
                    {
                        // No neurons, so nothing is queued and control falls through to the final
                        // check.
                        case 0:
                            break;
                        case 1:
                            // One wordless event with a 40 wait, queued without Translate.
                            self.events.Add(new Conversation.TextEvent(self, 40, "...", 10));
                            return;
                        case 2:
                            // The longer 80 wait before this single word leaves a pause before
                            // Moon speaks.
                            self.events.Add(new Conversation.TextEvent(self, 80, self.Translate("...leave..."), 10));
                            return;
                        case 3:
                            // Three neurons gives two lines asking the player to leave, then the
                            // case returns.
                            self.events.Add(new Conversation.TextEvent(self, 20, self.Translate("You..."), 10));
                            self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Please don't... take... more from me... Go."), 0));
                            return;
                        case 4:
                            // The opening line depends on Moon's opinion of the player. If she
                            // dislikes them she gives one cold line and the case ends. Likes gets
                            // the cheerful greeting, and any other opinion gets the plainer one.
                            if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Dislikes)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("Oh. You."), 0));
                                return;
                            }
                            else if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Likes)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("Hello there! You again!"), 0));
                            }
                            else
                            {
                                self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("Hello there. You again."), 0));
                            }
                            // Shared by Likes and the neutral opinion, after their greeting.
                            self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I wonder what it is that you want?"), 0));
                            // Players she does not dislike hear the scavenger and neuron lines,
                            // after which the case returns without calling orig.
                            if (self.State.GetOpinion != SLOrcacleState.PlayerOpinion.Dislikes)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I have had scavengers come by before. Scavengers!<LINE>And they left me alive!<LINE>But... I have told you that already, haven't I?"), 0));
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("You must excuse me if I repeat myself. My memory is bad.<LINE>I used to have a pathetic five neurons... And then you ate one.<LINE>Maybe I've told you that before as well."), 0));
                                return;
                            }
                            break;
                        case 5:
                            // Five neurons follows the same opinion split as case 4. A disliked
                            // player gets one line and the case ends. The rest of the talk depends
                            // on whether the story session is Saint.
                            if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Dislikes)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("You again."), 10));
                                return;
                            }
                            else if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Likes)
                            {
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Oh, hello!"), 10));
                            }
                            else
                            {
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Ah, hello."), 10));
                            }
                            // This check reads the running story session's save state number
                            // rather than currentSaveFile, and it only applies when More Slugcats
                            // is on. In a Saint session, a player Moon does not dislike gets one
                            // line with a long 60 linger, and the case returns.
                            if (ModManager.MSC && self.myBehavior.oracle.room.game.GetStorySession.saveStateNumber == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint)
                            {
                                if (self.State.GetOpinion != SLOrcacleState.PlayerOpinion.Dislikes)
                                {
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("And you're back...?"), 60));
                                    return;
                                }
                            }
                            else
                            {
                                // Both the Trailblazer wording and this check need More Slugcats.
                                // With that mod off, Trailblazer hears the general line instead.
                                if (ModManager.MSC && self.currentSaveFile == Slugcat.Trailblazer)
                                {
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I must reiterate that there are no pearls here, <PlayerName>! Just in case you're still curious..."), 0));
                                }
                                else
                                {
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("I must say once more that whatever you seek is not here, <PlayerName>! Just in case you still believed so..."), 0));
                                }
                                // This pause and the next four lines about the western deserts
                                // play for every opinion that reaches this branch.
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("..."), 0));
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Did you know that not all of this world has been plunged into this winter?"), 0));
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("If you do desire the warmth my structure brought many eons ago, I suggest heading west. <LINE> The deserts there still grow, blanketing half the world in extreme heat."), 0));
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("While it is true that the natural state of this world was cold,<LINE>I fear that the industrial footprint of our creators is a force strong enough to challenge that."), 0));
                                self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("Maybe you just visit since you want a friend?"), 0));
                                if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Dislikes)
                                {
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("...Well, I'm sure you'll find a friend if you head west, away from me, tormentor."), 0));
                                    if (ModManager.MSC && self.currentSaveFile == Slugcat.Trailblazer)
                                    {
                                        self.events.Add(new Conversation.TextEvent(self, 30, self.Translate("Or, you can just go back to the scavengers and leave me alone."), 0));
                                        return;
                                    }
                                    return;
                                }
                                // Only a player Moon likes gets a closing offer of help, chosen in
                                // priority order: slugpups in the room first, then a stray
                                // creature, then the plain version. A neutral player gets no
                                // closing line and leaves through the return at the end of this
                                // branch.
                                if (self.State.GetOpinion == SLOrcacleState.PlayerOpinion.Likes)
                                {
                                    // Slugpups are only checked with More Slugcats on. When both
                                    // slugpups and a stray creature are present, the 'family' line
                                    // wins.
                                    if (ModManager.MSC && self.myBehavior.CheckSlugpupsInRoom())
                                    {
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("In that case, I can help as much as I can with that. I do enjoy the company of you and your family."), 5));
                                        return;
                                    }
                                    // With MMF on, any result from CheckStrayCreatureInRoom other
                                    // than StandardGroundCreature counts as a companion and
                                    // selects the 'friend' wording.
                                    if (ModManager.MMF && self.myBehavior.CheckStrayCreatureInRoom() != CreatureTemplate.Type.StandardGroundCreature)
                                    {
                                        self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("In that case, I can help as much as I can with that. I do enjoy the company of you and your friend."), 5));
                                        return;
                                    }
                                    // Fallback offer when neither slugpups nor a stray creature
                                    // qualified, or when the mods those checks need are off.
                                    self.events.Add(new Conversation.TextEvent(self, 0, self.Translate("In that case, I can help as much as I can with that. I do enjoy the company!"), 5));
                                }
                                // Every path through the non-Saint body ends here or earlier, so
                                // the game's own second-talk lines are never added after these.
                                return;
                            }
                            break;
                        default:
                            return;
                    }
                }
                #endregion MOON_SEEKER_MISC
                else if (self.id == Conversation.ID.Moon_Pearl_Misc)
                {
                    // Misc pearl readings keep the game's pearl intro, then the misc pearl text.
                    // The boolean passed to MiscPearl is the only difference between the two misc
                    // ids.
                    self.PearlIntro();
                    self.MiscPearl(false);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_Misc2)
                {
                    self.PearlIntro();
                    self.MiscPearl(true);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pebbles_Pearl)
                {
                    // Pebbles' pearl is handled by the conversation's own method, with no separate
                    // intro call, and then returns.
                    self.PebblesPearl();
                    return;
                }
                #region MOON_PEARL_CC
                else if (self.id == Conversation.ID.Moon_Pearl_CC)
                {
                    // Fixed pearls all follow the same pattern: PearlIntro first, then
                    // LoadEventsFromFile with a fixed file index, then a return so orig does not
                    // add the same reading a second time.
                    self.PearlIntro();
                    self.LoadEventsFromFile(7);
                    return;
                }
                #endregion MOON_PEARL_CC
                #region MOON_PEARL_SI_MOON_PEARL_RND
                else if (ModManager.MSC == false && self.id == Conversation.ID.Moon_Pearl_SI_west)
                {
                    // Without More Slugcats, the west and top pearls read a randomly chosen chat
                    // log, and the boolean passed in tells the two apart. With More Slugcats on,
                    // these tests fail and both ids are handled later with fixed files. That only
                    // works because this check comes first in the chain.
                    self.PearlIntro();
                    self.LoadEventsFromFile(self.GetARandomChatLog(false));
                    return;
                }
                else if (ModManager.MSC == false && self.id == Conversation.ID.Moon_Pearl_SI_top)
                {
                    // Same as the west pearl, but with true passed to GetARandomChatLog.
                    self.PearlIntro();
                    self.LoadEventsFromFile(self.GetARandomChatLog(true));
                    return;
                }
                #endregion MOON_PEARL_SI_MOON_PEARL_RND
                #region BASE_FILES
                else if (self.id == Conversation.ID.Moon_Pearl_LF_west)
                {
                    // Each base pearl id below maps to a single file index. The ids are all
                    // distinct, so the order of these checks does not change which branch runs.
                    self.PearlIntro();
                    self.LoadEventsFromFile(10);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_LF_bottom)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(11);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_HI)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(12);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SH)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(13);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_DS)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(14);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SB_filtration)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(15);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_GW)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(16);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SL_bridge)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(17);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SL_moon)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(18);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SU)
                {
                    // The pattern repeats for these later base pearls; only the file index
                    // differs.
                    self.PearlIntro();
                    self.LoadEventsFromFile(41);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_UW)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(42);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SB_ravine)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(43);
                    return;
                }
                else if (self.id == Conversation.ID.Moon_Pearl_SL_chimney)
                {
                    self.PearlIntro();
                    self.LoadEventsFromFile(54);
                    return;
                }
                #endregion BASE_FILES
                #region MOON_ITEM_DESC
                else if (self.id == Conversation.ID.Moon_Misc_Item)
                {
                    // With MMF on and the item already discussed, the game's reminder line is
                    // queued first, and the item's own lines are still queued after it.
                    if (ModManager.MMF && self.myBehavior.isRepeatedDiscussion)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 0, self.myBehavior.AlreadyDiscussedItemString(false), 10));
                    }
                    // Items are tested one after another. Each matched branch queues its lines and
                    // returns, so orig does not describe the same item as well.
                    if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.Spear)
                    {
                        // Inside this block the save file is always one of the three custom ones,
                        // so the else line is the one Viper hears.
                        if (self.currentSaveFile == Slugcat.Trailblazer || self.currentSaveFile == Slugcat.Dreamer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a piece of sharpened rebar... What is it you want to know? You seem extremely proficient at using it."), 0));
                        }
                        else
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a piece of sharpened rebar... What is it you want to know? I have to admit, you don't seem like you use these as much as your fangs."), 0));
                        }
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.FireSpear)
                    {
                        // Every custom save file gets this warning about the fire spear. Only
                        // Trailblazer gets the three follow-up lines about the rags before the
                        // return.
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a weapon made with fire powder. Did the scavengers give this to you? Be very careful if you have to use it!"), 0));
                        if (self.currentSaveFile == Slugcat.Trailblazer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("I wonder what the rags on it mean... I always assumed it was always just to contain the fire powder."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Clearly not, lest you would have exploded already."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...Are you now worried you'll explode? Sorry, sorry!"), 0));
                        }
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.Rock)
                    {
                        // A roll below 0.4, about two times in five, picks the cinderblock line.
                        // Otherwise the plain rock line is used, and either way only one line is
                        // queued.
                        if (UnityEngine.Random.value < 0.4f)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a... piece of a cinderblock... Thank you...?"), 0));
                            return;
                        }
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a... rock. I suppose all you creatures like to bring these to me."), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.KarmaFlower)
                    {
                        // Only Trailblazer and Dreamer have karma flower text, and each returns
                        // after its lines. For Viper neither test matches, nothing is queued, and
                        // control leaves the chain for the final DesertPlayer check.
                        if (self.currentSaveFile == Slugcat.Trailblazer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("ohhh ur gonna get high as shit gniesbert"), 0));
                            return;
                        }
                        if (self.currentSaveFile == Slugcat.Dreamer)
                        {
                            // Dreamer's two short lines play with the same 10 wait as the other
                            // item lines, then the branch returns.
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a---"), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It hummed when you held it..."), 0));
                            return;
                        }
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.WaterNut)
                    {
                        // Water nut, dangle fruit and flare bomb each get two fixed lines for
                        // every custom save file.
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a delicious plant. You should have it!"), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Make sure to stand a bit away when they pop, or else you might get hit by the expanding shell!"), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.DangleFruit)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's the pupa of a bug! If you don't mind, I'm a bit squeamish of things like that, so would you eat it up already?"), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...Unless you prefer bigger prey. In that case... Why'd you give it to me?! Did you know I find these gross?"), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.FlareBomb)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a part of some kind of plant. The glowing is strange... I wouldn't look directly into it."), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Perhaps a defensive mechanism? Disorienting predators would be helpful for any sessile organism."), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.VultureMask)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.PuffBall)
                    {

                        // The puff ball gets four fixed lines, queued in order for every custom
                        // save file.
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("The flowering body of some fungus. It has high pressure built up inside - when it explodes the spores will spread everywhere"), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("In my state, I actually have some recollection of this family of purposed organisms..."), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("This is the descendant of an ancient pesticide, originally used as an alternative for canned chemicals, it now seems to grow more and more deadly to its victims..."), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...who in turn try to adapt to the choking spores. A cycle within cycles..."), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.JellyFish)
                    {
                        // Two lines for everyone. Viper then gets two extra lines about stunning
                        // prey before the return.
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("This is a jellyfish, look out for its stingers!"), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("I suppose, with a well timed throw, you can use these as a weapon?"), 0));
                        if (self.currentSaveFile == Slugcat.Viper)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("They would surely aid in disorienting your prey and leaving them prone for a fatal bite."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...gross."), 0));
                        }
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.Lantern)
                    {
                        // The lantern gets two fixed lines, the same for every custom save file.
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It appears to be... a pupa shell, smeared o the inside with a glowing substance? Perhaps a paste of some glowing insect? I honestly don't know."), 0));
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("There's fire powder inside! Not enough for it to be dangerous, but the frequent. inaudible cackles produce a nice amount of heat"), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.Mushroom)
                    {
                        // The mushroom warning is shared, and Dreamer gets one extra line after
                        // it.
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Oh... I wouldn't recommend eating these."), 0));
                        if (self.currentSaveFile == Slugcat.Dreamer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Not that you can, anyways."), 0));
                        }
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.FirecrackerPlant)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a branch of a fire bush - each of these nuts can explode. It's unpleasant rather than dangerous, except to your ears perhaps."), 0));
                        // The lines about disarming and scavengers need both More Slugcats and the
                        // Trailblazer save file.
                        if (ModManager.MSC && self.currentSaveFile == Slugcat.Trailblazer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Ah! I assume that, with the right tool, you can disarm these and extract the fire powder.<LINE>Maybe this is how the scavengers make those explosives?"), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Surely living with scavengers would teach you this, though. You don't have to bring these to me!"), 0));
                        }
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.SlimeMold)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("This is a slime mold plasmodium. Thank you, but I can't eat this."), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.ScavBomb)
                    {
                        // Trailblazer's lines wrap the shared description, three before it and one
                        // after, so the order of these three blocks matters.
                        if (self.currentSaveFile == Slugcat.Trailblazer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...You know you don't have to give me every volatile object the scavengers have, right?"), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("I understand you're friends with them, but these can hurt!"), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("If you must know..."), 0));
                        }
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a lot of flammable powder stuffed into some kind of shell, I would be very careful around this!"), 0));
                        if (self.currentSaveFile == Slugcat.Trailblazer)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Surely living with scavengers would teach you this, though. You don't have to bring these to me... Not that I mind!"), 0));
                        }
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.OverseerRemains)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                        return;
                    }
                    else if (self.describeItem == SLOracleBehaviorHasMark.MiscItemType.BubbleGrass)
                    {
                        self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                        return;
                    }
                    else if (ModManager.MSC)
                    {
                        if (self.describeItem == MoreSlugcatsEnums.MiscItemType.SingularityGrenade)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a nuke, little creature..."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("What the hell is this for, anyhow!?"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.ElectricSpear)
                        {
                            // The electric spear gets six lines in a fixed order, with a silent
                            // pause before the last one.
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...How peculiar."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("The tip of this rebar has had flux condenser coils bonded to it with some ferns and sap. These coils need an impact to release their energy, so it's somewhat safe to handle."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("I didn't assume that these bits of coil could last this long, though. The ones from inside of me or Five Pebbles would have worn down to dust by now..."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("Either the scavengers can engineer these, or..."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("..."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...Or there is a standing source, which is close enough for you to be able to obtain this spear through trade..."), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.InspectorEye)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.GooieDuck)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.NeedleEgg)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.LillyPuck)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.GlowWeed)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.DandelionPeach)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.EliteMask)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.KingMask)
                        {
                            // The king mask gets two fixed lines; the second comments on the
                            // player wearing it.
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("This appears to be some kind of mask, heavily decorated and carved from a bone-like material. I bet the scavengers would love this!"), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It looks good on you, too! Where did you even find this...?"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.FireEgg)
                        {
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.SpearmasterSpear)
                        {
                            // The Spearmaster spear gets a two-part description plus a question,
                            // then the branch returns.
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("It's a sharp calcified object, with a hollow and narrow interior that runs through the length of the structure.<LINE>I don't recognize this formation, so it's an interesting specimen!"), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...How did you even obtain this?"), 0));
                            return;
                        }
                        else if (self.describeItem == MoreSlugcatsEnums.MiscItemType.Seed)
                        {
                            // The seed gets two lines about frost damage and eating it.
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("This is a seed-bearing structure detached from its host. However, its internals are ravaged by ice crystals, so it is unlikely to germinate."), 0));
                            self.events.Add(new Conversation.TextEvent(self, 10, self.Translate("...You'd think it would be easier to pop these off from whatever plant they came from, instead of letting them fall off in the blizzard. Much more nutritious that way."), 0));
                            return;
                        }
                    }
                }
                #endregion MOON_ITEM_DESC
                #region MSC_MISC
                else if (ModManager.MSC)
                {
                    // With More Slugcats on, the west and top pearls load fixed files 20 and 21
                    // here instead of the random logs used when the mod is off.
                    if (self.id == Conversation.ID.Moon_Pearl_SI_west)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(20);
                        return;
                    }
                    else if (self.id == Conversation.ID.Moon_Pearl_SI_top)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(21);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_SI_chat3)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(22);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_SI_chat4)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(23);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_SI_chat5)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(24);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_SU_filt)
                    {
                        // The More Slugcats pearls from here down use the same intro-then-file
                        // pattern, each with its own fixed index.
                        self.PearlIntro();
                        self.LoadEventsFromFile(101);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_DM)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(102);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_LC)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(103);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_OE)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(104);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_MS)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(105);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_RM)
                    {
                        // PearlIntro is skipped when the save file is Saint. File 106 is loaded in
                        // every case.
                        if (self.currentSaveFile != MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint)
                        {
                            //saint has modified beh
                            self.PearlIntro();
                        }
                        self.LoadEventsFromFile(106);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_LC_second)
                    {
                        self.PearlIntro();
                        self.LoadEventsFromFile(121);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_RipPebbles)
                    {
                        // These three conversations load their file without calling PearlIntro
                        // first.
                        self.LoadEventsFromFile(124);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_RipPebbles_MeetingRiv)
                    {
                        self.LoadEventsFromFile(125);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Rivulet_First_Conversation)
                    {
                        self.LoadEventsFromFile(126);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_VS)
                    {
                        // Same intro-then-file pattern as the other pearls.
                        self.PearlIntro();
                        self.LoadEventsFromFile(128);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_PearlBleaching)
                    {
                        // Like the three conversations above, this one loads its file with no
                        // intro.
                        self.LoadEventsFromFile(129);
                        return;
                    }
                    else if (self.id == MoreSlugcatsEnums.ConversationID.Moon_Pearl_BroadcastMisc)
                    {
                        self.PearlIntro();
                        // The extra arguments pass a seed to the loader. When Moon's behavior is
                        // an SLOracleBehaviorHasMark holding an object, the seed is that object's
                        // RandomSeed, so the same held object always gives the same value.
                        // Otherwise a random int from 0 to 99999 is used, because Range excludes
                        // the upper bound for ints.
                        self.LoadEventsFromFile(132, true,
                            self.myBehavior is SLOracleBehaviorHasMark && (self.myBehavior as SLOracleBehaviorHasMark).holdingObject != null ?
                            (self.myBehavior as SLOracleBehaviorHasMark).holdingObject.abstractPhysicalObject.ID.RandomSeed : UnityEngine.Random.Range(0, 100000)
                        );
                        // Counts broadcast readings on the oracle state, after their events have
                        // been queued.
                        self.State.miscPearlCounter++;
                        return;
                    }
                }
            }
            #endregion MSC_MISC
            // Every path that did not return reaches this check, for example a non-custom save
            // file, zero neurons, an unmatched item or an unmatched id. Orig adds the game's
            // default events only when Plugin.DesertPlayer is false for currentSaveFile. When it
            // is true, the conversation keeps only what was queued here, which may be nothing.
            if (!Plugin.DesertPlayer(self.currentSaveFile))
            {
                orig(self);
            }
        }
    }
}
