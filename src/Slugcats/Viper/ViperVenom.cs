/*
 * Gives a player whose slugcat name is Viper its own grabbing, mauling, meat-eating and venom
 * behaviour, and changes how slugpups treat that player. A maul bite past tick 35 writes bite
 * counts, venom flags and the biter into per-creature data from CreatureCwt.PebblesCWTData. The
 * Creature update hook reads that same data every tick to raise counters, deal water-type damage,
 * stun or kill, and then clear it once the creature is dead. The slugpup AI hooks make held pups
 * struggle free, drop a Viper as their friend, and fear or attack it according to personality.
 * OnEnable has to run for any of these hooks to take effect; the menu and expedition hooks change
 * the main menu, the scene art and challenge eligibility.
 */
namespace Desiccation.Slugcats.Viper;

using Desiccation.Extensions;
using Enums;
using Random = UnityEngine.Random;

/// <summary>
/// All members are static, so every player and every slugpup shares the same hooks and the same six
/// fields.
/// </summary>
internal class ViperVenom
{
    /// <summary>
    /// Personality values copied from a slugpup by both SlugNPCAI hooks before they are read; nrg
    /// and sym are read only by the relationship hook, while the struggle logic reads the other
    /// four.
    /// </summary>
    public static float agg, dom, sym, nrv, nrg, brv;
    /// <summary>
    /// Sets into motion all methods for venom.
    /// </summary>
    public static void OnEnable()
    {
        // Each handler receives the original method as orig; handlers that call orig first add to
        // vanilla behaviour, while those that return before calling it replace vanilla behaviour
        // for the Viper.
        On.Creature.Update += Creature_Update;
        On.Player.CanMaulCreature += Player_CanMaulCreature;
        On.Player.MaulingUpdate += Player_MaulingUpdate;
        On.Player.EatMeatUpdate += Player_EatMeatUpdate;
        On.Menu.MainMenu.ctor += MainMenu_ctor;
        On.MoreSlugcats.DatingSim.ctor += DatingSim_ctor;
        On.MoreSlugcats.SlugNPCAI.Update += SlugNPCAI_Update;
        On.Player.IsCreatureLegalToHoldWithoutStun += Player_IsCreatureLegalToHoldWithoutStun;
        On.MoreSlugcats.SlugNPCAI.IUseARelationshipTracker_UpdateDynamicRelationship +=
        SlugNPCAI_IUseARelationshipTracker_UpdateDynamicRelationship;
        On.Player.IsCreatureImmuneToPlayerGrabStun += Player_IsCreatureImmuneToPlayerGrabStun;
        On.Weapon.HitThisObject += Weapon_HitThisObject;
        On.Menu.CharacterSelectPage.UpdateSelectedSlugcat += CharacterSelectPage_UpdateSelectedSlugcat;
        On.Expedition.NeuronDeliveryChallenge.ValidForThisSlugcat += NeuronDeliveryChallenge_ValidForThisSlugcat;
    }

    /// <summary>
    /// Builds the vanilla menu first, then, only when the Date option is on, adds a button that
    /// switches the process manager to the DatingSim process and plays a page sound.
    /// </summary>
    private static void MainMenu_ctor(On.Menu.MainMenu.orig_ctor orig, Menu.MainMenu self, ProcessManager manager, bool showRegionSpecificBkg)
    {
        orig(self, manager, showRegionSpecificBkg);
        if (Options.Date.Value)
        {
            float buttonWidth = Menu.MainMenu.GetButtonWidth(self.CurrLang);
            // Subtracting half the button width from 683 centres the button on x = 683; a width of
            // 110 gives x = 628.
            UnityEngine.Vector2 pos = new(683f - buttonWidth / 2f, 0f);
            UnityEngine.Vector2 size = new(buttonWidth, 30f);

            self.AddMainMenuButton(new Menu.SimpleButton(self, self.pages[0], "DATE", "DATE", pos, size), delegate ()
            {
                manager.RequestMainProcessSwitch(MoreSlugcats.MoreSlugcatsEnums.ProcessID.DatingSim);
                self.PlaySound(SoundID.MENU_Switch_Page_In);
            }, 0);
        }
    }

    private static void DatingSim_ctor(On.MoreSlugcats.DatingSim.orig_ctor orig, MoreSlugcats.DatingSim self, ProcessManager manager)
    {
        orig(self, manager);
        // Loading this file after orig has finished makes it the script the sim holds once
        // construction ends.
        self.InitNextFile("startdrmr.txt");
    }

