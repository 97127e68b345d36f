/*
 * Changes how the Trailblazer slugcat plays and how scavengers treat it, through hooks on
 * Scavenger, ScavengerAI, Player, Player.Tongue and Spear that OnEnable registers. In the
 * Trailblazer campaign, scavengers speak lines through CreatureDialog, are treated as pack members
 * and are not set to kill. Trailblazer gets a short Saint-style tongue that fires on a fresh jump
 * press. It also gets a falling body slam that stabs creatures it collides with, and a crouch
 * counter against being grabbed. Per-player counters link the hooks: tongueCounter is set on
 * release, counted down in Player_UpdateMSC and checked in ShootTongue, while
 * gourmandAttackNegateTime works as the slam cooldown. A held scavenger's own chunk masses are
 * stored in its PebblesCWTData so they can be put back.
 */
using System.Collections.Generic;
using System;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using System.Linq;
using Color = UnityEngine.Color;
using Desiccation.PlayablePebbles;
using Desiccation.Enums;
using Desiccation.Extensions;

namespace Desiccation.Trailblazer
{
    internal class Scav
    {
        /// <summary>
        /// Call this once, because running it again would attach every handler a second time and
        /// each would then fire twice.
        /// </summary>
        public static void OnEnable() 
        {
            On.Scavenger.Update += Scavenger_Update;
            On.Scavenger.MeleeGetFree += Scavenger_MeleeGetFree;
            On.Scavenger.CollideWithOtherCreature += Scavenger_CollideWithOtherCreature;
            On.Scavenger.WantToLethallyAttack += Scavenger_WantToLethallyAttack;
            On.ScavengerAI.PlayerRelationship += ScavengerAI_PlayerRelationship;
            On.Scavenger.PlayerMayPassAnimation.Update += PlayerMayPassAnimation_Update;
            On.Scavenger.WantToTradeAnimation.Update += WantToTradeAnimation_Update;
            On.Player.Grabbed += Player_Grabbed;
            On.Player.UpdateMSC += Player_UpdateMSC;
            On.Player.Collide += Player_Collide;
            On.Spear.HitSomething += Spear_HitSomething;
            On.Player.ctor += Player_ctor;
            On.Player.SaintTongueCheck += Player_SaintTongueCheck;
            On.Player.Tongue.ctor += Tongue_ctor;
            On.Player.Tongue.Release += Tongue_Release;
        }

        private static void Scavenger_MeleeGetFree(On.Scavenger.orig_MeleeGetFree orig, Scavenger self, Creature target, bool eu)
        {
            // After the original melee escape, in the Trailblazer campaign, this starts a
            // scavenger combat line.
            orig(self, target, eu);
            CreatureDialog dialog = null;
            if (self.room.game.StoryCharacter == Enums.Slugcat.Trailblazer &&
                dialog == null && self != null)
            {
                dialog = CreatureDialog.ScavCombat(self);
            }
        }

        private static void Scavenger_CollideWithOtherCreature(On.Scavenger.orig_CollideWithOtherCreature orig, Scavenger self, BodyChunk creatureChunk, Tracker.CreatureRepresentation rep)
        {
            orig(self, creatureChunk, rep);
            CreatureDialog dialog = null;
            if (self.room.game.StoryCharacter == Enums.Slugcat.Trailblazer && self != null && dialog == null)
            {
                // A line is possible only when the bumped creature is a player and the scavenger
                // holds a spear in its first grasp. The player must also be on the same side of
                // the main chunk as body chunk 2. Then two random draws must both pass. For
                // example, with agitation 1 and meleeSkill 0.5 the first passes at 0.5, so the
                // chance per collision call is 0.5 × 0.0005 = 0.00025.
                if (creatureChunk.owner is Player && self.grasps[0] != null && self.grasps[0].grabbed is Spear && (((creatureChunk.pos.x < self.mainBodyChunk.pos.x) == (self.bodyChunks[2].pos.x < self.mainBodyChunk.pos.x)) && (UnityEngine.Random.value < (Mathf.Pow(self.AI.agitation, 0.2f) * self.meleeSkill) && UnityEngine.Random.value < 0.0005f)))
                {
                        dialog = CreatureDialog.ScavBump(self);
                }
            }
        }

