/*
 * Gives the Oracle slugcat a timed burn dash with electric side effects and shows short speech
 * boxes over creatures, by hooking player, oracle, spear and centipede methods. OnEnable attaches
 * the hooks, and every hook calls the original method first. Player_Update starts a burn when the
 * player holds up and pickup, spends food, launches the player through PebblesXAbility, then
 * advances a burn value kept on the player's DesiccationData on each update until it is reset to
 * zero. Player_ThrownSpear reads that same value to shock nearby creatures through FindCreature.
 * Several hooks roll random chances and call CreatureDialog factories, which pick a line, build a
 * box at the speaker and add it to the first camera's HUD; the box deletes itself once its camera
 * leaves the room or its messages run out.
 */
using BepInEx;
using Fisobs;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Pom;
using MoreSlugcats;
using System.Runtime.CompilerServices;
using Desiccation.Extensions;
using System.Runtime.InteropServices;
using RWCustom;
using Desiccation.Enums;
namespace Desiccation.PlayablePebbles
{
    /// <summary>
    /// Holds only static hook methods and no fields; per-player burn state lives on each player's
    /// DesiccationData, not here.
    /// </summary>
    internal class WorldState
    {
        /// <summary>
        /// Attaches each handler below to its game method; calling this a second time would attach
        /// every handler again, so each would then run twice per call.
        /// </summary>
        public static void OnEnable()
        {
            On.Oracle.Update += Oracle_Update;
            On.Player.Jump += Player_Jump;
            On.Player.Die += Player_Die;
            On.Player.ThrownSpear += Player_ThrownSpear;
            On.Player.Update += Player_Update;
            On.Spear.HitSomething += Spear_HitSomething;
            On.Centipede.Shock += Centipede_Shock;


        }
        /// <summary>
        /// Launches the player at the start of a burn, with one push on the ground and another in
        /// the air, then adds the same spark, shock wave and drip effects in both cases.
        /// </summary>
        public static void PebblesXAbility(Player self)
        {
            // Takes the ground branch only when the lower body chunk rests on flat ground (no
            // slope, touching downward), the player is standing and the player is not stunned.
            if (self.bodyChunks[1].onSlope == 0 && self.standing && self.stun < 1 && self.bodyChunks[1].ContactPoint.y == -1)
            {
                // Jump() runs through the Player_Jump hook, so its 10% spark roll can fire here
                // too; the extra 13 on the head chunk is added on top of the normal jump speed.
                self.Jump();
                self.bodyChunks[0].vel.y += 13f;

                self.animation = Player.AnimationIndex.Flip;
            }
            else
            {
                // In the air the head chunk gets a smaller lift of 7, and the lower chunk is
                // pushed sideways toward flipDirection.
                self.bodyChunks[0].vel.y += 7f;

                // Holding a horizontal direction gives a strong dash of 15 rather than a nudge of
                // 2; with flipDirection -1 and input held, the lower chunk gains -15 in x.
                if (self.input[0].x != 0)
                {
                    self.bodyChunks[1].vel.x += 15f * self.flipDirection;
                }
                else
                {
                    self.bodyChunks[1].vel.x += 2f * self.flipDirection;
                }
            }
            // The room must be non-null here, because both branches end by adding effects to it.
            self.room.AddObject(new MouseSpark(new Vector2(self.firstChunk.pos.x + UnityEngine.Random.value, self.firstChunk.pos.y + UnityEngine.Random.value), self.firstChunk.vel * RWCustom.Custom.RNV(), 20f, new Color(0.7f, 1f, 1f)));
            self.room.AddObject(new ShockWave(self.bodyChunks[1].pos, 80f, 0.6f, 4, false));
            self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));

        }

        /// <summary>
        /// Runs the burn as a small state machine on desert.burn: 0 means idle, values in (0, 1)
        /// mean a burn is running, and reaching 1 ends it and resets the value to 0.
        /// </summary>
        private static void Player_Update(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig.Invoke(self, eu);
            // Players without desert data are skipped, since the burn value lives on that data and
            // carries over from one update to the next.
            if (!self.IsDesertCat(out DesiccationData desert)) return;

            if (self.slugcatStats.name == Enums.Slugcat.Oracle)
            {
                // A burn needs up and pickup held in the current input, no burn already running
                // and at least one food pip to spend.
                if (self.input[0].y > 0 && self.input[0].pckp && desert.burn <= 0f && self.FoodInStomach > 0  )
                {

                    // The check above lets a negative burn through, but only exactly 0 starts a
                    // burn; a negative value is set to 0 further down in this update, so the start
                    // can happen on the next update.
                    if (desert.burn == 0f)
                    {
                        // Costs one food pip per burn; since burn becomes positive right away,
                        // holding the buttons down does not start a second burn until this one
                        // ends.
                        self.SubtractFood(1);
                        // Starting at 0.0855 rather than 0 shortens the ramp: at 0.005 per update
                        // the burn takes about 183 updates to reach 1.
                        desert.burn += 0.0855f;
                        UnityEngine.Debug.Log("burn initiated");
                        self.room.AddObject(new Smoke.Smolder(self.room, new Vector2(self.firstChunk.pos.x + UnityEngine.Random.value, self.firstChunk.pos.y + UnityEngine.Random.value), self.firstChunk, null));

                        PebblesXAbility(self);                        
                    }
                }
                // Also runs in the same update that started the burn, so the first value it
                // produces is 0.0855 + 0.005 = 0.0905.
                if (desert.burn > 0f && desert.burn < 1f)
                {
                    desert.burn += 0.005f;
                    // The bonus fades as the burn rises: at 0.0905 it is 15.5 × (1 − 0.0905) ≈
                    // 14.1, at 0.5 it is 7.75, and at 1 it is 0.
                    float speedBonus = Mathf.Lerp(15.5f, 0f, desert.burn);

                    self.dynamicRunSpeed[0] += speedBonus;
                    self.dynamicRunSpeed[1] += speedBonus;
                    // Gravity rises from almost none toward 0.9 as the burn goes on; at burn 0.5
                    // it is 0.45.
                    self.customPlayerGravity = Mathf.Lerp(0f, 0.9f, desert.burn);
                    // Rolled on each update of the burn, so roughly 3 updates in 100 crackle with
                    // a sound and sparks.
                    if (UnityEngine.Random.value < 0.03f)
                    {
                        self.room.PlaySound(SoundID.Centipede_Shock , self.mainBodyChunk.pos);

                        self.room.AddObject(new Spark(new Vector2(self.firstChunk.pos.x + UnityEngine.Random.value, self.firstChunk.pos.y + UnityEngine.Random.value), RWCustom.Custom.RNV() * Mathf.Lerp(4f, 14f, UnityEngine.Random.value), new Color(0.7f, 0.7f, 1f), null, 8, 14));
                        self.room.AddObject(new MouseSpark(new Vector2(self.firstChunk.pos.x + UnityEngine.Random.value, self.firstChunk.pos.y + UnityEngine.Random.value), self.firstChunk.vel * RWCustom.Custom.RNV(), 20f, new Color(0.7f, 1f, 1f)));

                    }
                }

                // Keeps a negative burn from blocking the exact-zero start check on later updates.
                if (desert.burn < 0f)
                {
                    desert.burn = 0f;
                }
                // Runs in the same update in which the increment above first reaches 1, so the
                // burn never stays at 1 or above into the next update.
                if (desert.burn >= 1f)
                {

                    UnityEngine.Debug.Log("Burn ended!");
                    self.room.AddObject(new MouseSpark(new Vector2(self.firstChunk.pos.x + UnityEngine.Random.value, self.firstChunk.pos.y + UnityEngine.Random.value), self.firstChunk.vel * RWCustom.Custom.RNV(), 20f, new Color(0.7f, 1f, 1f)));
                    self.room.AddObject(new ShockWave(self.bodyChunks[1].pos, 80f, 0.02f, 4, false));
                    self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                    // Puts gravity back to 0.9, the value the burn's ramp would reach at 1.
                    self.customPlayerGravity = 0.9f;

                    // Resetting to 0 makes the player idle again, so a new burn can start if the
                    // buttons are held and food remains.
                    desert.burn = 0f;

                }
            }
        }

        /// <summary>
        /// Unlike Player_Update, this needs no desert data; any player whose slugcat is the Oracle
        /// can speak on death.
        /// </summary>
        private static void Player_Die(On.Player.orig_Die orig, Player self)
        {
            
          orig.Invoke(self);

            if (self.slugcatStats.name == Enums.Slugcat.Oracle)
            {
                // 10% chance per death; within it a pain sound plays half the time, so 5% of
                // deaths get sound plus a line and 5% get a line alone.
                if (UnityEngine.Random.value < 0.1f)
                {
                    CreatureDialog dialog = null;
                    if (UnityEngine.Random.value < 0.5)
                    {
                        self.room.PlaySound(SoundID.SL_AI_Pain_1, self.mainBodyChunk, false, UnityEngine.Random.value, 0.89f);
                    }
                    // ID 3 picks from the dying lines; the factory adds the box to the HUD itself
                    // and returns null when the first camera has no player HUD.
                    dialog = CreatureDialog.CreateLizardDialog(self, 3);
                }
            }
        }

        /// <summary>
        /// Passes every hit through unchanged and returns the original result.
        /// </summary>
        private static bool Spear_HitSomething(On.Spear.orig_HitSomething orig, Spear self, SharedPhysics.CollisionResult result, bool eu)
        {
         
            return orig.Invoke(self, result, eu);

        
        }

        /// <summary>
        /// Adds a taunt chance to every throw by the Oracle slugcat and, during a burn, an electric
        /// burst around the player.
        /// </summary>
        private static void Player_ThrownSpear(On.Player.orig_ThrownSpear orig, Player self, Spear spear)
        {
          orig.Invoke(self, spear);
            if (self.slugcatStats.name == Enums.Slugcat.Oracle)
            {
                // 20% chance per throw; a line always follows within it and a sound comes half the
                // time, so 10% of throws get both.
                if (UnityEngine.Random.value < 0.2f)
                {
                    CreatureDialog dialog = null;
                    if (UnityEngine.Random.value < 0.5)
                    {
                        self.room.PlaySound(SoundID.SS_AI_Talk_2, self.mainBodyChunk, false, UnityEngine.Random.value, 1f);

                    }
                    dialog = CreatureDialog.CreateLizardDialog(self, 1);
                }
                // The taunt roll above runs for any Oracle slugcat player, while the shock below
                // also needs desert data.
                if (!self.IsDesertCat(out DesiccationData desert)) return;
                // Shocks only while a burn is running, that is with burn in (0, 1).
                if (desert.burn > 0f)
                {
                    FindCreature(self);
                    // Pushes the head chunk down by 4 as a recoil after the burst.
                    self.bodyChunks[0].vel.y += -4f;
                    // The shock wave is drawn at the spear's position, which has already been
                    // updated by the original throw.
                    self.room.AddObject(new ShockWave(spear.firstChunk.pos, 80f, 0.02f, 4, false));

                }
            }
        }
        /// <summary>
        /// Shocks each realized creature in the player's room whose main chunk is at least 20 and
        /// less than 200 units from the player's main chunk.
        /// </summary>
        public static void FindCreature(Player self)
        {
            if (self.room.abstractRoom.creatures.Count > 0)
            {
                for (int i = 0; i < self.room.abstractRoom.creatures.Count; i++)
                {
                    // A creature must be realized and in the same room before its position can be
                    // read; the 200-unit test sets the reach.
                    if (self.room.abstractRoom.creatures[i].realizedCreature != null && self.room.abstractRoom.creatures[i].realizedCreature.room == self.room && (Custom.DistLess(self.mainBodyChunk.pos, self.room.abstractRoom.creatures[i].realizedCreature.mainBodyChunk.pos, 200f)))
                    {
                        // The inner 20-unit cutoff also keeps out the player itself, whose
                        // distance is 0.
                        if (!Custom.DistLess(self.mainBodyChunk.pos, self.room.abstractRoom.creatures[i].realizedCreature.mainBodyChunk.pos, 20f))
                        {
                            // Example: a creature 100 units away takes Lerp(0.05, 0, 0.5) = 0.025
                            // damage; one at 20 units takes 0.045.
                            var creature = self.room.abstractRoom.creatures[i];
                            // The damage falls off with the distance over the 200-unit reach, from
                            // 0.05 close by to 0 at the edge. The stun value is fixed at 4.
                            creature.realizedCreature.Violence(creature.realizedCreature.mainBodyChunk, null, creature.realizedCreature.mainBodyChunk, null, Creature.DamageType.Electric, Mathf.Lerp(0.05f, 0f, Custom.Dist(self.mainBodyChunk.pos, creature.realizedCreature.mainBodyChunk.pos) / 200f), 4f);
                            self.room.AddObject(new MouseSpark(new Vector2(creature.realizedCreature.mainBodyChunk.pos.x + UnityEngine.Random.value, creature.realizedCreature.mainBodyChunk.pos.y + UnityEngine.Random.value), Custom.DegToVec(UnityEngine.Random.value * 360f), 20f, new Color(0.7f, 1f, 1f)));
                            self.room.AddObject(new ShockWave(creature.realizedCreature.mainBodyChunk.pos, 80f, 0.02f, 4, false));
                            self.room.AddObject(new CreatureSpasmer(creature.realizedCreature, false, 10));
                            self.room.AddObject(new WaterDrip(creature.realizedCreature.mainBodyChunk.pos, Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                            // Set once per creature shocked; during a burn Player_Update
                            // recomputes the gravity on the player's next update.
                            self.customPlayerGravity = 0.9f;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after every centipede shock and reacts only when the shocked object is an
        /// Oracle-slugcat player.
        /// </summary>
        private static void Centipede_Shock(On.Centipede.orig_Shock orig, Centipede self, PhysicalObject shockObj)
        {
            orig.Invoke(self, shockObj);
            if (shockObj is Creature)
            {
               
                // Tests SlugCatClass, where the other hooks test slugcatStats.name, and needs no
                // desert data.
                if (shockObj is Player && (shockObj as Player).SlugCatClass == Enums.Slugcat.Oracle)
                {
                    CreatureDialog dialog = null;
                    // The line with ID 2 is shown before PyroDeath, while the player is still in
                    // the room that the factory reads.
                    dialog = CreatureDialog.CreateLizardDialog(shockObj as Player, 2);
                    (shockObj as Player).PyroDeath();

                    // The pain sound plays at the centipede's body chunk, not at the player.
                    self.room.PlaySound(SoundID.SL_AI_Pain_1, self.mainBodyChunk, false, UnityEngine.Random.value, 1f);
                }
              

            }

        }

        /// <summary>
        /// Also reached from PebblesXAbility's ground branch, since that calls Jump().
        /// </summary>
        private static void Player_Jump(On.Player.orig_Jump orig, Player self)
        {
            orig.Invoke(self);
            if (!self.IsDesertCat(out DesiccationData desert)) return;
            if (self.slugcatStats.name == Enums.Slugcat.Oracle)
            {
                if (UnityEngine.Random.value < 0.0f)
                {
                    self.Stun(UnityEngine.Random.Range(10, 70));
                    CreatureDialog dialog = null;
                    if (UnityEngine.Random.value < 0.5)
                    {
                        self.room.PlaySound(SoundID.SS_AI_Talk_2, self.mainBodyChunk, false, UnityEngine.Random.value, 1f);
                    }
                    else
                    {
                        self.room.PlaySound(SoundID.SL_AI_Pain_1, self.mainBodyChunk, false, UnityEngine.Random.value, 0.8f);
                    }
                    dialog = CreatureDialog.CreateLizardDialog(self, 0);
                }
                // 10% chance per jump to crackle: a shock sound and one spark at the main body
                // chunk.
                if (UnityEngine.Random.value < 0.1f)
                {
                    self.room.PlaySound(SoundID.Centipede_Shock, self.mainBodyChunk.pos);
                    self.room.AddObject(new Spark(self.mainBodyChunk.pos, RWCustom.Custom.RNV() * Mathf.Lerp(4f, 14f, UnityEngine.Random.value), new Color(0.7f, 0.7f, 1f), null, 8, 14));

                }
            }
        }

        /// <summary>
        /// Runs after the original oracle update and applies only when the oracle's player is this
        /// slugcat; an oracle with no player in its room is left alone.
        /// </summary>
        private static void Oracle_Update(On.Oracle.orig_Update orig, Oracle self, bool eu)
        {
         // The original update runs first, so the oracle has finished its own update before it may
         // be destroyed below.
         orig.Invoke(self, eu);
         
            
            if (self.oracleBehavior.player != null && self.oracleBehavior.player.slugcatStats.name == Enums.Slugcat.Oracle)
            {
                // Only the oracle with the CL ID is affected; other oracles run unchanged.
                if (self.ID == MoreSlugcatsEnums.OracleID.CL)
                {
                    // Both conditions hold only on the first cycle of a save whose SSaiThrowOuts
                    // counter is still zero.
                    if (self.room.world.game.rainWorld.progression.currentSaveState.cycleNumber == 0 && self.room.world.game.rainWorld.progression.currentSaveState.miscWorldSaveData.SSaiThrowOuts == 0)
                    {
                        // Moves the player straight onto the oracle's first body chunk.
                        self.oracleBehavior.player.SuperHardSetPosition(self.bodyChunks[0].pos);
                        // Raising the counter stops the teleport from repeating on later updates
                        // of the same save.
                        self.room.world.game.rainWorld.progression.currentSaveState.miscWorldSaveData.SSaiThrowOuts++;
                    }
                    // The CL oracle is destroyed on every update in which the Oracle slugcat is
                    // its player, not only on the first cycle.
                    self.Destroy();
                }
            }
        }
    }
    /// <summary>
    /// A HUD dialog box anchored at a fixed world position near a speaking creature, which removes
    /// itself when its camera leaves that room.
    /// </summary>
    public class CreatureDialog : HUD.DialogBox
    {
        /// <summary>
        /// The camera used to turn the world position into a screen position; null after deletion.
        /// </summary>
        public RoomCamera cam;
        /// <summary>
        /// World position of the box, set only in the constructor, so the box stays where the
        /// speaker stood when it spoke.
        /// </summary>
        public UnityEngine.Vector2 pos;
        /// <summary>
        /// The room the box belongs to; the box deletes itself once the camera is no longer in this
        /// room.
        /// </summary>
        public Room room;


        public CreatureDialog(HUD.HUD hud, RoomCamera camera, Creature speaker, string message) : base(hud)
        {
            this.cam = camera;
            // Takes the room from the speaker's abstract creature, so the speaker's abstract room
            // must be realized.
            this.room = speaker.abstractCreature.Room.realizedRoom;
            // Random.Range with ints excludes its upper bound, so the x offset is −25 to 59 and
            // the y offset is 15 to 34 above the main chunk.
            this.pos = speaker.mainBodyChunk.pos + new Vector2(UnityEngine.Random.Range(-25, 60), 25 + UnityEngine.Random.Range(-10, 10));

            this.NewMessage(message, 0);
        }

        /// <summary>
        /// Tears the box down: marks it for deletion, drops the room and camera, clears the
        /// messages and removes the label from its container.
        /// </summary>
        public void DeleteDialogBox()
        {
            this.slatedForDeletion = true;
            this.room = null;
            this.cam = null;
            this.messages.Clear();
            this.label.RemoveFromContainer();
            // Clears the HUD's single dialog slot only if this box holds it, so another box in
            // that slot is left in place.
            if (hud.dialogBox == this)
            {
                this.hud.dialogBox = null;
            }
        }


        /// <summary>
        /// Re-aims the first message each frame, or deletes the box when the camera is gone or in
        /// another room; the base draw runs in both cases.
        /// </summary>
        public override void Draw(float timeStacker)
        {
            if (this.cam == null || this.cam.room != this.room)
            {
                this.DeleteDialogBox();
            }
            else
            {
                if (this.messages.Count > 0)
                {
                    // Subtracting the camera position turns the fixed world position into a screen
                    // position, so the box moves on screen as the camera scrolls.
                    Vector2 screenPos = this.pos - this.cam.pos;
                    this.messages[0].yPos = screenPos.y;
                    // Orientation is the screen x as a fraction of screen width: a box at x 683 on
                    // a 1366-wide screen gets 0.5.
                    this.messages[0].xOrientation = screenPos.x / this.hud.rainWorld.screenSize.x;
                }
            }
            base.Draw(timeStacker);
        }
        /// <summary>
        /// Picks a fight line from the creature's personality and shows it over the creature;
        /// returns null when the first camera has no player HUD.
        /// </summary>
        public static CreatureDialog ScavCombat(Creature target)
        {
            string msg = "";
            // Traits are tested in a fixed order (aggression, sympathy, energy, dominance,
            // nervous), and the first above 0.8 wins, so a creature with both aggression and
            // nervous at 0.9 gets an aggressive line.
            if (target.abstractCreature.personality.aggression > 0.8f)
            {

                // Each test draws a fresh random value, so the three lines come out at 25%, 0.75 ×
                // 0.25 = 18.75% and 56.25%.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Back away! Back! Back!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Run away, animal!";

                }
                else
                {
                    msg = "Begone, threat!";

                }
            }
            else if (target.abstractCreature.personality.sympathy > 0.8f)
            {
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Leave us, beast!";

                }
                else
                {
                    msg = "Run, I'll fight it!";

                }
            }
            else if (target.abstractCreature.personality.energy > 0.8f)
            {
                msg = "Don't hurt us!";

            }
            else if (target.abstractCreature.personality.dominance > 0.8f)
            {
                msg = "I'll protect us!";

            }
            else if (target.abstractCreature.personality.nervous > 0.8f)
            {
                msg = "We're doomed!";

            }
            else
            {
                // With four lines the chances are 25%, 18.75%, about 14.1% and about 42.2% for the
                // last.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Back away!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "!!!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Watch out, friends!";

                }
                else
                {
                    msg = "I'll fight you!";

                }
            }
            Room room1 = target.room;
            HUD.HUD hud = room1.game.cameras[0].hud;
            // Boxes go only to the first camera's HUD, and only when that HUD exists and belongs
            // to a player.
            bool hasPlayerHud = hud != null && hud.owner is Player;
            CreatureDialog result;
            if (hasPlayerHud)
            {
                RoomCamera camera = room1.game.cameras[0];

                Debug.Log("Scav pass dialogue!");

                CreatureDialog pebblesSay = new CreatureDialog(hud, camera, target, msg);
                camera.hud.AddPart(pebblesSay);
                result = pebblesSay;
            }
            else
            {
                // Callers get null when no box was made and must not use the result unchecked.
                result = null;
            }
            return result;
        }


        /// <summary>
        /// Picks a line for being bumped, with the same trait order, 0.8 threshold, random chances
        /// and HUD rule as ScavCombat.
        /// </summary>
        public static CreatureDialog ScavBump(Creature target)
        {
            string msg = "";
            // With three lines in a branch, the last is chosen 56.25% of the time.
            if (target.abstractCreature.personality.aggression > 0.8f)
            {

                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Out of my way! Out!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "No need to touch me, animal!";

                }
                else
                {
                    msg = "DON'T. TOUCH.";

                }
            }
            else if (target.abstractCreature.personality.sympathy > 0.8f)
            {
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "You'll get into trouble if you run into some of us.";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Mind not running into us?";

                }
                else
                {
                    msg = "Don't... bump us, alright?";

                }
            }
            else if (target.abstractCreature.personality.energy > 0.8f)
            {
                msg = "Hey! Hey! Don't bump me!";

            }
            else if (target.abstractCreature.personality.dominance > 0.8f)
            {
                msg = "Don't touch me.";

            }
            else if (target.abstractCreature.personality.nervous > 0.8f)
            {
                msg = "Threat?!";

            }
            else
            {
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Don't run into me!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Don't touch!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Rude!";

                }
                else
                {
                    msg = "Move out of the way!";

                }
            }
            Room room1 = target.room;
            HUD.HUD hud = room1.game.cameras[0].hud;
            bool hasPlayerHud = hud != null && hud.owner is Player;
            CreatureDialog result;
            if (hasPlayerHud)
            {
                RoomCamera camera = room1.game.cameras[0];

                Debug.Log("Scav bump dialogue!");

                CreatureDialog pebblesSay = new CreatureDialog(hud, camera, target, msg);
                camera.hud.AddPart(pebblesSay);
                result = pebblesSay;
            }
            else
            {
                result = null;
            }
            return result;

        }

        /// <summary>
        /// Picks a line for letting the player pass, with the same trait order, 0.8 threshold,
        /// random chances and HUD rule as ScavCombat.
        /// </summary>
        public static CreatureDialog ScavPass(Creature target)
        {
            string msg = "";
            if (target.abstractCreature.personality.aggression > 0.8f)
            {

                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Pass! Pass already, animal!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Give your earring next time, it's not for animals!";

                }
                else
                {
                    msg = "Leave! Stay no longer.";

                }
            }
            else if (target.abstractCreature.personality.sympathy > 0.8f)
            {
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "The kits will love this gift!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Take your time, but go soon, friend.";

                }
                else
                {
                    msg = "Make sure to stay safe...";

                }
            }
            else if (target.abstractCreature.personality.energy > 0.8f)
            {
                msg = "Go, go, go! You paid the toll!";

            }
            else if (target.abstractCreature.personality.dominance > 0.8f)
            {
                msg = "I've allowed you to pass.";

            }
            else if (target.abstractCreature.personality.nervous > 0.8f)
            {
                msg = "You should go now...! Please...?";

            }
            else
            {
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "You can pass, now.";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "You're exploring, again?";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Nothing else? Still good enough...";

                }
                else
                {
                    msg = "Thank you, thank you!";

                }
            }
            Room room1 = target.room;
            HUD.HUD hud = room1.game.cameras[0].hud;
            bool hasPlayerHud = hud != null && hud.owner is Player;
            CreatureDialog result;
            if (hasPlayerHud)
            {
                RoomCamera camera = room1.game.cameras[0];

                Debug.Log("Scav pass dialogue!");

                CreatureDialog pebblesSay = new CreatureDialog(hud, camera, target, msg);
                camera.hud.AddPart(pebblesSay);
                result = pebblesSay;
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Names the wanted object in plain words and asks for it in a tone set by the creature's
        /// personality.
        /// </summary>
        public static CreatureDialog ScavWant(Creature target, PhysicalObject want)
        {
            string msg;
            string thing;

            // Only the listed object types get a plain word; every other type falls through to the
            // final branch.
            if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.DataPearl)
            {
                thing = "pearl";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.VultureMask)
            {
                thing = "bone mask";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.KarmaFlower)
            {
                thing = "wheel flower";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.Spear)
            {
                thing = "spear";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.PuffBall)
            {
                thing = "puff ball";

            }
            else if (want.abstractPhysicalObject.type == MoreSlugcatsEnums.AbstractObjectType.FireEgg)
            {
                thing = "warm bug eye";

            }
            else if (want.abstractPhysicalObject.type == MoreSlugcatsEnums.AbstractObjectType.GlowWeed)
            {
                thing = "glow egg";

            }
            else if (want.abstractPhysicalObject.type == MoreSlugcatsEnums.AbstractObjectType.LillyPuck)
            {
                thing = "glass flower";

            }
            else if (want.abstractPhysicalObject.type == MoreSlugcatsEnums.AbstractObjectType.SingularityBomb)
            {
                thing = "cycle bomb";

            }
            else if (want.abstractPhysicalObject.type == MoreSlugcatsEnums.AbstractObjectType.DandelionPeach)
            {
                thing = "float peach";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.Lantern)
            {
                thing = "lantern";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.OverseerCarcass)
            {
                thing = "watcher eye";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.ScavengerBomb)
            {
                thing = "explode bomb";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.WaterNut)
            {
                thing = "bubble nut";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.EggBugEgg)
            {
                thing = "bug eye";

            }
            else if (want.abstractPhysicalObject.type == AbstractPhysicalObject.AbstractObjectType.BubbleGrass)
            {
                thing = "air grass";

            }
            else
            {
                // Unlisted objects are named by the object's ToString() text.
                thing = want.ToString();
            }
            // Dominance above 0.7 is tested before sympathy, so a creature high in both makes a
            // demand rather than a polite request.
            if (target.abstractCreature.personality.dominance > 0.7f)
            {
                msg = "I want that " + thing + "!";

            }
            else
            {
                if (target.abstractCreature.personality.sympathy > 0.7f)
                {
                    msg = "Could we have that " + thing + ", friend?";

                }
                else
                {
                    msg = "I want your " + thing + ". Trade?";
                }
            }
            Room room1 = target.room;
            HUD.HUD hud = room1.game.cameras[0].hud;
            bool hasPlayerHud = hud != null && hud.owner is Player;
            CreatureDialog result;
            if (hasPlayerHud)
            {
                RoomCamera camera = room1.game.cameras[0];
                CreatureDialog pebblesSay = new CreatureDialog(hud, camera, target, msg);

                Debug.Log("Scav want dialogue!");

                camera.hud.AddPart(pebblesSay);
                result = pebblesSay;
            }
            else
            {
                result = null;
            }
            return result;

        }

        /// <summary>
        /// Picks a line from the set chosen by ID and shows it over the target; an unknown ID gets
        /// a fallback line, and the HUD rule matches ScavCombat.
        /// </summary>
        public static CreatureDialog CreateLizardDialog(Creature target, int ID)
        {

            string msg;
            // The IDs used by the hooks are 1 for a spear throw, 2 for a centipede shock and 3 for
            // death.
            if (ID == 0)
            {
                // Eight chained 25% draws come before the last line, so the last is chosen with
                // 0.75^8 ≈ 10% and the first with 25%.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...Ow.";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...always hurts...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...not... used to this...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...hmph.";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...tired of falling...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...great.";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Ouch...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Don't... mean to fall...";

                }
                else
                {
                    msg = "...my... legs...";

                }
            }
            else if (ID == 1)
            {

                // Five draws come before the last line, so the last comes out 0.75^5 ≈ 23.7% of
                // the time.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Back away...!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Don't... come close!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Move away! Move... away...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Yes...!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Learn... your lesson, creature...";

                }
                else
                {
                    msg = "I'll... I'll kill you, creature...!";

                }
            }
            else if (ID == 2)
            {
                // Two draws: 25%, 18.75%, then 56.25% for the last line.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Ah--! Wait!";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Wh--";
                }
                else
                {
                    msg = "Let go!--";
                }
            }
            else if (ID == 3)
            {
                // Four draws come before the last line, so the last is chosen 0.75^4 ≈ 31.6% of
                // the time.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...Moon...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Help...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...no... please...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "...";

                }
                else
                {
                    msg = "...no...";

                }
            }
            else if (ID == 4)
            {
                // Same three-way split as ID 2: 25%, 18.75% and 56.25%.
                if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Ow...";

                }
                else if (UnityEngine.Random.value < 0.25f)
                {
                    msg = "Wh--";

                }
                else
                {
                    msg = "Let go!--";

                }
            }
            else
            {
                // Any ID outside 0 to 4 still produces a box, holding this fallback text.
                msg = "Unassigned!";
            }
            Room room1 = target.room;
            HUD.HUD hud = room1.game.cameras[0].hud;
            // Requires the target to be in a room, since the game and its first camera are reached
            // through target.room.
            bool hasPlayerHud = hud != null && hud.owner is Player;
            CreatureDialog result;
            if (hasPlayerHud)
            {
                RoomCamera camera = room1.game.cameras[0];
                AbstractCreature followAbstractCreature = camera.followAbstractCreature;
                CreatureDialog pebblesSay = new CreatureDialog(hud, camera, target, msg);

                Debug.Log("Pepples dialogue!");

                camera.hud.AddPart(pebblesSay);
                result = pebblesSay;
            }
            else
            {
                result = null;
            }
            return result;

        }
        /// <summary>
        /// After the base update, deletes the box once its room is cleared, its camera is in
        /// another room or no messages remain.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // Testing room first keeps a box that was already deleted (room null) from reading its
            // null camera.
            if (this.room == null || this.cam.room != this.room || this.messages.Count == 0)
            {
                this.DeleteDialogBox();
            }
        }

    }

}