    /// <summary>
    /// Chains scripts: after start.txt has loaded through orig, down2.txt is loaded straight away,
    /// and other filenames pass through unchanged.
    /// </summary>
    private static void DatingSim_InitNextFile(On.MoreSlugcats.DatingSim.orig_InitNextFile orig, MoreSlugcats.DatingSim self, string filename)
    {
        orig(self, filename);
        if (filename == "start.txt")
        {
        self.InitNextFile("down2.txt");
        }
    }
    /// <summary>
    /// Lets vanilla update the page, then replaces the background scene for five of the mod's
    /// slugcats; any other slugcat keeps the scene chosen by orig. index is used to index
    /// ExpeditionGame.playableCharacters, so it must lie inside that list.
    /// </summary>
    private static void CharacterSelectPage_UpdateSelectedSlugcat(On.Menu.CharacterSelectPage.orig_UpdateSelectedSlugcat orig, Menu.CharacterSelectPage self, int index)
    {
        orig(self, index);
        SlugcatStats.Name slugcat = Expedition.ExpeditionGame.playableCharacters[index];
        if (slugcat == Enums.Slugcat.Dreamer)
        {
            self.slugcatScene = Menu.MenuScene.SceneID.Landscape_SB;
        }
        if (slugcat == Enums.Slugcat.Viper)
        {
            self.slugcatScene = Menu.MenuScene.SceneID.Landscape_CC;
        }
        if (slugcat == Enums.Slugcat.Trailblazer)
        {
            self.slugcatScene = Menu.MenuScene.SceneID.Landscape_GW;
        }
        if (slugcat == Enums.Slugcat.Oracle)
        {
            self.slugcatScene = MoreSlugcats.MoreSlugcatsEnums.MenuSceneID.Landscape_CL;
        }
        if (slugcat == Enums.Slugcat.Embalmer)
        {
            self.slugcatScene = Menu.MenuScene.SceneID.Dream_Pebbles;
        }
    }

    private static bool NeuronDeliveryChallenge_ValidForThisSlugcat(On.Expedition.NeuronDeliveryChallenge.orig_ValidForThisSlugcat orig, Expedition.NeuronDeliveryChallenge self, SlugcatStats.Name slugcat)
    {
        // These four slugcats can never receive neuron delivery challenges; Embalmer and every
        // other slugcat fall through to the vanilla test.
        if (slugcat == Enums.Slugcat.Dreamer || slugcat == Enums.Slugcat.Viper || slugcat == Enums.Slugcat.Trailblazer || slugcat == Enums.Slugcat.Oracle)
        {
            return false;
        }
        return orig(self, slugcat);
    }

    private static bool Weapon_HitThisObject(On.Weapon.orig_HitThisObject orig, Weapon self, PhysicalObject obj)
    {
        // A weapon thrown by a Viper or by any slugpup-named player counts as hitting whatever it
        // touches, bypassing the vanilla test; weapons with no thrower or a non-Player thrower use
        // orig.
        if (self.thrownBy != null && self.thrownBy is Player)
        {
            if ((self.thrownBy as Player).slugcatStats.name == Enums.Slugcat.Viper || (self.thrownBy as Player).slugcatStats.name == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Slugpup)
            {
                return true;
            }
            return orig(self, obj);
        }
        return orig(self, obj);
    }

    private static bool Player_IsCreatureImmuneToPlayerGrabStun(On.Player.orig_IsCreatureImmuneToPlayerGrabStun orig, Player self, Creature grabCheck)
    {
        // Reporting every creature as immune to grab stun means a Viper's grab never stuns; other
        // slugcats keep the vanilla rule.
        if (self.slugcatStats.name == Enums.Slugcat.Viper)
        {
            return true;
        }
        return orig(self, grabCheck);
    }

    private static bool Player_IsCreatureLegalToHoldWithoutStun(On.Player.orig_IsCreatureLegalToHoldWithoutStun orig, Player self, Creature grabCheck)
    {
        // Pairs with the immunity hook above, so a Viper may hold any creature without stunning it
        // first.
        if (self.slugcatStats.name == Enums.Slugcat.Viper)
        {
            return true;
        }
        return orig(self, grabCheck);
    }