        private static void PlayerMayPassAnimation_Update(On.Scavenger.PlayerMayPassAnimation.orig_Update orig, Scavenger.PlayerMayPassAnimation self)
        {
            orig(self);
            CreatureDialog dialog = null;
            // Checking age == 1 limits this to a single update of each pass animation, so the line
            // starts once and not on every frame.
            if (self.age == 1 && self.scavenger.room.game.StoryCharacter == Enums.Slugcat.Trailblazer && self.scavenger != null && dialog == null && self != null)
            {
                dialog = CreatureDialog.ScavPass(self.scavenger);
            }
        }

        private static void WantToTradeAnimation_Update(On.Scavenger.WantToTradeAnimation.orig_Update orig, Scavenger.WantToTradeAnimation self)
        {
            orig(self);
            CreatureDialog dialog = null;
            // This uses the same single-update gate as the pass line, and it also needs a desired
            // item for CreatureDialog.ScavWant to name.
            if (self.age == 1 && self.scavenger.room.game.StoryCharacter == Enums.Slugcat.Trailblazer && self != null && self.scavenger != null && self.desiredItem != null && dialog == null)
            {
                dialog = CreatureDialog.ScavWant(self.scavenger, self.desiredItem);
            }
        }

        private static void Tongue_Release(On.Player.Tongue.orig_Release orig, Player.Tongue self)
        {
            orig(self);
            if (!self.player.IsDesertCat(out var data)) return;
            else
            {
                if (self.player.slugcatStats.name == Enums.Slugcat.Trailblazer)
                {
                    // Releasing the tongue starts a 5-update cooldown. Player_UpdateMSC counts it
                    // down, and ShootTongue will not fire again until it reaches 0.
                    data.tongueCounter = 5;
                }
            }
        }

        private static void Tongue_ctor(On.Player.Tongue.orig_ctor orig, Player.Tongue self, Player player, int tongueNum)
        {
            orig(self, player, tongueNum);
            if (self.player.slugcatStats.name == Enums.Slugcat.Trailblazer)
            {
                // Trailblazer tongues get fixed rope limits: ideal and base ideal of 70, minimum
                // of 30, and maximum of 70 + 20 = 90.
                self.idealRopeLength = 70f;
                self.baseIdealRopeLength = self.idealRopeLength;
                self.minRopeLength = 30f;
                self.maxRopeLength = self.idealRopeLength + 20f;
            }
        }

        private static bool Player_SaintTongueCheck(On.Player.orig_SaintTongueCheck orig, Player self)
        {
            // This replaces the whole check without calling the original. Because && binds tighter
            // than ||, it passes for Saint, or for Trailblazer when more than 7 food is in the
            // stomach or the UnnerfTrailblazer option is on. For example, a Trailblazer with 7
            // food fails unless the option is set, and one with 8 passes this gate. Every case
            // also needs the player conscious, the tongue retracted and none of the listed
            // climbing, swimming or grab states.
            return self.Consious && (self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint || self.SlugCatClass == Enums.Slugcat.Trailblazer && (self.FoodInStomach > 7 || Options.UnnerfTrailblazer.Value)) && self.tongue.mode == Player.Tongue.Mode.Retracted && self.bodyMode != Player.BodyModeIndex.CorridorClimb && !self.corridorDrop && self.bodyMode != Player.BodyModeIndex.ClimbIntoShortCut && self.bodyMode != Player.BodyModeIndex.WallClimb && self.bodyMode != Player.BodyModeIndex.Swimming && self.animation != Player.AnimationIndex.VineGrab && self.animation != Player.AnimationIndex.ZeroGPoleGrab && !self.monkAscension;
        }

