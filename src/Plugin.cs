/*
 * Registers a BepInEx plugin whose OnEnable subscribes game hooks through On.* events and enables
 * the mod's other modules; mod-init then runs LoadResources to register a placed-object type and
 * the options interface and to load sprite atlases. Three static predicates gate most handlers:
 * NSHworld matches region "MA", DesiccationSession matches story sessions of Trailblazer, Dreamer
 * or Viper, and DesertPlayer matches those three plus Oracle. Most handlers run orig first and
 * then overwrite or add to what it produced, covering creature colours, region acronyms, room
 * scripts, creature flags and player movement, grabbing, eating and spear throws. Creature_Die
 * counts player kills toward a quest kept in misc world save data. SlugBase feature fields supply
 * per-character tuning that handlers read through TryGet.
 */
#region Using Directives

using System.Security.Permissions;
using BepInEx;
using UnityEngine;
using System;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using RWCustom;
using Menu;
using System.Runtime.CompilerServices;
using DevInterface;
using Fisobs.Core;
using Debug = UnityEngine.Debug;
using SlugBase.Features;
using SlugBase;
using Desiccation.SaveData;
using Desiccation.Cosmetics;
using Desiccation.Extensions;

#endregion

#pragma warning disable CS0618
namespace Desiccation
{
/// <summary>
/// Soft dependency: BepInEx loads this plugin after the named one when it is installed, but still
/// loads it when that plugin is absent.
/// </summary>
[BepInDependency("github.notfood.BepInExPartialityWrapper", BepInDependency.DependencyFlags.SoftDependency)]
[BepInPlugin(MOD_ID, "Rain World: Desiccation", "0.1.3")]
internal class Plugin : BaseUnityPlugin
{  
    /// <summary>
    /// Serves both as the BepInPlugin GUID and as the key passed to
    /// MachineConnector.SetRegisteredOI in LoadResources, so changing it changes both identities at
    /// once.
    /// </summary>
    public const string MOD_ID = "quameren.desiccation";

    //New
    public static SlugBase.Features.PlayerFeature<float> superCrawl = FeatureTypes.PlayerFloat("desiccation/super_crawl");
    /// <summary>
    /// SlugBase resolves each feature from the character's definition by its string key; TryGet
    /// returns false for a character whose definition lacks the key, which is how handlers such as
    /// Player_Jump and Player_UpdateBodyMode skip characters that are not configured.
    /// </summary>
    public static SlugBase.Features.PlayerFeature<float> wallClimb = FeatureTypes.PlayerFloat("desiccation/wall_climb");
    public static SlugBase.Features.PlayerFeature<float> SuperJump = FeatureTypes.PlayerFloat("desiccation/super_jump");
    public static SlugBase.Features.PlayerFeature<Color> eyeColor1 = FeatureTypes.PlayerColor("desiccation/eye_color1");
    public static SlugBase.Features.PlayerFeature<Color> eyeColor2 = FeatureTypes.PlayerColor("desiccation/eye_color2");
    public static SlugBase.Features.PlayerFeature<int> KarmaThreshold = FeatureTypes.PlayerInt("desiccation/karma_threshold");
    public static readonly SlugBase.Features.PlayerFeature<bool> IsBlazer = SlugBase.Features.FeatureTypes.PlayerBool("desiccation/is_trailblazer");
    public static readonly SlugBase.Features.PlayerFeature<bool> IsDreamer = SlugBase.Features.FeatureTypes.PlayerBool("desiccation/is_dreamer");