    private static bool Player_CanMaulCreature(On.Player.orig_CanMaulCreature orig, Player self, Creature? crit)
    {
        if (self.slugcatStats.name == Enums.Slugcat.Viper)
        {
            // A Player target is blocked only when friendly fire is off and that player is not an
            // NPC; NPC slugpups stay mauleable either way.
            bool allowed = true;
            if (crit is Player p && (!RWCustom.Custom.rainWorld.options.friendlyFire && !p.isNPC))
            {
                allowed = false;
            }
            // A Viper may maul a target that is not a Fly and not dead, provided it is not
            // IPlayerEdible, is a centipede that is not Edible, or the stomach is full. For
            // example, a living creature that is not IPlayerEdible passes at any food level, while
            // an edible centipede passes only once FoodInStomach reaches MaxFoodInStomach.
            return crit is not Fly and not { dead: true } && ((crit is not IPlayerEdible || (crit is Centipede && !(crit as Centipede)!.Edible)) || self.FoodInStomach >= self.MaxFoodInStomach) && allowed;
        }
        return orig(self, crit);
    }

    private static void SlugNPCAI_Update(On.MoreSlugcats.SlugNPCAI.orig_Update orig, MoreSlugcats.SlugNPCAI self)
    {
        orig(self);
        // These static fields are overwritten by each slugpup that updates; the relationship hook
        // sets them again from its own pup before reading them.
        agg = self.creature.personality.aggression;
        brv = self.creature.personality.bravery;
        nrv = self.creature.personality.nervous;
        dom = self.creature.personality.dominance;
        nrg = self.creature.personality.energy;
        sym = self.creature.personality.sympathy;

        // Struggling applies only while the pup is BeingHeld and grabbedBy[0] is a Viper, so
        // grabbedBy must have an entry whenever that behaviour is set. The pup with ID number 3104
        // is left out here and in the untaming below.
        if (self.behaviorType == MoreSlugcats.SlugNPCAI.BehaviorType.BeingHeld 
        && self.cat.grabbedBy[0].grabber is Player && (self.cat.grabbedBy[0].grabber as Player)!.slugcatStats.name == Enums.Slugcat.Viper
        && self.creature.ID.number != 3104)
        {
            // Each tick there is a 5% roll to blink and jump; failing that, an independent 2% roll
            // (0.95 × 0.02, about 1.9% of ticks) tries to break free.
            if (Random.value < 0.05f)
            {
                self.cat.Blink(10);
                self.cat.Jump();
            }
            else if (Random.value < 0.02f)
            {
                // Traits are checked in a fixed order (nervous, aggression, bravery, dominance),
                // and the first one above 0.7 releases the Viper's grasp 0 and untames the pup. A
                // pup with nrv 0.8 and agg 0.9 is therefore logged as breaking free through fear.
                if (nrv > 0.7f)
                {
                    (self.cat.grabbedBy[0].grabber as Player)!.ReleaseGrasp(0);
                    self.abstractAI.isTamed = false;
                    self.cat.Jump();
                    self.cat.Blink(20);
                    UnityEngine.Debug.Log("Slugpup #" + self.creature.ID.number.ToString() + " broke free via fear of value " + nrv.ToString() + "!");
                }
                else if (agg > 0.7f)
                {
                    (self.cat.grabbedBy[0].grabber as Player)!.ReleaseGrasp(0);
                    self.cat.Blink(10);
                    self.cat.Jump();
                    self.abstractAI.isTamed = false;
                    UnityEngine.Debug.Log("Slugpup #" + self.creature.ID.number.ToString() + " broke free via rage of value " + agg.ToString() + "!");
                }
                else if (brv > 0.7f)
                {
                    self.cat.Blink(10);
                    (self.cat.grabbedBy[0].grabber as Player)!.ReleaseGrasp(0);
                    self.abstractAI.isTamed = false;
                    UnityEngine.Debug.Log("Slugpup #" + self.creature.ID.number.ToString() + " broke free via bravery of value " + brv.ToString() + "!");
                }
                else if (dom > 0.7f)
                {
                    (self.cat.grabbedBy[0].grabber as Player)!.ReleaseGrasp(0);
                    self.cat.Blink(10);
                    self.abstractAI.isTamed = false;
                    UnityEngine.Debug.Log("Slugpup #" + self.creature.ID.number.ToString() + " broke free via dominance of value " + dom.ToString() + "!");
                }
                else
                {
                    // With no trait above 0.7, the pup escapes only on a further 20% roll, about
                    // 0.38% of ticks overall (0.019 × 0.2), though it still blinks and jumps.
                    self.cat.Blink(20);
                    if (Random.value < 0.2f)
                    {
                        (self.cat.grabbedBy[0].grabber as Player)!.ReleaseGrasp(0);
                        self.abstractAI.isTamed = false;
                        UnityEngine.Debug.Log("Slugpup #" + self.creature.ID.number.ToString() + " broke free due to struggling!");
                    }
                    self.cat.Jump();
                }
            }
        }

        // While a Viper is the pup's friend and is in the same room and in view, the pup is
        // untamed and the friend cleared every tick, so it cannot keep following a Viper it can
        // see.
        if (self.friendTracker.friend != null && self.friendTracker.friend is Player
        && self.creature.ID.number != 3104
        && (self.friendTracker.friend as Player)!.slugcatStats.name == Enums.Slugcat.Viper
        && self.VisualContact(self.friendTracker.friend.firstChunk)
        && self.cat.room == self.friendTracker.friend.room)
        { self.abstractAI.isTamed = false; self.friendTracker.friend = null; }
    }
    private static global::CreatureTemplate.Relationship SlugNPCAI_IUseARelationshipTracker_UpdateDynamicRelationship(On.MoreSlugcats.SlugNPCAI.orig_IUseARelationshipTracker_UpdateDynamicRelationship orig, MoreSlugcats.SlugNPCAI self, global::RelationshipTracker.DynamicRelationship dRelation)
    {
        // Overrides the relationship only for an untamed pup other than 3104 that tracks a live
        // Viper; everything else goes to orig. An unrealized creature gives null for
        // realizedCreature?.dead, which fails the == false test, so it also goes to orig.
        if (self.creature.ID.number != 3104 && dRelation.trackerRep.representedCreature.realizedCreature?.dead == false
        && !self.abstractAI.isTamed
        && dRelation.trackerRep.representedCreature.creatureTemplate.type == CreatureTemplate.Type.Slugcat
        && dRelation.trackerRep.representedCreature.realizedCreature is Player && (dRelation.trackerRep.representedCreature.realizedCreature as Player)!.slugcatStats.name == Enums.Slugcat.Viper)
        {
            // The fields are refreshed from this pup because SlugNPCAI_Update may have left
            // another pup's values in them.
            agg = self.creature.personality.aggression;
            brv = self.creature.personality.bravery;
            nrv = self.creature.personality.nervous;
            dom = self.creature.personality.dominance;
            nrg = self.creature.personality.energy;
            sym = self.creature.personality.sympathy;
            // Timid pups (aggression or dominance below 0.3, or nervous above 0.5) always become
            // Afraid; all other pups Attack.
            if (agg < 0.3f || dom < 0.3f || nrv > 0.5f)
            {
                if (nrv > 0.8f)
                {
                    // Intensity lerps from energy toward 1 by nervousness: nrg 0.2 and nrv 0.9
                    // give 0.2 + 0.8 × 0.9 = 0.92.
                    return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, UnityEngine.Mathf.Lerp(nrg, 1f, nrv));
                }
                else if (brv < 0.5f)
                {
                    // A timid pup with bravery under 0.5 uses the same energy-to-1 lerp as a very
                    // nervous one.
                    return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, UnityEngine.Mathf.Lerp(nrg, 1f, nrv));
                }
                else // sympathy should outweigh bravery
                {
                    if (sym > 0.5f)
                    {
                        // Bravery is at least 0.5 here, and a high sympathy lowers the InverseLerp
                        // ceiling to 1 − sym/2, which raises fear. With sym 0.8 the ceiling is
                        // 0.6, so brv 0.55 gives about 0.92 and any brv of 0.6 or more gives 1.
                        return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, UnityEngine.Mathf.InverseLerp(0f, 1f - sym / 2f, brv));
                    }
                    // InverseLerp over 0 to 1 returns brv unchanged, so here a braver pup is more
                    // strongly afraid.
                    return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Afraid, UnityEngine.Mathf.InverseLerp(0f, 1f, brv));
                }
            }
            else
            {

                // When dominance exceeds aggression, the Attacks intensity lerps from agg toward 1
                // by dom: agg 0.4 and dom 0.8 give 0.4 + 0.6 × 0.8 = 0.88. Otherwise it lerps from
                // energy toward 1 by aggression.
                if (agg < dom)
                {
                    return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, UnityEngine.Mathf.Lerp(agg, 1f, dom));
                }
                else
                {
                    return new CreatureTemplate.Relationship(CreatureTemplate.Relationship.Type.Attacks, UnityEngine.Mathf.Lerp(nrg, 1f, agg));
                }
            }
        }
        return orig(self, dRelation);
    }

    private static void Player_EatMeatUpdate(On.Player.orig_EatMeatUpdate orig, Player self, int graspIndex)
    {
        // For a Viper this replaces the vanilla meat-eating update entirely, and other slugcats
        // run orig. Nothing happens unless the grasp holds a Creature, and the eatMeat counter
        // must pass 20 before any step below runs.
        if (self.slugcatStats.name == Enums.Slugcat.Viper)
        {
            if (self.grasps[graspIndex] == null || !(self.grasps[graspIndex].grabbed is Creature))
            {
                return;
            }
            if (self.eatMeat > 20)
            {
                UnityEngine.Vector2 center;
                if (ModManager.MSC)
                {
                    // While MSC is active, a held scavenger's three chunk masses are set to these
                    // fixed values on every eating tick.
                    if ((self.grasps[graspIndex].grabbed as Creature)!.abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Scavenger)
                    {
                        self.grasps[graspIndex].grabbed.bodyChunks[0].mass = 0.5f;
                        self.grasps[graspIndex].grabbed.bodyChunks[1].mass = 0.3f;
                        self.grasps[graspIndex].grabbed.bodyChunks[2].mass = 0.05f;
                    }
                    // Eating chunk 4 of a vulture that still wears its mask knocks the mask off in
                    // a random direction, plays two bite sounds and sprays 9 to 14 drips
                    // (Random.Range(8, 14) gives 8 to 13, and the loop also runs at 0).
                    if (SlugcatStats.SlugcatCanMaul(self.SlugCatClass) && self.grasps[graspIndex].grabbed is Vulture && self.grasps[graspIndex].grabbedChunk.index == 4 && ((self.grasps[graspIndex].grabbed as Vulture)!.abstractCreature.state as Vulture.VultureState)!.mask)
                    {
                        if (RainWorld.ShowLogs)
                        {
                            UnityEngine.Debug.Log("Vulture mask forced off by Viper eating head");
                        }
                        (self.grasps[graspIndex].grabbed as Vulture)!.DropMask(RWCustom.Custom.RNV());
                        self.room.PlaySound(SoundID.Lizard_Jaws_Bite_Do_Damage, self.mainBodyChunk);
                        self.room.PlaySound(SoundID.Drop_Bug_Grab_Creature, self.mainBodyChunk, false, 1f, 0.76f);
                        for (int drop = Random.Range(8, 14); drop >= 0; drop--)
                        {
                            self.room.AddObject(new WaterDrip(UnityEngine.Vector2.Lerp(self.grasps[graspIndex].grabbedChunk.pos, self.mainBodyChunk.pos, Random.value) + self.grasps[graspIndex].grabbedChunk.rad * RWCustom.Custom.RNV() * Random.value, RWCustom.Custom.RNV() * 6f * Random.value + RWCustom.Custom.DirVec(self.grasps[graspIndex].grabbed.firstChunk.pos, (self.mainBodyChunk.pos + (self.graphicsModule as PlayerGraphics)!.head.pos) / 2f) * 7f * Random.value + RWCustom.Custom.DegToVec(UnityEngine.Mathf.Lerp(-90f, 90f, Random.value)) * Random.value * self.EffectiveRoomGravity * 7f, false));
                        }
                    }
                }
                self.standing = false;
                self.Blink(5);
                // Every fifth tick the body jolts by a random offset of length 3, added to both
                // position and velocity.
                if (self.eatMeat % 5 == 0)
                {
                    UnityEngine.Vector2 jerk = RWCustom.Custom.RNV() * 3f;
                    self.mainBodyChunk.pos += jerk;
                    self.mainBodyChunk.vel += jerk;
                }
                // center becomes the mass-weighted mean position of the grabbed chunk and each
                // chunk directly connected to it. A chunk of mass 1 at x = 0 joined to one of mass
                // 3 at x = 4 gives x = 12 / 4 = 3.
                center = self.grasps[graspIndex].grabbedChunk.pos * self.grasps[graspIndex].grabbedChunk.mass;
                float totalMass = self.grasps[graspIndex].grabbedChunk.mass;
                for (int i = 0; i < self.grasps[graspIndex].grabbed.bodyChunkConnections.Length; i++)
                {
                    if (self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk1 == self.grasps[graspIndex].grabbedChunk)
                    {
                        center += self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk2.pos * self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk2.mass;
                        totalMass += self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk2.mass;
                    }
                    else if (self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk2 == self.grasps[graspIndex].grabbedChunk)
                    {
                        center += self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk1.pos * self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk1.mass;
                        totalMass += self.grasps[graspIndex].grabbed.bodyChunkConnections[i].chunk1.mass;
                    }
                }
                center /= totalMass;
                // Pulls the front chunk toward that centre and pushes the rear chunk away, so the
                // body leans into the meal.
                self.mainBodyChunk.vel += RWCustom.Custom.DirVec(self.mainBodyChunk.pos, center) * 0.5f;
                self.bodyChunks[1].vel -= RWCustom.Custom.DirVec(self.mainBodyChunk.pos, center) * 0.6f;
                // Head movement and feeding continue only while the carcass has meat left and the
                // stomach is not full.
                if (self.graphicsModule != null && (self.grasps[graspIndex].grabbed as Creature)!.State.meatLeft > 0 && self.FoodInStomach < self.MaxFoodInStomach)
                {
                    // When the head lies outside the chunk's radius, it is pushed along the
                    // chunk-to-head direction by the negative gap (rad minus distance), which
                    // draws it back toward the chunk. Inside the radius it gets a random nudge
                    // every fifth tick instead.
                    if (!RWCustom.Custom.DistLess(self.grasps[graspIndex].grabbedChunk.pos, (self.graphicsModule as PlayerGraphics)!.head.pos, self.grasps[graspIndex].grabbedChunk.rad))
                    {
                        (self.graphicsModule as PlayerGraphics)!.head.vel += RWCustom.Custom.DirVec(self.grasps[graspIndex].grabbedChunk.pos, (self.graphicsModule as PlayerGraphics)!.head.pos) * (self.grasps[graspIndex].grabbedChunk.rad - UnityEngine.Vector2.Distance(self.grasps[graspIndex].grabbedChunk.pos, (self.graphicsModule as PlayerGraphics)!.head.pos));
                    }
                    else if (self.eatMeat % 5 == 3)
                    {
                        (self.graphicsModule as PlayerGraphics)!.head.vel += RWCustom.Custom.RNV() * 4f;
                    }
                    // After tick 40 a bite lands every 15 ticks (48, 63, 78 and so on). Each bite
                    // moves one meat point from the creature to the stomach, shoves the grabbed
                    // chunk away from the centre and spawns 1 to 3 drips.
                    if (self.eatMeat > 40 && self.eatMeat % 15 == 3)
                    {
                        self.mainBodyChunk.pos += RWCustom.Custom.DegToVec(UnityEngine.Mathf.Lerp(-90f, 90f, Random.value)) * 4f;
                        self.grasps[graspIndex].grabbedChunk.vel += RWCustom.Custom.DirVec(center, self.mainBodyChunk.pos) * 0.9f / self.grasps[graspIndex].grabbedChunk.mass;
                        for (int drop = Random.Range(0, 3); drop >= 0; drop--)
                        {
                            self.room.AddObject(new WaterDrip(UnityEngine.Vector2.Lerp(self.grasps[graspIndex].grabbedChunk.pos, self.mainBodyChunk.pos, Random.value) + self.grasps[graspIndex].grabbedChunk.rad * RWCustom.Custom.RNV() * Random.value, RWCustom.Custom.RNV() * 6f * Random.value + RWCustom.Custom.DirVec(center, (self.mainBodyChunk.pos + (self.graphicsModule as PlayerGraphics)!.head.pos) / 2f) * 7f * Random.value + RWCustom.Custom.DegToVec(UnityEngine.Mathf.Lerp(-90f, 90f, Random.value)) * Random.value * self.EffectiveRoomGravity * 7f, false));
                        }
                        if (self.SessionRecord != null)
                        {
                            self.SessionRecord.AddEat(self.grasps[graspIndex].grabbed);
                        }
                        (self.grasps[graspIndex].grabbed as Creature)!.State.meatLeft--;
                        self.AddFood(1);
                        self.room.PlaySound(SoundID.Lizard_Jaws_Bite_Do_Damage, self.mainBodyChunk);
                    }
                    else if (self.eatMeat % 15 == 3)
                    {
                        if (Random.value < 0.25)
                        {
                            self.room.PlaySound(MoreSlugcats.MMFEnums.MMFSoundID.Lizard_Love_Voice_Gen_A, self.bodyChunks[0]);
                        }
                        self.room.PlaySound(SoundID.Lizard_Jaws_Bite_Do_Damage, self.mainBodyChunk);
                    }
                }
            }
        }
        else
            orig(self, graspIndex);
    }
    private static void Player_AddFood(On.Player.orig_AddFood orig, Player self, int add)
    {
        orig(self, add);
        if (self.slugcatStats.name == Enums.Slugcat.Viper)
        {
            if (Random.value < 0.1f)
            {
                if (Random.value < 0.5f)
                {
                }
                else
                {
                }
            }
        }
    }

    private static void Player_MaulingUpdate(On.Player.orig_MaulingUpdate orig, Player self, int graspIndex)
    {
        // Runs after vanilla mauling and adds venom only for a Viper whose DesiccationData comes
        // back from IsDesertCat. maulTimer drives the beat: a bite sound at 15 and a grab sound at
        // 25, and from 36 on every tick with venomCooldown at 0 delivers a venom bite, which sets
        // the cooldown to 45.
        orig(self, graspIndex);
        if (self.slugcatStats.name == Enums.Slugcat.Viper)
        {
            if (!self.IsDesertCat(out DesiccationData dat)) return;
            if (self.maulTimer == 15 && dat.venomCooldown == 0)
            {
                self.room.PlaySound(SoundID.Lizard_Jaws_Bite_Do_Damage, self.bodyChunks[0]);
            }
            if (self.maulTimer == 25 && dat.venomCooldown == 0)
                self.room.PlaySound(SoundID.Drop_Bug_Grab_Creature, self.bodyChunks[0]);

            if (self.maulTimer > 35)
            {
                Creature? crit = self.grasps[graspIndex].grabbed as Creature;
                BodyChunk critchunk = self.grasps[graspIndex].grabbedChunk;
                BodyChunk mainBodyChunk = self.bodyChunks[0];

                // Venom state is stored on the victim, so bites from any Viper add to the same
                // counters, and the update hook reads those counters.
                CreatureCwt.Crit critCwt = CreatureCwt.PebblesCWTData(crit!);
                if (dat.venomCooldown == 0)
                {
                    self.room.PlaySound(SoundID.Drop_Bug_Grab_Creature, mainBodyChunk);
                    // A victim lighter than twice the Viper's mass turns lethal on every bite. An
                    // already envenomed heavier victim turns lethal once bites exceeds 2 (mass 4.5
                    // or more) or 5 (lighter), and a heavier victim not yet envenomed is only
                    // envenomed. If the Viper weighs 0.7 and the victim 5, the first bite
                    // envenoms, the second and third add bites, and the fourth (bites already 3)
                    // turns lethal.
                    if (critCwt.envenomed || crit!.TotalMass < self.TotalMass * 2f)
                    {
                        if (crit.TotalMass < self.TotalMass * 2f || critCwt.bites > (crit.TotalMass >= 4.5 ? 2 : 5))
                        {
                            UnityEngine.Debug.Log("Lethal Venom! Current bite count = " + critCwt.bites.ToString() + " Crit mass = " + crit.TotalMass.ToString() + ". Time until Death = " + (1400 - critCwt.venomCounter).ToString());
                            critCwt.lethalVenom = true;
                            critCwt.envenomed = true;
                            dat.venomCooldown = 45;
                            critCwt.bites++;
                            // tag records the biting player and tagChunk its main chunk; the
                            // update hook passes tagChunk to Violence as the damage source.
                            critCwt.tag = self.abstractCreature;
                            critCwt.tagChunk = self.mainBodyChunk;
                            self.room.PlaySound(SoundID.Lizard_Voice_Pink_C, mainBodyChunk);
                            self.room.AddObject(new WaterDrip(self.bodyChunks[0].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                        }
                        else
                        {
                            critCwt.bites++;
                            dat.venomCooldown = 45;
                            UnityEngine.Debug.Log("Venom! Current bite count = " + critCwt.bites.ToString() + " Crit mass = " + crit.TotalMass.ToString() + ". Time until Death = " + (1400 - critCwt.venomCounter).ToString());
                            critCwt.tag = self.abstractCreature;
                            critCwt.tagChunk = self.mainBodyChunk;
                            self.room.PlaySound(SoundID.Lizard_Voice_Pink_C, mainBodyChunk);
                            self.room.AddObject(new WaterDrip(self.bodyChunks[0].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                        }
                    }
                    else
                    {
                        critCwt.envenomed = true;
                        critCwt.bites++;
                        dat.venomCooldown = 45;
                        UnityEngine.Debug.Log("Venom! Current bite count = " + critCwt.bites.ToString() + " Crit mass = " + crit.TotalMass.ToString() + ". Time until Death = " + (1400 - critCwt.venomCounter).ToString());
                        critCwt.tag = self.abstractCreature;
                        critCwt.tagChunk = self.mainBodyChunk;
                        self.room.PlaySound(SoundID.Lizard_Voice_Pink_C, mainBodyChunk);
                        self.room.AddObject(new WaterDrip(self.bodyChunks[0].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                    }
                }
            }
        }
    }
    private static void Creature_Update(On.Creature.orig_Update orig, Creature self, bool eu)
    {
        // Runs for every creature after the vanilla update. venomCounter rises by 1 per tick while
        // envenomed and by 1 more while lethal, so a lethal creature counts 2 per tick; when not
        // envenomed the counter is held at 0.
        orig(self, eu);
        var venomData = CreatureCwt.PebblesCWTData(self);
        if (!self.dead)
        {
            if (venomData.envenomed)
            {
                venomData.venomCounter++;
            }
            else if (!venomData.envenomed)
                venomData.venomCounter = 0;

            if (venomData.lethalVenom)
            {
                venomData.venomCounter++;
            }

            // Past 300, random venom damage starts. Deer or creatures over mass 5 are hit with
            // chance 0.04 × bites per tick, for 0.05 × (bites + venomCounter / 100). Lighter
            // creatures roll 0.04 × bites / mass, so 3 bites at mass 0.5 give a 0.24 chance each
            // tick, and take 0.05 × bites.
            if (venomData.venomCounter > 300)
            {
                if (self.abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Deer || self.TotalMass > 5f)
                {
                    if (UnityEngine.Random.value < 0.04f * venomData.bites)
                    {
                        self.room.PlaySound(SoundID.Tube_Worm_Detatch_Tongue_Creature, self.bodyChunks[0]);
                        self.room.AddObject(new WaterDrip(self.bodyChunks[0].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                        self.Violence(venomData.tagChunk, null, self.firstChunk, null, Creature.DamageType.Water, 0.05f * (venomData.bites + venomData.venomCounter / 100), 0.4f);
                        if (UnityEngine.Random.value < 0.5f) self.room.AddObject(new CreatureSpasmer(self, false, 40));
                    }
                }
                else
                {
                    if (UnityEngine.Random.value < 0.04f * venomData.bites / self.TotalMass)
                    {
                        self.room.PlaySound(SoundID.Tube_Worm_Detatch_Tongue_Creature, self.bodyChunks[0]);
                        self.room.AddObject(new WaterDrip(self.bodyChunks[0].pos, RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f) * UnityEngine.Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                        self.Violence(venomData.tagChunk, null, self.firstChunk, null, Creature.DamageType.Water, 0.05f * venomData.bites, 0.4f);
                        self.room.AddObject(new CreatureSpasmer(self, false, 40));
                    }
                }
            }
            // A non-lethal creature reaches this point once venomCounter passes 2100; it is
            // stunned for 400 ticks, hit for 0.1 × bites and cleared. A lethal creature enters at
            // once if it is lighter than 1.3 or has more than 7 bites, and otherwise after 2100.
            // It then dies when lethalVenomCounter passes 299, i.e. on its 300th tick here, unless
            // it is a deer of mass 7.5 or more.
            if (venomData.venomCounter > 2100 || ((self.TotalMass < 1.3f || venomData.bites > 7) && venomData.lethalVenom))
            {
                if (venomData.venomCounter == 2101) UnityEngine.Debug.Log("Venom crux! LethalVenom = " + venomData.lethalVenom.ToString() + "!");
                if (venomData.lethalVenom)
                {
                    if (!(self.abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Deer && self.TotalMass >= 7.5f))
                    {
                        venomData.lethalVenomCounter++;
                        if (venomData.lethalVenomCounter > 299)
                        {
                            UnityEngine.Debug.Log("Lethal venom die!");
                            self.Die();
                            venomData.envenomed = false;
                            venomData.venomCounter = 0;
                            venomData.lethalVenom = false;
                        }
                    }
                }
                if (venomData.venomCounter > 2100 && !venomData.lethalVenom)
                {
                    self.Stun(400);
                    UnityEngine.Debug.Log("Venom knockout!");
                    self.Violence(venomData.tagChunk, null, self.firstChunk, null, Creature.DamageType.Water, 0.10f * venomData.bites, 0.4f);
                    venomData.envenomed = false;
                    venomData.venomCounter = 0;
                }
            }
        }
        // Once the creature is dead, the venom flags and both counters are cleared; bites, tag and
        // tagChunk keep their values.
        if (self.dead && self.State.dead && !self.State.alive)
        {
            venomData.envenomed = false;
            venomData.lethalVenom = false;
            venomData.venomCounter = 0;
            venomData.lethalVenomCounter = 0;
        }
    }
}