        private static void Player_ctor(On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
        {
            orig(self, abstractCreature, world);
            if (self.SlugCatClass == Enums.Slugcat.Trailblazer)
            {
                // The tongue is built after the base constructor, and its construction goes
                // through Tongue_ctor, so it gets the Trailblazer rope lengths.
                self.tongue = new Player.Tongue(self, 0);
            }
        }

        private static bool Spear_HitSomething(On.Spear.orig_HitSomething orig, Spear self, SharedPhysics.CollisionResult result, bool eu)
        {
            float silly = self.spearDamageBonus;

            // On a hit to a living Trailblazer, 15% of the time this returns true without calling
            // the original, so none of the original hit handling runs for that hit.
            if (result.obj is Player && (result.obj as Player).SlugCatClass == Enums.Slugcat.Trailblazer && UnityEngine.Random.value < 0.15f && !(result.obj as Creature).dead)
            {
                silly /= 100f;
                return true;
            }
            else if (self.thrownBy is Player && (self.thrownBy as Player).SlugCatClass == Enums.Slugcat.Trailblazer && result.obj is Scavenger && result.obj is Creature && !(result.obj as Creature).dead)
            {
                silly /= 100f;
                return false;
            }

            else
            {
                // Every other hit goes through the unchanged original.
                return orig(self, result, eu);
            }
        }

        private static void Player_Collide(On.Player.orig_Collide orig, Player self, PhysicalObject otherObject, int myChunk, int otherChunk)
        {
            orig(self, otherObject, myChunk, otherChunk);
            if (self.slugcatStats.name == Enums.Slugcat.Trailblazer)
            {
                // Each collision a Trailblazer has after the original handling is passed on to the
                // slam logic.
                SlugSlam(self, otherObject, myChunk, otherChunk);
            }
        }

        /// <summary>
        /// This is called on each Player_UpdateMSC for desert cats. The tongue fires only on the
        /// update when jump is first pressed (jump down now and up on the previous input). Pickup
        /// must not be held and canJump must be at 0 or below. The player must not be crawling or
        /// on a beam or antler, the cooldown must be done, and SaintTongueCheck must pass.
        /// </summary>
        public static void ShootTongue(Player self)
        {
            if (!self.IsDesertCat(out var data)) return;
            else
            {
                if (!MoreSlugcats.MMF.cfgOldTongue.Value && self.input[0].jmp && !self.input[1].jmp && !self.input[0].pckp && self.canJump <= 0 && self.bodyMode != Player.BodyModeIndex.Crawl && self.animation != Player.AnimationIndex.ClimbOnBeam && self.animation != Player.AnimationIndex.AntlerClimb && self.animation != Player.AnimationIndex.HangFromBeam && data.tongueCounter <= 0 && self.SaintTongueCheck())
                {


                    // This aims forward and up from the facing side. Facing right gives (1, 0.7)
                    // normalized ≈ (0.82, 0.57).
                    Vector2 dir = new Vector2(self.flipDirection, 0.7f).normalized;
                    if (self.input[0].y > 0)
                    {
                        dir = new Vector2(0f, 1f);
                    }
                    // About 20% of the direction of travel is blended in. For example, aiming
                    // straight up (0, 1) while moving right gives (0.2, 1) normalized ≈ (0.196,
                    // 0.981).
                    dir = (dir + self.mainBodyChunk.vel.normalized * 0.2f).normalized;
                    self.tongue.Shoot(dir);
                }
            }
        }

        private static void Player_UpdateMSC(On.Player.orig_UpdateMSC orig, Player self)
        {
            orig(self);
            if (!self.IsDesertCat(out var data)) return;
            else
            {

                if (self.slugcatStats.name == Enums.Slugcat.Trailblazer)
                {
                    // The Jolly point and input updates are run here for Trailblazer before the
                    // tongue check, so ShootTongue reads the input for this update.
                    self.JollyPointUpdate();
                    self.JollyInputUpdate();
                    ShootTongue(self);
                    // The slam cooldown drops by one each update, so the 80 set by SlugSlam lasts
                    // 80 updates.
                    self.gourmandAttackNegateTime--;
                    if (data.tongueCounter > 0) data.tongueCounter--;
                }
            }
        }

        /// <summary>
        /// This is a chain of early exits that decides whether a collision may become a slam.
        /// otherObject is cast to Creature without a check, so callers must pass a Creature, and
        /// SlugSlam checks for one before calling. Slug NPCs, scavengers, an active cooldown, zero
        /// gravity, a grab or sleep counter and corridor mode within the last 5 updates all block
        /// the slam. Being underwater, entering a shortcut, standing on the ground and turning or
        /// climbing animations also block it.
        /// </summary>
        public static bool SlugStabConditions(Player self, PhysicalObject otherObject)
        {
            if (self.SlugCatClass != Enums.Slugcat.Trailblazer)
            {
                return false;
            }
            else if ((otherObject as Creature).abstractCreature.creatureTemplate.type == MoreSlugcatsEnums.CreatureTemplateType.SlugNPC)
            {
                return false;
            }
            else if ((otherObject as Creature).abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Scavenger)
            {
                return false;
            }
            else if (self.gourmandAttackNegateTime > 0)
            {
                return false;
            }
            else if (self.gravity == 0f)
            {
                return false;
            }
            else if (self.cantBeGrabbedCounter > 0)
            {
                return false;
            }
            else if (self.forceSleepCounter > 0)
            {
                return false;
            }
            else if (self.timeSinceInCorridorMode < 5)
            {
                return false;
            }
            else if (self.submerged)
            {
                return false;
            }
            else if (self.enteringShortCut != null || (self.animation != Player.AnimationIndex.BellySlide && self.canJump >= 5))
            {
                return false;
            }
            else if (!(self.animation != Player.AnimationIndex.CorridorTurn && self.animation != Player.AnimationIndex.CrawlTurn && self.animation != Player.AnimationIndex.ZeroGSwim && self.animation != Player.AnimationIndex.ZeroGPoleGrab && self.animation != Player.AnimationIndex.GetUpOnBeam && self.animation != Player.AnimationIndex.ClimbOnBeam && self.animation != Player.AnimationIndex.AntlerClimb) || self.animation == Player.AnimationIndex.BeamTip)
            {
                return false;
            }
            else
            {
                // The slower of the two body chunk speeds is used, so one fast chunk alone cannot
                // set off a slam.
                Vector2 slamFac = self.bodyChunks[0].vel;
                if (self.bodyChunks[1].vel.magnitude < slamFac.magnitude)
                {
                    slamFac = self.bodyChunks[1].vel;
                }
                // Outside a belly slide, the player must be falling faster than 10 or moving
                // faster than 25. For example, a velocity of (0, -12) passes, while (20, -5), with
                // magnitude ≈ 20.6, is rejected.
                if (self.animation != Player.AnimationIndex.BellySlide && slamFac.y >= -10f && slamFac.magnitude <= 25f)
                {
                    return false;
                }
                Creature otherCreature = otherObject as Creature;
                using (List<Creature.Grasp>.Enumerator enumerator = self.grabbedBy.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        // The slam is blocked while a pacifying grasp holds the player or while
                        // the target itself is holding the player.
                        if (enumerator.Current.pacifying || enumerator.Current.grabber == otherCreature)
                        {
                            return false;
                        }
                    }
                }
                // In co-op, hitting another player needs friendly fire on. Any non-player target
                // passes.
                return (!ModManager.CoopAvailable || !(otherObject is Player)) || RWCustom.Custom.rainWorld.options.friendlyFire;
            }
        }