    #region Methods
    /// <summary>
    /// Case-sensitive ordinal comparison of the region name, so only the exact name "MA" matches; a
    /// null region throws here rather than returning false.
    /// </summary>
    public static bool NSHworld(Region region)
    {
        if (region.name == "MA")
            return true;
        else
            return false; 
    }
    /// <summary>
    /// Requires both a matching story character and a story session, so an arena game played as one
    /// of these characters yields false; Oracle is deliberately absent, unlike DesertPlayer.
    /// </summary>
    public static bool DesiccationSession(RainWorldGame rw)
    {
        if (rw.StoryCharacter == Enums.Slugcat.Trailblazer || rw.StoryCharacter == Enums.Slugcat.Dreamer || rw.StoryCharacter == Enums.Slugcat.Viper)
        {
            if (rw.IsStorySession)
            {
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// Tests the character name alone with no session check, and includes Oracle; it gates the
    /// acronym remap, the yeek recolour and the extra room scripts.
    /// </summary>
    public static bool DesertPlayer(SlugcatStats.Name name)
    {
        if (name == Enums.Slugcat.Trailblazer || name == Enums.Slugcat.Dreamer || name == Enums.Slugcat.Viper || name == Enums.Slugcat.Oracle)
            return true;
        else
            return false;
    }

    #region OnEnable
    /// <summary>
    /// Called by BepInEx when the plugin is enabled; every line only subscribes handlers or
    /// forwards to other modules' OnEnable, so the actual hooked behaviour runs later, whenever the
    /// game calls the hooked methods.
    /// </summary>
    public void OnEnable()
    {
        //Extras
        On.RainWorld.OnModsInit += Extras.WrapInit(LoadResources);

        //Fisobs | Clock lizard + Poison spear
        Content.Register(new global::Critobs.ClockLizardCritob(), new Game.Items.PoisonSpear.PoisonSpearFisob());

        // Other | Dialog
        Cosmetics.Cosmetics.OnEnable();
        Dialogue.Dialogue.OnEnable();

        //Enables | Trailblazer
        Slugcats.Viper.Dash.OnEnable();
        Trailblazer.Scav.OnEnable();

        //Enables | Dreamer + Viper
        Dreamer.DreamerDynamics.OnEnable();
        CreatureGraphics.OverseersOracles.OnEnable();
        Dialogue.MoonDialogue.OnEnable();
        Cosmetics.ViperCosmetics.OnEnable();

        //Enables | Oracle
        TopmostDuststorms.OracleBuilder.OnEnable();
        TopmostDuststorms.T7Oracle.OnEnable();
        ExtendedPebbles.PebblesDialogue.OnEnable();
        PlayablePebbles.WorldState.OnEnable();
        // Subscribed here rather than in a module so that kill counting for the quest sits next to
        // the other Plugin-level hooks.
        On.Creature.Die += Creature_Die;

        # region Viper

        Slugcats.Viper.ViperArms.OnEnable();
        Slugcats.Viper.ViperVenom.OnEnable();

        # endregion

        // SlugcatParity
        Regions.SlugcatParity.OnEnable();

        #region Trailblazer / Player Mechanics
        On.Player.UpdateBodyMode += UnsortedPlayerMechanics.Movement.Player_UpdateBodyMode;
        On.Player.CanEatMeat += Plugin.UnsortedPlayerMechanics.Grasps.Player_CanEatMeat;
        // The explicit hook_ctor delegate is equivalent to the method-group form used on the
        // neighbouring lines.
        On.Player.ctor += new On.Player.hook_ctor(UnsortedPlayerMechanics.Base.Player_ctor1);
        On.Player.Grabability += Plugin.UnsortedPlayerMechanics.Grasps.Player_Grabability; 
        On.Player.Jump += UnsortedPlayerMechanics.Movement.Player_Jump;
        On.Player.ThrownSpear += UnsortedPlayerMechanics.Grasps.Player_ThrownSpear;
        On.Player.CanIPickThisUp += UnsortedPlayerMechanics.Grasps.Player_CanIPickThisUp;

        // Experimental Overrides, Version | 0.5.2 --["NUKER"]--
        On.Scavenger.ctor += new On.Scavenger.hook_ctor(Scavenger_ctor);
        #endregion

        // Region | Netxt Stripe Horizons

        #region Region | Netxt Stripe Horizons
        On.Region.GetProperRegionAcronym += Region_GetProperRegionAcronym;
        // Mcritia Ending Room + Scripts
        On.MoreSlugcats.MSCRoomSpecificScript.AddRoomSpecificScript += MSCRoomSpecificScript_AddRoomSpecificScript;
        On.MirosBirdGraphics.ctor += new On.MirosBirdGraphics.hook_ctor(MirosBirdGraphics_ctor);
        On.WorldLoader.ctor_RainWorldGame_Name_bool_string_Region_SetupValues += WorldLoader_ctor_RainWorldGame_Name_bool_string_Region_SetupValues;
        #endregion

        #region Creatures
        // Lizard color changes - Lounge Lizards! Including Blacks so that their aren't purple black lizards.
        On.Lizard.ctor += Plugin.CritsNObs.Lizards.Lizard_ctor;
        On.LizardGraphics.ctor += CritsNObs.Lizards.LizardGraphics_ctor;
        // Fireflies take on a yellow-green hue.
        On.FireFly.ctor += CritsNObs.OtherCrits.FireFly_ctor;
        // Yeek Palette
        On.MoreSlugcats.YeekGraphics.DrawSprites += CritsNObs.OtherCrits.YeekGraphics_DrawSprites;
        On.MoreSlugcats.YeekGraphics.ctor += CritsNObs.OtherCrits.YeekGraphics_ctor;
        // Winterizing
        On.AbstractCreature.setCustomFlags += CritsNObs.Other.AbstractCreature_setCustomFlags;
        #endregion

        // The handler only forwards to orig, so subscribing it changes no behaviour.
        On.Player.MovementUpdate += new On.Player.hook_MovementUpdate(Player_MovementUpdate);
    }
    #endregion

    #region Resource Loading
    /// <summary>
    /// Runs once at mod init through the WrapInit wrapper; loading atlases here makes their
    /// elements available before any game session builds sprites that use them.
    /// </summary>
    public void LoadResources(RainWorld rainWorld)
    {
        #region Kings Mask
        // The empty ManagedField array gives the placed object no editable fields, so a
        // PlacedKingMask is configured only by its position; "KingScavengerMask" is the object
        // name and "Desiccation" the category it is listed under.
        Pom.Pom.RegisterFullyManagedObjectType(new Pom.Pom.ManagedField[0], typeof(KingMask.PlacedKingMask), "KingScavengerMask", "Desiccation");
        #endregion
        // Registers a new Options instance as this mod's options interface under MOD_ID.
        MachineConnector.SetRegisteredOI(MOD_ID, new Options());

        // Atlases
        Futile.atlasManager.LoadAtlas("atlases/trailblazerHead");
        Futile.atlasManager.LoadAtlas("atlases/trailblazerLegs");
        Futile.atlasManager.LoadAtlas("atlases/trailblazerArms");
        // Dreamer | 0.1.8
        Futile.atlasManager.LoadAtlas("atlases/drmrArm");
        Futile.atlasManager.LoadAtlas("atlases/drmrFace");
        Futile.atlasManager.LoadAtlas("atlases/drmrHead");
        // Viper | 1.0.0
        Futile.atlasManager.LoadAtlas("atlases/ViperFace");
        Futile.atlasManager.LoadAtlas("atlases/ViperArms");
        Futile.atlasManager.LoadAtlas("atlases/ViperHead");
        // Dreamer K10 | --["NEVER'S APPEARANCE"]--
        Futile.atlasManager.LoadAtlas("atlases/drmrK10Head");
    }
    #endregion

    #endregion
    #region Extra Hooks
    /// <summary>
    /// Pure pass-through to orig; nothing is added before or after.
    /// </summary>
    private void Player_MovementUpdate(On.Player.orig_MovementUpdate orig, Player self, bool eu)
    {
        orig.Invoke(self, eu);
    }

    /// <summary>
    /// Counts a player kill toward the quest: the creature must be killed by a realized Player, in
    /// a story session, while the quest flag is active and the room is in region "MA".
    /// </summary>
    private void Creature_Die(On.Creature.orig_Die orig, Creature self)
    {
        // Captured before orig runs so that a Die call on a creature that is already dead fails
        // the !wasDead test below and is not counted twice.
        bool wasDead = self.dead;
        orig.Invoke(self);

        // The null checks run left to right and short-circuit, so killTag is tested before
        // killTag.realizedCreature is read and room before room.game; a creature killed by a
        // non-player or by an abstract-only killer stops here.
        if (self.killTag != null && self.abstractCreature != null && self.killTag.realizedCreature != null && self.room != null && self.killTag.realizedCreature is Player && self.room.game.IsStorySession)
        {
            if (DesiccationSaveData.DSave(self.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData).QuestActive)
            {
                if (self.room.game.world.region.name == "MA")
                {
                    // Example: a live creature speared by the player has wasDead false and dead
                    // true after orig, so KillsActual goes from, say, 3 to 4; if orig left it
                    // alive, nothing is counted.
                    if (!wasDead && self.dead)
                    {
                        Vector2 ba = self.killTag.realizedCreature.bodyChunks[1].pos;
                        DesiccationSaveData.DSave(self.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData).KillsActual += 1;
                        Debug.Log("Quest point added!");
                    }
                }
            }
        }
    }
    #endregion
    #region MSCRoomSpecificScript
    // On MSCRoomSpecificScript.AddRoomSpecificScript
    public void MSCRoomSpecificScript_AddRoomSpecificScript(On.MoreSlugcats.MSCRoomSpecificScript.orig_AddRoomSpecificScript orig, Room room)
    {
        // orig runs first so the base game's scripts for the room are added, and the two extra
        // objects are added alongside them rather than replacing them.
        orig.Invoke(room);
        if (room.abstractRoom.name == "SB_E05SAINT")
        {
            if (DesertPlayer(room.world.game.StoryCharacter))
            {
                // Reuses two existing game scripts in room "SB_E05SAINT" for desert characters: a
                // wrap-around room script and a karma-increase script, both added as room objects.
                room.AddObject(new MoreSlugcats.MSCRoomSpecificScript.VS_E05WrapAround(room));
                room.AddObject(new RoomSpecificScript.SB_A14KarmaIncrease(room));
            }
        }
    }
    #endregion
    #region MirosBird Singularity Hook
    /// <summary>
    /// Runs after orig so the eye size, eye colour and plumage length it sets override the defaults
    /// for birds in region "MA" during a desert story session, provided the bird is not blinded.
    /// </summary>
    public void MirosBirdGraphics_ctor(On.MirosBirdGraphics.orig_ctor orig, MirosBirdGraphics self, PhysicalObject ow)
    {
        orig.Invoke(self, ow);
        // Hue 0.17 to 0.31 on the HSV wheel runs from yellow into green; bigEyeHue covers the narrower
        // 0.19 to 0.26 band.
        float hue = UnityEngine.Mathf.Lerp(0.17f, 0.31f, UnityEngine.Random.value);
        float bigEyeHue = UnityEngine.Mathf.Lerp(0.19f, 0.26f, UnityEngine.Random.value);
        // Both hues are rolled above even when this test fails; the rolls are then discarded.
        if (NSHworld(self.bird.room.world.region) && DesiccationSession(self.bird.room.world.game) && !self.bird.Blinded)
        {
            // eyeSize is uniform between 0.7 and 1.5, and exceeds 1.4 when Random.value is above
            // 0.875, so roughly one bird in eight takes the big-eye branch.
            self.eyeSize = UnityEngine.Mathf.Lerp(0.7f, 1.5f, UnityEngine.Random.value);
            if (self.eyeSize <= 1.4f)
            {
                self.eyeCol = Color.HSVToRGB(hue, 1f, 1f);
            }
            // Exclusive with the branch above. Example: Random.value 0.9 gives 0.7 + 0.8 × 0.9 =
            // 1.42, which is above 1.4, so eyeSize is snapped to 1.5, the narrower hue band is
            // used and plumageLength grows by half.
            if (self.eyeSize > 1.4f)
            {
                self.eyeSize = 1.5f;
                self.eyeCol = Color.HSVToRGB(bigEyeHue, 1f, 1f);
                self.plumageLength = self.plumageLength * 1.5f;
            }
        }
    }
    #endregion

    #region Scav Hook
    /// <summary>
    /// Pure pass-through to orig; scavenger construction is unchanged.
    /// </summary>
    private void Scavenger_ctor(On.Scavenger.orig_ctor orig, Scavenger self, AbstractCreature abstractCreature, World world)
    {
        orig.Invoke(self, abstractCreature, world);
    }
    #endregion

    #region Darkins
    /// <summary>
    /// Wraps the placed-object type registered with POM in LoadResources.
    /// </summary>
    private class KingMask
    {
        internal class PlacedKingMask : UpdatableAndDeletable
        {
            private readonly PlacedObject placedObject;
            /// <summary>
            /// POM constructs this with the placed object and its room; the constructor spawns a
            /// vulture-mask entity at the object's position and keeps no further behaviour.
            /// </summary>
            public PlacedKingMask(PlacedObject pObj, Room room)
            {
                this.room = room;
                // Two fresh IDs are drawn from the game: one is the mask's entity ID and the
                // RandomSeed of the other seeds the mask; the two boolean arguments select the
                // mask variant and the empty string is the last constructor argument.
                VultureMask.AbstractVultureMask abstractVultureMask = new VultureMask.AbstractVultureMask(room.world, null, room.GetWorldCoordinate(pObj.pos), this.room.game.GetNewID(), room.game.GetNewID().RandomSeed, false, true, "");
                // The entity must be added to the abstract room before RealizeInRoom, so that the
                // realized mask exists within that room.
                room.abstractRoom.AddEntity(abstractVultureMask);
                abstractVultureMask.RealizeInRoom();

                // Debug
                Debug.Log("Kingmask created!");
                placedObject = pObj;
            }
        }
    }
    #endregion

    #region Worlds
    #region World | Netxt Stripe Horizons
    /// <summary>
    /// Holds room scripts for the region; MA_S01 only stores its room and forwards Update, so it
    /// has no effect of its own yet.
    /// </summary>
    private class DesiccationRoomScript
    {
        public class MA_S01 : UpdatableAndDeletable
        {
            public MA_S01(Room room)
            {
                // Sets the room field inherited from UpdatableAndDeletable, which the base Update
                // and the room's object list work with.
                this.room = room;
            }

            public override void Update(bool eu)
            {
                base.Update(eu);
            }
        }
    }
    #endregion
    #endregion
    /// <summary>
    /// Pure pass-through to orig; world loading is unchanged.
    /// </summary>
    private static void WorldLoader_ctor_RainWorldGame_Name_bool_string_Region_SetupValues(On.WorldLoader.orig_ctor_RainWorldGame_Name_bool_string_Region_SetupValues orig, WorldLoader self, RainWorldGame game, SlugcatStats.Name playerCharacter, bool singleRoomWorld, string worldName, Region region, RainWorldGame.SetupValues setupValues)
    {
        orig.Invoke(self, game, playerCharacter, singleRoomWorld, worldName, region, setupValues);
    }
    #region Methods for Specific Objects
    #region Region.GetProperRegionAcronym
    /// <summary>
    /// Rewrites the acronym before orig sees it, so orig resolves the replaced region. Example:
    /// Trailblazer asking for "SH" sends "CL" to orig; Survivor asking for "SH" sends "SH"
    /// unchanged.
    /// </summary>
    public static string Region_GetProperRegionAcronym(On.Region.orig_GetProperRegionAcronym orig, SlugcatStats.Name character, string baseAcronym)
    {
        if (DesertPlayer(character))
        {
            // The two tests are independent: "DS" becomes "UG", which the second test does not
            // match, so no value is remapped twice.
            if (baseAcronym == "DS") baseAcronym = "UG";
            if (baseAcronym == "SH") baseAcronym = "CL";
        }
        return orig.Invoke(character, baseAcronym);
    }
    #endregion
    #region Critters
    internal class CritsNObs
    {
        internal class Overseers
        {

        }
        internal class Lizards
        {
            #region Lizard Graphics Hook
            /// <summary>
            /// After orig, marks lava-immune salamanders in a desert story session as black
            /// salamanders, overriding whatever orig chose for that flag.
            /// </summary>
            public static void LizardGraphics_ctor(On.LizardGraphics.orig_ctor orig, LizardGraphics self, PhysicalObject ow)
            {
                orig.Invoke(self, ow);
                if (self.lizard.abstractCreature.lavaImmune && self.lizard.Template.type == CreatureTemplate.Type.Salamander && DesiccationSession(self.lizard.room.world.game))
                {
                    self.blackSalamander = true;
                }
            }
            #endregion

            /// <summary>
            /// Uses the same salamander, lava-immune and session test as LizardGraphics_ctor, so a
            /// lizard that passes one hook also passes the other.
            /// </summary>
            public static void Lizard_ctor(On.Lizard.orig_ctor orig, Lizard self, AbstractCreature abstractCreature, World world)
            {
                orig.Invoke(self, abstractCreature, world);

                if (self.Template.type == CreatureTemplate.Type.Salamander && self.abstractCreature.lavaImmune && DesiccationSession(world.game))
                {
                    // Full saturation, a hue near 0.32 varied by up to 0.1 with wrap-around, and
                    // lightness near 0.5 varied by up to 0.15 with clamping.
                    self.effectColor = Custom.HSL2RGB(Custom.WrappedRandomVariation(0.32f, 0.1f, 0.6f), 1f, Custom.ClampedRandomVariation(0.5f, 0.15f, 0.1f));
                }
            }
        }
        internal class OtherCrits
        {
            /// <summary>
            /// Runs every frame after orig, so these two sprite colours are set again on each draw.
            /// </summary>
            public static void YeekGraphics_DrawSprites(On.MoreSlugcats.YeekGraphics.orig_DrawSprites orig, MoreSlugcats.YeekGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
            {
                orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
                // Only desert campaigns in that region get the recolor.
                if (NSHworld(rCam.room.world.region) == true && DesertPlayer(rCam.room.game.StoryCharacter) == true)
                {
                    // Recolours the two sprites at HeadSpritesStart + 2 and + 3. Example: darkness
                    // 0 gives pure eyeColor; darkness 1 gives featherColor.
                    for (int i = 0; i < 2; i++)
                    {
                        sLeaser.sprites[self.HeadSpritesStart + 2 + i].color = Color.Lerp(self.eyeColor, self.featherColor, self.darkness);
                    }
                }
            }
            /// <summary>
            /// Replaces the yeek palette after orig has built it; the order of assignments matters
            /// because later colours are derived from earlier ones.
            /// </summary>
            public static void YeekGraphics_ctor(On.MoreSlugcats.YeekGraphics.orig_ctor orig, MoreSlugcats.YeekGraphics self, PhysicalObject ow)
            {
                orig.Invoke(self, ow);
                // As in DrawSprites, only yeeks in region "MA" of a desert campaign are recolored.
                if (NSHworld(ow.room.world.region) == true && DesertPlayer(ow.room.game.StoryCharacter))
                {
                    Color yellowgreen = new Color(0.43222f, 0.7455f, 0.12567f);

                    // At darkness 0 the highlight is exactly yellowgreen, moving toward the fixed
                    // HSL colour as darkness rises.
                    self.tailHighlightColor = Color.Lerp(yellowgreen, Custom.HSL2RGB(0.53055555555555555555555555555556f, 0.54f, 0.5f), self.darkness);

                    // The blend weight shrinks from 0.08 at darkness 0 to 0.04 at darkness 1,
                    // keeping fur close to blackColor.
                    self.furColor = Color.Lerp(self.blackColor, Custom.HSL2RGB(0.53055555555555555555555555555556f, 0.54f, 0.5f), Mathf.Lerp(0.08f, 0.04f, self.darkness));
                    // Reads beakColor before the next line reassigns it, so head fur blends toward
                    // orig's beak colour by dominance, not toward the new beak colour.
                    self.HeadfurColor = Color.Lerp(self.furColor, self.beakColor, self.myYeek.abstractCreature.personality.dominance);
                    // Example: aggression 0.3 gives a weight of 0.6 + 0.1 = 0.7 toward the fixed
                    // green.
                    self.beakColor = Color.Lerp(self.furColor, new Color(0.21f, 0.63f, 0.14f), 0.6f + self.myYeek.abstractCreature.personality.aggression / 3f);

                    // Feathers and both eye colours reuse the highlight, which is the colour
                    // DrawSprites later blends the eye sprites from.
                    self.featherColor = self.tailHighlightColor;
                    self.trueEyeColor = self.tailHighlightColor;
                    self.eyeColor = self.tailHighlightColor;
                }
            }
            /// <summary>
            /// Fireflies in region "MA" during a desert story session get a fully saturated hue
            /// between 0.17 and 0.33; the hue is rolled before the test and discarded when it
            /// fails.
            /// </summary>
            public static void FireFly_ctor(On.FireFly.orig_ctor orig, FireFly self, Room room, Vector2 pos)
            {
                orig.Invoke(self, room, pos);
                float hue = UnityEngine.Mathf.Lerp(0.17f, 0.33f, UnityEngine.Random.value);
                if (NSHworld(room.world.region) && DesiccationSession(self.room.world.game))
                {
                    self.col = Color.HSVToRGB(hue, 1f, 1f);
                }
            }
        }
        internal class Items
        {
            /// <summary>
            /// For desert story sessions in regions "SU", "MA" or "UG", colours the fruit with the
            /// midpoint of two colours, (0.37, 0.82, 0.21), blended toward the palette's black by
            /// darkness; at darkness 0.5 it sits halfway between the two.
            /// </summary>
            public static void DangleFruit_ApplyPalette(On.DangleFruit.orig_ApplyPalette orig, DangleFruit self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
            {
                orig.Invoke(self, sLeaser, rCam, palette);
                if ((self.room.world.region.name == "SU" || self.room.world.region.name == "MA" || self.room.world.region.name == "UG") && DesiccationSession(self.room.world.game))
                {
                    Color dangleCol1 = new Color(0.62f, 0.92f, 0.06f);
                    Color dangleCol2 = new Color(0.12f, 0.72f, 0.36f);
                    Color dangleMidCol = (Color.Lerp(dangleCol1, dangleCol2, 0.50f));
                    self.color = (Color.Lerp(dangleMidCol, palette.blackColor, self.darkness));
                }
            }
        }
        internal class Other
        {
            // Winterizing
            public static void AbstractCreature_setCustomFlags(On.AbstractCreature.orig_setCustomFlags orig, AbstractCreature self)
            {
                orig.Invoke(self);
                // Runs after orig, so in desert story sessions these flags are set on top of
                // orig's; in other sessions orig's flags stand untouched.
                if (DesiccationSession(self.world.game))
                {
                    CreatureTemplate crtm = self.creatureTemplate;
                    // Blizzard-adapted templates get hypothermia immunity regardless of region.
                    if (crtm.BlizzardAdapted)
                        self.HypothermiaImmune = true;
                    // Lizards (every breed descends from the lizard template) are winterized
                    // everywhere except regions SB, OE, UG and MA, and only in desert story sessions.
                    if (crtm.TopAncestor().type == CreatureTemplate.Type.LizardTemplate && self.world.region.name is not "SB" && self.world.region.name is not "OE" && self.world.region.name is not "UG" && self.world.region.name is not "MA")
                        self.Winterized = true;
                }
            }
        }
    }
    #endregion
    #endregion

    #region Player Dependent
    /// <summary>
    /// Groups the player hook handlers subscribed in OnEnable by the kind of behaviour they change.
    /// </summary>
    internal class UnsortedPlayerMechanics
    {
        #region Movement
        internal class Movement
        {
            #region Jump
            /// <summary>
            /// After orig's normal jump, a desert cat holding jump and grab while in no animation
            /// gets a stronger jump whose chunk velocities are set, not added, so they replace what
            /// orig gave.
            /// </summary>
            public static void Player_Jump(On.Player.orig_Jump orig, Player self)
            {
                orig.Invoke(self);
                if (!PlayerExtension.IsDesertCat(self, out var dreamer)) return;
                // KarmicAttunement is refreshed from Karma on every jump by a desert cat; in this
                // document only this method and Player_ThrownSpear write it, and
                // Player_UpdateBodyMode reads it.
                dreamer.KarmicAttunement = self.Karma;
                if (!self.room.game.IsArenaSession && self.Karma < 0)
                {
                    return;
                }
                // Only characters whose definition has the super-jump key get either jump;
                // dcJumpStrength scales every velocity below.
                if (SuperJump.TryGet(self, out float dcJumpStrength) == true) // Jump + Grab
                {
                    // Strong jump: no horizontal input. Example: strength 1.5 sets the head
                    // chunk's vel.y to 15 and the hind chunk's to 13.5, and haloDrain to 18.
                    if (self.input[0].jmp == true && self.input[0].pckp == true && self.input[0].x == 0 && self.animation == Player.AnimationIndex.None) // Strong Jump
                    {
                        dreamer.haloDrain = 18;
                        self.room.AddObject(new ExplosionSpikes(self.room, self.bodyChunks[1].pos + new Vector2(0f, -self.bodyChunks[1].rad), 8, 7f, 5f, 5.5f, 40f, new Color(1f, 1f, 1f, 0.5f)));
                        self.bodyChunks[0].vel.y = 10 * dcJumpStrength;
                        self.bodyChunks[1].vel.y = 9 * dcJumpStrength;
                        self.room.AddObject(new Explosion.ExplosionLight(self.firstChunk.pos, 160f, 1f, 3, dreamer.EyeColor));
                        self.animation = Player.AnimationIndex.Flip;
                        self.room.AddObject(new ShockWave(self.bodyChunks[1].pos, 80f, 0.02f, 4, false));
                        self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                        self.room.PlaySound(SoundID.Slugcat_Super_Jump, self.mainBodyChunk, false, 1f, 1f);
                    }
                    // Long jump: any horizontal input. It cannot also follow a strong jump in the
                    // same call, because x is nonzero and the strong jump has already set
                    // animation to Flip.
                    if (self.input[0].jmp == true && self.input[0].pckp == true && (self.input[0].x > 0 || self.input[0].x < 0) && self.animation == Player.AnimationIndex.None) // Long Jump
                    {
                        self.room.AddObject(new ExplosionSpikes(self.room, self.bodyChunks[1].pos + new Vector2(0f, -self.bodyChunks[1].rad), 8, 7f, 5f, 5.5f, 40f, new Color(1f, 1f, 1f, 0.5f)));
                        self.bodyChunks[0].vel.y = 9 * dcJumpStrength;
                        self.bodyChunks[1].vel.y = 7 * dcJumpStrength;
                        // Example: strength 1.5 and flipDirection -1 give both chunks vel.x of -3,
                        // with vel.y of 13.5 and 10.5.
                        self.bodyChunks[0].vel.x = 2f * self.flipDirection * dcJumpStrength;
                        self.bodyChunks[1].vel.x = 2f * self.flipDirection * dcJumpStrength;
                        self.animation = Player.AnimationIndex.Flip;
                        self.room.AddObject(new Explosion.ExplosionLight(self.firstChunk.pos, 160f, 1f, 3, dreamer.EyeColor));
                        self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                        self.room.AddObject(new ShockWave(self.bodyChunks[1].pos, 80f, 0.02f, 4, false));
                        self.room.PlaySound(SoundID.Slugcat_Super_Jump, self.mainBodyChunk, false, 1f, 1.1f);
                    }
                }
            }
            #endregion 

            #region BodyMoving
            /// <summary>
            /// Adds to dynamicRunSpeed after orig has computed it for this frame, so the bonuses
            /// stack on top of orig's values; several branches below can apply in one call and add
            /// together.
            /// </summary>
            public static void Player_UpdateBodyMode(On.Player.orig_UpdateBodyMode orig, Player self)
            {
                orig.Invoke(self);

                if (!PlayerExtension.IsDesertCat(self, out var dreamer)) return;

                // Movement
                if (self.standing == false && superCrawl.TryGet(self, out float boomSlide) == true)
                {
                    if (self.slugcatStats.name == Enums.Slugcat.Trailblazer)
                    {
                        #region Trailblazer Crawl
                        // Pressing down (y < 0) removes the crawl bonus.
                        if (self.bodyMode == Player.BodyModeIndex.Crawl && self.input[0].y >= 0 && self.bodyMode != Player.BodyModeIndex.ZeroG)
                        {
                            self.dynamicRunSpeed[0] += boomSlide;
                            self.dynamicRunSpeed[1] += boomSlide;
                        }
                        #endregion

                        #region | Beam tips are horizontal; you can't hang off them.
                        // ClimbingOnBeam is not Crawl, so with scavengerImmunity above 2300 this
                        // and the grace-period branch both apply. Example: boomSlide 1 adds 2 here
                        // and 2.5 there, 4.5 in total.
                        if (self.bodyMode == Player.BodyModeIndex.ClimbingOnBeam)
                        {
                            self.dynamicRunSpeed[0] += boomSlide + 1;
                            self.dynamicRunSpeed[1] += boomSlide + 1;
                        }
                        #endregion

                        #region Grace Period
                        // While scavengerImmunity is above 2300, every non-crawl, non-zero-gravity
                        // mode gains 1.5 plus boomSlide.
                        if (self.scavengerImmunity > 2300 && self.bodyMode != Player.BodyModeIndex.Crawl && self.bodyMode != Player.BodyModeIndex.ZeroG)
                        {
                            self.dynamicRunSpeed[0] += 1.5f + boomSlide;
                            self.dynamicRunSpeed[1] += 1.5f + boomSlide;
                        }
                        #endregion
                    }
                }

                // DREAMER - Karmic Based Movement.
                // 0 | Regular State
                if (self.slugcatStats.name == Enums.Slugcat.Dreamer && dreamer.KarmicAttunement == 0)
                {
                    // At attunement 0, crawling upward or level, beam climbing and corridor
                    // climbing gain superSpeedBonuses + 0.2; any other non-standing mode loses
                    // 0.5, including swimming and zero gravity.
                    if (self.standing == false && superCrawl.TryGet(self, out float superSpeedBonuses) == true)
                    {
                        if (((self.bodyMode == Player.BodyModeIndex.Crawl && self.input[0].y >= 0) || self.bodyMode == Player.BodyModeIndex.ClimbingOnBeam || self.bodyMode == Player.BodyModeIndex.CorridorClimb) && self.bodyMode != Player.BodyModeIndex.Swimming && self.bodyMode != Player.BodyModeIndex.ZeroG)
                        {
                            self.dynamicRunSpeed[0] += superSpeedBonuses + 0.2f;
                            self.dynamicRunSpeed[1] += superSpeedBonuses + 0.2f;
                        }
                        
                        else
                        {
                            self.dynamicRunSpeed[0] -= 0.5f;
                            self.dynamicRunSpeed[1] -= 0.5f;
                        }
                    }
                }

                // Dreamer - Speed bonus when moving upward
                if (IsDreamer.TryGet(self, out bool dreamerAccessImmune) == true)
                {
                    // Applies to any character whose definition has the dreamer key, not only
                    // Dreamer. Example: karma 1 in story gets nothing; karma 3 holding up on a
                    // pole gains 2.5.
                    if ((self.Karma >= 2 || self.room.game.IsArenaSession) && self.input[0].y > 0 && self.bodyMode != Player.BodyModeIndex.ZeroG && self.bodyMode != Player.BodyModeIndex.Swimming)
                    {
                        self.dynamicRunSpeed[0] += 2.5f;
                        self.dynamicRunSpeed[1] += 2.5f;
                    }
                }
            }
            #endregion
        }
        #endregion
        #region Grasps
        internal class Grasps
        {
            #region CanIPickThisUp
            /// <summary>
            /// Dreamer-only weapon rules checked before orig: a wall-stuck spear can be taken while
            /// the Dreamer's data says it holds nothing, while thrown weapons and weapons with
            /// forbiddenToPlayer above 0 are refused outright; every other case falls through to
            /// orig.
            /// </summary>
            public static bool Player_CanIPickThisUp(On.Player.orig_CanIPickThisUp orig, Player self, PhysicalObject obj)
            {
                PlayerExtension.IsDesertCat(self, out var dreamer);
                if (obj is Weapon && self.slugcatStats.name == Enums.Slugcat.Dreamer)
                {
                    // Tested before the forbiddenToPlayer check, so a stuck spear that passes here
                    // is returned true even if it is marked forbidden.
                    if ((obj as Weapon).mode == Weapon.Mode.StuckInWall && dreamer.holdingSomething == false)
                        if (obj is Spear || (obj as Spear)?.abstractSpear.electric == true)
                            return true;
                    if ((obj as Weapon).mode == Weapon.Mode.Thrown)
                        return false;
                    if ((obj as Weapon).forbiddenToPlayer > 0)
                        return false;
                }
                return orig.Invoke(self, obj);
            }
            #endregion

            #region CanEatMeat
            /// <summary>
            /// In any desert story session the result is replaced outright: only a Dreamer at karma
            /// 0 or at least 4 may eat, and only dead non-player creatures. Example: Dreamer at
            /// karma 2 gets false; at karma 5 with a dead lizard, true; Trailblazer gets false.
            /// </summary>
            public static bool Player_CanEatMeat(On.Player.orig_CanEatMeat orig, Player self, Creature crit)
            {
                orig.Invoke(self, crit);
                if (DesiccationSession(self.room.world.game))
                {
                    return crit.dead == true && self.slugcatStats.name == Enums.Slugcat.Dreamer && (self.Karma == 0 || self.Karma >= 4) && !(crit is Player);
                }
                else return orig.Invoke(self, crit);
            }
            #endregion

            #region ThrownSpear
            /// <summary>
            /// After orig launches the spear, a Dreamer-defined desert cat modifies the throw by
            /// karma: karma 0 in story gets a 1.2 damage bonus and stops, karma 1 to 3 in story
            /// stops unchanged, and karma 4 or more, or any arena throw, gets the full effect
            /// below.
            /// </summary>
            public static void Player_ThrownSpear(On.Player.orig_ThrownSpear orig, Player self, Spear spear)
            {
                orig.Invoke(self, spear);
                if (!PlayerExtension.IsDesertCat(self, out var dreamer)) return;

                // Karma Level based condition. Controlled by IsDreamer.TryGet
                // Bonus Damage | TRIAL
                if (IsDreamer.TryGet(self, out bool dbBonus) == true && KarmaThreshold.TryGet(self, out int KarmaCriterion) == true)
                {
                    if (self.Karma == 0 && self.room.game.IsStorySession)
                    {
                        spear.spearDamageBonus = 1.2f;
                    }
                    // Karma 0 also passes this test, so the 1.2 bonus set above is final for it
                    // and nothing below runs.
                    if (self.Karma < 4 && self.room.game.IsStorySession)
                    {
                        return;
                    }
                    
                    // Other Shenanigans
                    self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                    self.room.AddObject(new Explosion.ExplosionLight(self.firstChunk.pos, 160f, 1f, 3, dreamer.EyeColor));
                    // Overwrites any earlier bonus; reached only at karma 4 and above or in arena.
                    spear.spearDamageBonus = 1.1f;
                    if (self.room.game.IsArenaSession)
                    {
                        // Arena throws use a fixed attunement of 4, since arena karma is not used
                        // here.
                        dreamer.KarmicAttunement = 4;
                    }
                    else
                    {
                        dreamer.KarmicAttunement = self.Karma;
                    }
                    // Written to the player's stats object, so the raised skill remains after this
                    // throw ends.
                    self.slugcatStats.throwingSkill = 2;
                    BodyChunk spearCash = spear.firstChunk;
                    self.room.PlaySound(SoundID.HUD_Karma_Reinforce_Bump, self.mainBodyChunk, false, 0.6f, 1f);
                    // Speeds the spear's first chunk horizontally by 40 percent of what orig gave
                    // it.
                    spearCash.vel.x *= 1.4f;

                    // Chromatic Pull Mechanism
                    if (self.input[0].x != 0)
                    {
                        // Pushes the thrower the way it faces. Example: karma 5 with flipDirection
                        // 1 adds 1.5 to each chunk; arena adds 1.2.
                        self.bodyChunks[0].vel.x += 0.3f * dreamer.KarmicAttunement * self.flipDirection;
                        self.bodyChunks[1].vel.x += 0.3f * dreamer.KarmicAttunement * self.flipDirection;
                    }

                    // KONDOAAAAAAAAAAAAAAAAA!!!
                    if (self.standing == false)
                    {
                        if (self.input[0].AnyDirectionalInput)
                        {
                            self.room.AddObject(new ExplosionSpikes(self.room, self.bodyChunks[1].pos + new Vector2(0f, -self.bodyChunks[1].rad), 8, 7f, 5f, 5.5f, 40f, new Color(1f, 1f, 1f, 0.5f)));
                            self.room.AddObject(new WaterDrip(self.bodyChunks[1].pos, Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(4f, 21f, UnityEngine.Random.value), false));
                            self.animation = Player.AnimationIndex.Flip;
                            dreamer.haloDrain = 18f;
                            self.mushroomCounter += 12;
                            // Horizontal input gives the head chunk 7 and the hind chunk 6 times x
                            // plus a small lift; with no horizontal input both chunks drift 0.3
                            // left.
                            if (self.input[0].x < 0 || self.input[0].x > 0)
                            {
                                self.bodyChunks[0].vel.x += 7 * self.input[0].x;
                                self.bodyChunks[1].vel.x += 6 * self.input[0].x;
                                self.bodyChunks[0].vel.y += 2.5f;
                            }
                            else
                            {
                                self.bodyChunks[1].vel.x += -0.3f;
                                self.bodyChunks[0].vel.x += -0.3f;
                            }
                            // Vertical input gives 8 and 7 times y and nudges the hind chunk
                            // against facing; otherwise both chunks get a small 0.3 lift.
                            if (self.input[0].y < 0 || self.input[0].y > 0)
                            {
                                self.bodyChunks[1].vel.y += 7 * self.input[0].y;
                                self.bodyChunks[0].vel.y += 8 * self.input[0].y;
                                self.bodyChunks[1].vel.x += (0.5f) * -self.flipDirection;
                            }
                            else
                            {
                                self.bodyChunks[0].vel.y += 0.3f;
                                self.bodyChunks[1].vel.y += 0.3f;
                            }
                            // Aligns the spear's rotation with its current velocity vector after
                            // the speed changes above.
                            spear.rotation = spear.firstChunk.vel;
                        }
                    }
                }
            }
            #endregion
            #region Grabability

            /// <summary>
            /// Non-desert characters get orig unchanged; desert characters go through the checks
            /// below in order, and the first one that matches decides the result before orig is
            /// consulted.
            /// </summary>
            public static Player.ObjectGrabability Player_Grabability(On.Player.orig_Grabability orig, Player self, PhysicalObject obj) 
            {
                if (!PlayerExtension.IsDesertCat(self, out var dreamer))
                {
                    return orig.Invoke(self, obj);
                }
                if (self.slugcatStats.name == Enums.Slugcat.Viper)
                {
                    // A Viper that is not itself a pup can drag another player that is a Slugpup
                    // forced full-grown.
                    if (obj is Player && obj != self && !self.isSlugpup && (obj as Player).SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Slugpup && (obj as Player).playerState.forceFullGrown)
                    {
                        return Player.ObjectGrabability.Drag;
                    }
                    // Dead creatures, or any creature other than itself when the Viper's class can
                    // maul and dontGrabStuff is below 1, are dragged.
                    if (obj is Creature && ((obj as Creature).dead || (SlugcatStats.SlugcatCanMaul(self.SlugCatClass) && self.dontGrabStuff < 1 && !(obj == self))))
                    {
                        return Player.ObjectGrabability.Drag;
                    }
                    // With co-op available, a Viper can drag another player who is not standing,
                    // unless it is a pup or its own player state is a ghost.
                    if (ModManager.CoopAvailable)
                    {
                        Player player = obj as Player;
                        if (player != null && player != self && !player.standing && !self.isSlugpup && (self.playerState == null || !self.playerState.isGhost))
                        {
                            return Player.ObjectGrabability.Drag;
                        }
                    }
                }
                
                // Dreamer-keyed characters hold lantern mice in one hand and karma flowers as big
                // one-hand items.
                if (IsDreamer.TryGet(self, out bool dreamerGrabbableLantern) == true)
                {
                    if (obj is LanternMouse)
                        return Player.ObjectGrabability.OneHand;
                    if (obj is KarmaFlower)
                        return Player.ObjectGrabability.BigOneHand;
                }
                if (IsBlazer.TryGet(self, out bool trailbrazerDuoguyingCapabilities))
                {
                    if (obj is Weapon)
                    {
                        // With the TrailblazerDuoSpears option on, any weapon is one-hand for
                        // Trailblazer-keyed characters; with it off, weapons fall through to orig.
                        if (Options.TrailblazerDuoSpears.Value)
                            return Player.ObjectGrabability.OneHand;
                    }
                }
                return orig.Invoke(self, obj);
            }
            #endregion
        }
        #endregion

        #region Base
        internal class Base
        {
            #region Invalidtype_medium
            /// <summary>
            /// Sets immunity flags at player construction, so karma reached later does not change
            /// them until the player is constructed again.
            /// </summary>
            public static void Player_ctor1(On.Player.orig_ctor orig, Player self, AbstractCreature abstractCreature, World world)
            {
                orig.Invoke(self, abstractCreature, world);
                // Worm grass immunity sits on the shared Slugcat template, so it holds for every
                // slugcat of a Dreamer's game and is set back by any player of another game.
                StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Slugcat).wormGrassImmune = world.game.StoryCharacter == Enums.Slugcat.Dreamer || self.slugcatStats.name == Enums.Slugcat.Dreamer;
                if (self.slugcatStats.name == Enums.Slugcat.Dreamer)
                {
                    // Hypothermia immunity for a Dreamer needs karma 9 or more at the moment of
                    // construction.
                    if (self.Karma >= 9)
                    {
                        abstractCreature.HypothermiaImmune = true;
                    }
                }
                if (self.slugcatStats.name == Enums.Slugcat.Trailblazer)
                {
                    // The template check limits lava and hypothermia immunity to Trailblazer
                    // abstract creatures whose template type is Slugcat.
                    if (abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Slugcat)
                    {
                        abstractCreature.lavaImmune = true;
                        abstractCreature.HypothermiaImmune = true;
                    }
                }
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
}
#pragma warning restore CS0618