        /// <summary>
        /// When SlugStabConditions allows it, this stabs the creature, choosing damage and stun
        /// from the player's state. A belly slide or rocket jump gives 0.25 damage and a stun of
        /// 50. Otherwise, damage scales with the height fallen since the ground and stun scales
        /// with speed. After the hit, the player bounces back or carries on depending on speed and
        /// target size.
        /// </summary>
        public static void SlugSlam(Player self, PhysicalObject otherObject, int myChunk, int otherChunk)
        {
            if (otherObject is Creature)
            {
                if (SlugStabConditions(self, otherObject))
                {
                    // Each slam starts the cooldown that SlugStabConditions checks.
                    self.gourmandAttackNegateTime = 80;
                    float damage = 4f;
                    int stun = 120;
                    if (self.animation == Player.AnimationIndex.BellySlide || self.animation == Player.AnimationIndex.RocketJump)
                    {
                        damage = 0.25f;
                        stun = 50;
                    }
                    else
                    {
                        // This is the height dropped since last on the ground, found as
                        // lastGroundY minus the current y.
                        float slugSlamFac = self.lastGroundY - self.firstChunk.pos.y;
                        // The stun is multiplied by whole steps of 7 speed. At speed 20 it is 120
                        // × 2 = 240, and below speed 7 it becomes 0.
                        stun *= (int)Mathf.Floor(Mathf.Abs(self.mainBodyChunk.vel.magnitude) / 7f);
                        // Damage by fall height from a base of 4: under 100 gives 2, under 200
                        // gives 4, under 320 gives 8, under 600 gives 12, and anything higher
                        // gives 20.
                        if (slugSlamFac < 100f)
                        {
                            damage /= 2;
                        }
                        else if (slugSlamFac < 200f)
                        {
                            damage *= 1;
                        }
                        else if (slugSlamFac < 320f)
                        {
                            damage *= 2;
                        }
                        else if (slugSlamFac < 600f)
                        {
                            damage *= 3;
                        }
                        else
                        {
                            damage *= 5;
                        }
                    }
                    // The stun is capped at 240, and any stun below 25 is dropped to 0. For
                    // example, falling 250 at speed 30 gives damage 8 and a stun of 480, which is
                    // capped to 240.
                    if (stun > 240)
                    {
                        stun = 240;
                    }
                    if (damage < 0)
                    {
                        damage = 0f;
                    }
                    if (stun < 25)
                    {
                        stun = 0;
                    }
                    if (damage != 0f || stun != 0f)
                    {
                        // Small creatures are not bounced off later. They are passed through at
                        // 90% speed instead.
                        bool isSmall = (otherObject as Creature).abstractCreature.creatureTemplate.smallCreature;
                        if (!(otherObject as Creature).dead)
                        {
                            if (RainWorld.ShowLogs)
                            {
                                Debug.Log(string.Concat(new object[]
                                {
                            "SLUGSMASH! slide: ",
                            self.animation == Player.AnimationIndex.BellySlide || self.animation == Player.AnimationIndex.RocketJump,
                            "incoming speed: ",
                            Mathf.Max(self.mainBodyChunk.vel.y, self.mainBodyChunk.vel.magnitude),
                            " dist: ",
                            self.lastGroundY - self.firstChunk.pos.y,
                            " stun: ",
                            stun,
                            " damage: ",
                            damage
                                }));
                            }
                            if (otherObject is Creature victim)
                            {
                                // The screen shake grows with damage and head chunk mass, and its
                                // strength only rises above 0 once damage × mass passes 30.
                                self.room.ScreenMovement(self.bodyChunks[0].pos, self.mainBodyChunk.vel * damage * self.bodyChunks[0].mass * 0.1f, Mathf.Max((damage * self.bodyChunks[0].mass - 30f) / 50f, 0f));
                                self.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, self.mainBodyChunk);
                                // Tagging the victim first gives this player credit if the
                                // Violence call below kills it.
                                victim.SetKillTag(self.abstractCreature);
                                victim.Violence(self.mainBodyChunk, new Vector2(self.mainBodyChunk.vel.x, self.mainBodyChunk.vel.y), otherObject.firstChunk, null, Creature.DamageType.Stab, damage, stun);
                                // A big jellyfish dies outright and is counted as small, so the
                                // player keeps moving through it.
                                if (victim is BigJellyFish)
                                {
                                    isSmall = true;
                                    victim.Die();
                                }
                                // A dead victim, or one at 0 clamped health, plays the spear-stick
                                // sound. Any other victim gets the needle-worm attack sound.
                                if ((victim.State is HealthState && (victim.State as HealthState).ClampedHealth == 0f) || victim.State.dead)
                                {
                                    self.room.PlaySound(SoundID.Spear_Stick_In_Creature, self.mainBodyChunk, false, 1.7f, 1f);
                                }
                                else
                                {
                                    self.room.PlaySound(SoundID.Big_Needle_Worm_Attack, self.mainBodyChunk, false, 1.2f, 1f);
                                }
                            }
                        }
                        else
                        {
                            // Hitting a dead creature plays only the impact sounds and does no
                            // damage.
                            self.room.PlaySound(SoundID.Slugcat_Terrain_Impact_Hard, self.mainBodyChunk);
                            self.room.PlaySound(SoundID.Big_Needle_Worm_Attack, self.mainBodyChunk, false, 1.2f, 1f);
                        }
                        // Below speed 40, against a target that is not small, the velocity is
                        // reversed and halved and then copied to both chunks. For example, (0,
                        // -20) becomes (0, 10).
                        if (self.mainBodyChunk.vel.magnitude < (40f) && !isSmall)
                        {
                            self.mainBodyChunk.vel.Scale(new Vector2(-0.5f, -0.5f));
                            self.bodyChunks[0].vel = self.mainBodyChunk.vel;
                            self.bodyChunks[1].vel = self.mainBodyChunk.vel;

                        }
                        else
                        {
                            self.mainBodyChunk.vel.Scale(new Vector2(0.9f, 0.9f));
                        }
                    }
                    // A belly slide cuts horizontal speed to a third and sets rollCounter to 99.
                    if (self.animation == Player.AnimationIndex.BellySlide)
                    {
                        BodyChunk mainChunk = self.mainBodyChunk;
                        mainChunk.vel.x = mainChunk.vel.x / 3f;
                        self.rollCounter = 99;
                    }
                }
                // This resets the sleep counter on any collision with a creature, even when no
                // slam happens.
                if (self.Sleeping)
                {
                    self.sleepCounter = 0;
                }
            }
        }

        /// <summary>
        /// When a Trailblazer desert cat is grabbed by another creature while holding down or
        /// crawling, it strikes back. The grabber takes a 0.22 stab with a stun of 90 and drops
        /// everything it holds. The player is stunned for 100 and twitches, with a spike effect and
        /// a sound. Without a crouch, SafetyCrouching is cleared instead.
        /// </summary>
        public static void Player_Grabbed(On.Player.orig_Grabbed orig, Player self, Creature.Grasp grasp)
        {
            orig(self, grasp);
            if (!self.IsDesertCat(out var data)) return;
            else
            {
                if (self.slugcatStats.name == Enums.Slugcat.Trailblazer)
                {
                    if (grasp.grabber != self && !self.dead)
                    {
                        if (self.input[0].y < 0 || self.bodyMode == Player.BodyModeIndex.Crawl)
                        {
                            data.SafetyCrouching = true;
                            grasp.grabber.Violence(self.bodyChunks[1], new Vector2(0f, 0.4f), grasp.grabber.bodyChunks[0], null, Creature.DamageType.Stab, 0.22f, 90);
                            grasp.grabber.LoseAllGrasps();
                            self.Stun(100);
                            self.room.AddObject(new ExplosionSpikes(self.room, self.bodyChunks[1].pos + new Vector2(0f, -self.bodyChunks[1].rad), 8, 7f, 5f, 5.5f, 40f, new Color(1f, 1f, 1f, 0.5f)));
                            self.room.PlaySound(SoundID.Spear_Bounce_Off_Creauture_Shell, self.mainBodyChunk, false, 1f, 1f);
                            self.room.AddObject(new CreatureSpasmer(self, false, 100));
                        }
                        else
                        {
                            data.SafetyCrouching = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With MSC, a realized Trailblazer player is treated as a full-strength Pack member, and
        /// the scavenger's tagged violence against it is cleared. The original is not called in
        /// that case. All other players go through the original.
        /// </summary>
        private static CreatureTemplate.Relationship ScavengerAI_PlayerRelationship(On.ScavengerAI.orig_PlayerRelationship orig, ScavengerAI self, RelationshipTracker.DynamicRelationship dRelation)
        {
            var relation = self.StaticRelationship(dRelation.trackerRep.representedCreature).Duplicate();
            if (ModManager.MSC)
            {
                if (dRelation.trackerRep.representedCreature.realizedCreature != null && dRelation.trackerRep.representedCreature.realizedCreature is Player plr)
                {
                    if (plr.SlugCatClass == Slugcat.Trailblazer)
                    {
                        relation = new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Pack, 1f);
                        (dRelation.state as ScavengerAI.ScavengerTrackState).taggedViolenceType = ScavengerAI.ViolenceType.None;
                        return relation;
                    }
                }
            }
            return orig(self, dRelation);
        }

        private static bool Scavenger_WantToLethallyAttack(On.Scavenger.orig_WantToLethallyAttack orig, Scavenger self, Tracker.CreatureRepresentation rep)
        {
            // In the Trailblazer campaign this returns false for every scavenger and every target,
            // without asking the original.
            if (self.room.game.StoryCharacter == Enums.Slugcat.Trailblazer)
            {
                return false;
            }
            return orig(self, rep);
        }

        private static void Scavenger_Update(On.Scavenger.orig_Update orig, Scavenger self, bool eu)
        {
            orig(self, eu);
            // Only the first grasp is checked, so the scavenger is lightened only while a
            // Trailblazer holds it in that slot.
            if (self.grabbedBy.Count > 0 && self.grabbedBy[0] != null && self.grabbedBy[0].grabber is Player player && player.SlugCatClass == Slugcat.Trailblazer)
            {
                // A held scavenger becomes almost weightless so Trailblazer can carry it easily;
                // its own masses are kept and given back once it is let go.
                self.PebblesCWTData().heldMasses ??= self.bodyChunks.Select(c => c.mass).ToArray();
                // The fixed held masses are 0.05, 0.05 and 0.01. Because of the ??= above, they
                // are applied each update without overwriting the stored originals.
                self.bodyChunks[0].mass = 0.05f;
                self.bodyChunks[1].mass = 0.05f;
                self.bodyChunks[2].mass = 0.01f;
            }
            else if (self.PebblesCWTData().heldMasses is float[] masses)
            {
                for (int i = 0; i < masses.Length; i++) self.bodyChunks[i].mass = masses[i];
                self.PebblesCWTData().heldMasses = null;
            }
        }
    }
}
