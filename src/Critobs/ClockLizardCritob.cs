/*
 * Registers a custom lizard breed with Fisobs, built on the green lizard and using the game's own
 * Lizard, LizardAI and LizardState for its realized form. The Critob constructor installs game
 * hooks through Hooks.Apply. When CreateTemplate later calls LizardBreeds.BreedTemplate with the
 * new type, the breed hook builds a green lizard template as a base and overwrites its parameters.
 * Further hooks, each gated on the template type, give instances green lizard foot sounds, a
 * random pink lizard voice, a per-ID colour and per-ID cosmetics. Seeded randomness is wrapped in
 * a save and restore of Unity's Random state, so the shared generator continues its earlier
 * sequence.
 */
using System.Collections.Generic;
using Fisobs.Core;
using Fisobs.Creatures;
using Fisobs.Sandbox;
using UnityEngine;
using Desiccation.Enums;
using static DevInterface.RoomAttractivenessPanel;

namespace Critobs;

sealed class Hooks
{
    // Apply is called during Critob construction
    internal static void Apply()
    {
        // Runs the original constructor first so the limb is fully set up, then replaces only its
        // grab and release sounds; a null lizard makes the type test false and leaves the limb
        // unchanged.
        On.LizardLimb.ctor += (orig, self, owner, connectionChunk, num, rad, sfFric, aFric, huntSpeed, quickness, otherLimbInPair) =>
        {
            orig(self,owner,connectionChunk,num,rad,sfFric,aFric,huntSpeed,quickness,otherLimbInPair);
            if (owner is LizardGraphics graphics && graphics.lizard?.Template.type == CreatureTemplateType.ClockLizard)
            {
                self.grabSound = SoundID.Lizard_Green_Foot_Grab;
                self.releaseSeound = SoundID.Lizard_Green_Foot_Release;
            }
        };
        
        // For this breed the original voice choice is discarded, and one is picked uniformly among
        // the pink lizard voice variants A to E that are registered and whose trigger loaded; if
        // none qualify the result is SoundID.None. Other breeds keep the original result.
        On.LizardVoice.GetMyVoiceTrigger += (orig, self) =>
        {
            SoundID soundID = orig(self);
            Lizard lizard = self.lizard;
            if (lizard != null && lizard.Template.type == CreatureTemplateType.ClockLizard)
            {
                string[] suffixes = new[] { "A", "B", "C", "D", "E" };
                List<SoundID> usable = new ();
                for (int i = 0; i < suffixes.Length; i++)
                {
                    SoundID candidate = SoundID.None;
                    string soundName = "Lizard_Voice_Pink_" + suffixes[i];
                    // Only names already present in the SoundID registry are turned into a
                    // SoundID, so an absent variant stays None and is skipped below.
                    if (ExtEnum<SoundID>.values.entries.Contains(soundName))
                        candidate = new SoundID(soundName);
                    // The Index check guards the workingTriggers lookup; a variant whose name is
                    // registered but whose trigger did not load is still dropped.
                    if (candidate != SoundID.None && candidate.Index != -1 && lizard.abstractCreature.world.game.soundLoader.workingTriggers[candidate.Index])
                        usable.Add(candidate);
                }
                if (usable.Count == 0)
                    soundID = SoundID.None;
                else
                    soundID = usable[Random.Range(0, usable.Count)];
            }
            return soundID;
        };

        // Intercepts breed template creation; every type other than this breed falls through to
        // the original call at the end.
        On.LizardBreeds.BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate += (orig, type, lizardAncestor, pinkTemplate, blueTemplate, greenTemplate) =>
        {
            if (type == CreatureTemplateType.ClockLizard)
            {
                // Asks the original for a green lizard template and then relabels it, so any
                // parameter not overwritten below keeps its green lizard value.
                CreatureTemplate template = orig(CreatureTemplate.Type.GreenLizard, lizardAncestor, pinkTemplate, blueTemplate, greenTemplate);
                LizardBreedParams lizardBreedParams = template.breedParameters as LizardBreedParams;
                template.type = type;
                template.name = "ClockLizard";
                lizardBreedParams.baseSpeed = 3.1f;
                // Entries 1 to 3 get 1 on every multiplier; entries 4 and 5 lower only the first
                // multiplier to 0.1.
                lizardBreedParams.terrainSpeeds[1] = new LizardBreedParams.SpeedMultiplier(1f,1f,1f,1f);
                lizardBreedParams.terrainSpeeds[2] = new LizardBreedParams.SpeedMultiplier(1f,1f,1f,1f);
                lizardBreedParams.terrainSpeeds[3] = new LizardBreedParams.SpeedMultiplier(1f,1f,1f,1f);
                lizardBreedParams.terrainSpeeds[4] = new LizardBreedParams.SpeedMultiplier(0.1f,1f,1f,1f);
                lizardBreedParams.terrainSpeeds[5] = new LizardBreedParams.SpeedMultiplier(0.1f,1f,1f,1f);
                lizardBreedParams.standardColor = new Color(0.854f, 0.611f, 0.0858f);
                lizardBreedParams.biteDelay = 3;
                lizardBreedParams.biteInFront = 20f;
                lizardBreedParams.biteRadBonus = 20f;
                lizardBreedParams.biteHomingSpeed = 4.5f;
                lizardBreedParams.biteChance = 0.9f;
                lizardBreedParams.attemptBiteRadius = 120f;
                lizardBreedParams.getFreeBiteChance = 1f;
                lizardBreedParams.biteDamage = 2;
                lizardBreedParams.biteDamageChance = 0.4f;
                lizardBreedParams.toughness = 5f;
                lizardBreedParams.stunToughness = 4f;
                lizardBreedParams.regainFootingCounter = 1;
                lizardBreedParams.bodyMass = 4f;
                lizardBreedParams.bodySizeFac = 1.6f;
                lizardBreedParams.floorLeverage = 8f;
                lizardBreedParams.maxMusclePower = 12f;
                lizardBreedParams.wiggleSpeed = 0.4f;
                lizardBreedParams.wiggleDelay = 20;
                lizardBreedParams.bodyStiffnes = 0.4f;
                lizardBreedParams.swimSpeed = 1.1f;
                lizardBreedParams.idleCounterSubtractWhenCloseToIdlePos = 10;
                lizardBreedParams.danger = 0.6f;
                lizardBreedParams.aggressionCurveExponent = 0.7f;
                lizardBreedParams.headShieldAngle = 160f;
                lizardBreedParams.canExitLounge = false;
                lizardBreedParams.canExitLoungeWarmUp = false;
                lizardBreedParams.findLoungeDirection = 0.5f;
                lizardBreedParams.loungeDistance = 200f;
                lizardBreedParams.preLoungeCrouch = 35;
                lizardBreedParams.preLoungeCrouchMovement = -0.4f;
                lizardBreedParams.loungeSpeed = 2.7f;
                lizardBreedParams.loungeMaximumFrames = 30;
                lizardBreedParams.loungePropulsionFrames = 30;
                lizardBreedParams.loungeJumpyness = 0.6f;
                lizardBreedParams.loungeDelay = 60;
                lizardBreedParams.riskOfDoubleLoungeDelay = 0.1f;
                lizardBreedParams.postLoungeStun = 15;
                lizardBreedParams.loungeTendensy = 1f;
                template.visualRadius = 2300f;
                template.waterVision = 0.7f;
                template.throughSurfaceVision = 0.95f;
                // Lerp from 1 to -1 maps the fraction into that range: 1 - 2 × 0.44444445 ≈ 0.111
                // here, and 1 - 2 × 0.7777778 ≈ -0.556 for the peripheral angle below.
                lizardBreedParams.perfectVisionAngle = Mathf.Lerp(1f, -1f, 0.44444445f);
                lizardBreedParams.periferalVisionAngle = Mathf.Lerp(1f, -1f, 0.7777778f);
                lizardBreedParams.biteDominance = 1f;
                lizardBreedParams.limbSize = 2.9f;
                lizardBreedParams.stepLength = 1f;
                lizardBreedParams.liftFeet = 0.3f;
                lizardBreedParams.feetDown = 0.5f;
                lizardBreedParams.noGripSpeed = 0.25f;
                lizardBreedParams.limbSpeed = 6f;
                lizardBreedParams.limbQuickness = 0.6f;
                lizardBreedParams.limbGripDelay = 1;
                lizardBreedParams.smoothenLegMovement = true;
                lizardBreedParams.legPairDisplacement = 0.3f;
                lizardBreedParams.walkBob = 2.7f;
                lizardBreedParams.tailSegments = 16;
                lizardBreedParams.tailStiffness = 300f;
                lizardBreedParams.tailStiffnessDecline = 0.25f;
                lizardBreedParams.tailLengthFactor = 0.8f;
                lizardBreedParams.tailColorationStart = 0.9f;
                lizardBreedParams.tailColorationExponent = 8f;
                lizardBreedParams.headSize = 1.3f;
                lizardBreedParams.neckStiffness = 0.37f;
                lizardBreedParams.jawOpenAngle = 150f;
                lizardBreedParams.jawOpenLowerJawFac = 0.7666667f;
                lizardBreedParams.jawOpenMoveJawsApart = 25f;
                // A fresh int array of length five, so all five head graphic entries are zero.
                lizardBreedParams.headGraphics = new int[5];
                lizardBreedParams.framesBetweenLookFocusChange = 20;
                lizardBreedParams.tamingDifficulty = 6f;
                template.movementBasedVision = 0.3f;
                template.waterPathingResistance = 3f;
                // Copies danger so the template's player danger rating equals the 0.6 set above.
                template.dangerousToPlayer = lizardBreedParams.danger;
                template.doPreBakedPathing = false;
                template.requireAImap = true;
                // The green lizard template is fetched from StaticWorld here, so it must already
                // be registered when this breed is built.
                template.preBakedPathingAncestor = StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.GreenLizard);
                return template;
            }
            return orig(type, lizardAncestor, pinkTemplate, blueTemplate, greenTemplate);
        };
        // Seeding from the creature ID makes the effect colour reproducible: the same ID always
        // yields the same colour. The previous Random state is saved before seeding and restored
        // afterwards.
        On.Lizard.ctor += (orig, self, abstractCreature, world) =>
        {
            orig(self, abstractCreature, world);
            if (self.Template.type == CreatureTemplateType.ClockLizard)
            {
                Random.State state = Random.state;
                Random.InitState(abstractCreature.ID.RandomSeed);
                // Saturation is fixed at 0.3, while hue is based on 0.58 and lightness on 0.8,
                // each given a random variation from the seeded generator.
                self.effectColor = RWCustom.Custom.HSL2RGB(RWCustom.Custom.WrappedRandomVariation(0.58f, 0.08f, 0.6f), 0.3f, RWCustom.Custom.ClampedRandomVariation(0.8f, 0.15f, 0.1f));
                Random.state = state;
            }
        };
        // Appends cosmetics after the existing extra sprites, again seeding from the creature ID
        // so a given lizard gets the same set each time its graphics are built.
        On.LizardGraphics.ctor += (orig, self, ow) =>
        {
            orig(self, ow);
            if (self.lizard.Template.type == CreatureTemplateType.ClockLizard)
            {
                Random.State state = Random.state;
                Random.InitState(self.lizard.abstractCreature.ID.RandomSeed);
                int spriteIndex = self.startOfExtraSprites + self.extraSprites;
                // AddCosmetic returns the next free sprite index, which each following call must
                // use; antennae are always added, long head scales on a roll below 0.2 and tail
                // gecko scales on a roll below 0.3.
                spriteIndex = self.AddCosmetic(spriteIndex, new LizardCosmetics.Antennae(self, spriteIndex));
                if (Random.value < 0.2f)
                    spriteIndex = self.AddCosmetic(spriteIndex, new LizardCosmetics.LongHeadScales(self, spriteIndex));
                if (Random.value < 0.3f)
                    spriteIndex = self.AddCosmetic(spriteIndex, new LizardCosmetics.TailGeckoScales(self, spriteIndex));
                Random.state = state;
            }
        };
    }
}

/// <summary>
/// Fisobs description of the breed: icon, costs, sandbox unlock and relationships, with template
/// creation routed through the breed hook above.
/// </summary>
sealed class ClockLizardCritob : Critob
{
    public ClockLizardCritob() : base(CreatureTemplateType.ClockLizard)
    {
        // The icon colour matches the breed's standardColor.
        Icon = new SimpleIcon("Kill_Standard_Lizard", new Color(0.854f, 0.611f, 0.0858f)); ;
        LoadedPerformanceCost = 100f;
        SandboxPerformanceCost = new SandboxPerformanceCost(0.5f, 0.5f);
        RegisterUnlock(KillScore.Configurable(6), SandboxUnlockID.ClockLizard);
        // Runs in the constructor, before CreateTemplate can be called on this instance, so the
        // breed hook is in place when the template is built.
        Hooks.Apply();
    }

    public override int ExpeditionScore() => 6;

    /// <summary>
    /// Dev tools show this creature as a white marker labelled with the short name below.
    /// </summary>
    public override Color DevtoolsMapColor(AbstractCreature acrit) => Color.white;

    public override string DevtoolsMapName(AbstractCreature acrit) => "ClL";

    /// <summary>
    /// World files may refer to the creature by this alias.
    /// </summary>
    public override IEnumerable<string> WorldFileAliases() => new[] { "clocklizard" };

    public override IEnumerable<Category> DevtoolsRoomAttraction() => new[] { Category.Lizards, Category.LikesInside };

    /// <summary>
    /// Passes this breed's type into BreedTemplate, which the hook redirects to a modified green
    /// lizard template.
    /// </summary>
    public override CreatureTemplate CreateTemplate() => LizardBreeds.BreedTemplate(Type, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.LizardTemplate));

    /// <summary>
    /// Declares how this breed relates to others and how others relate to it; the float after each
    /// type is the intensity, for example full fear of king vultures at 1 and only 0.025 interest
    /// in tube worms as food.
    /// </summary>
    public override void EstablishRelationships()
    {
        Relationships R = new(Type);

        R.Rivals(CreatureTemplate.Type.LizardTemplate, 0.1f);
        R.HasDynamicRelationship(CreatureTemplate.Type.Slugcat, 0.5f);
        R.Fears(CreatureTemplate.Type.Vulture, 0.9f);
        R.Fears(CreatureTemplate.Type.KingVulture, 1f);
        R.Eats(CreatureTemplate.Type.TubeWorm, 0.025f);
        R.Eats(CreatureTemplate.Type.Scavenger, 0.8f);
        R.Eats(CreatureTemplate.Type.CicadaA, 0.05f);
        R.Eats(CreatureTemplate.Type.LanternMouse, 0.3f);
        R.Eats(CreatureTemplate.Type.BigSpider, 0.35f);
        R.Eats(CreatureTemplate.Type.EggBug, 0.45f);
        R.Eats(CreatureTemplate.Type.JetFish, 0.1f);
        R.Fears(CreatureTemplate.Type.BigEel, 1f);
        R.Eats(CreatureTemplate.Type.Centipede, 0.8f);
        R.Eats(CreatureTemplate.Type.BigNeedleWorm, 0.25f);
        R.Fears(CreatureTemplate.Type.DaddyLongLegs, 1f);
        R.Eats(CreatureTemplate.Type.SmallNeedleWorm, 0.3f);
        R.Eats(CreatureTemplate.Type.DropBug, 0.2f);
        R.Fears(CreatureTemplate.Type.RedCentipede, 0.9f);
        R.Fears(CreatureTemplate.Type.TentaclePlant, 0.2f);
        R.Eats(CreatureTemplate.Type.Hazer, 0.15f);
        // From here the entries set the other creatures' side: how strongly they fear or prey on
        // this breed.
        R.FearedBy(CreatureTemplate.Type.LanternMouse, 0.7f);
        R.EatenBy(CreatureTemplate.Type.Vulture, 0.5f);
        R.FearedBy(CreatureTemplate.Type.CicadaA, 0.3f);
        R.FearedBy(CreatureTemplate.Type.JetFish, 0.2f);
        R.FearedBy(CreatureTemplate.Type.Slugcat, 1f);
        R.FearedBy(CreatureTemplate.Type.Scavenger, 0.5f);
        R.EatenBy(CreatureTemplate.Type.BigSpider, 0.3f);
        R.EatenBy(CreatureTemplate.Type.DaddyLongLegs, 1f);
    }

    /// <summary>
    /// Realized instances are ordinary Lizard objects, so their behaviour comes from the template
    /// and the type-gated hooks.
    /// </summary>
    public override ArtificialIntelligence CreateRealizedAI(AbstractCreature acrit) => new LizardAI(acrit, acrit.world);

    public override Creature CreateRealizedCreature(AbstractCreature acrit) => new Lizard(acrit, acrit.world);

    public override CreatureState CreateState(AbstractCreature acrit) => new LizardState(acrit);

    /// <summary>
    /// No resources are loaded for this breed.
    /// </summary>
    public override void LoadResources(RainWorld rainWorld)
    {
    }

    /// <summary>
    /// Arena falls back to the green lizard type for this breed.
    /// </summary>
    public override CreatureTemplate.Type ArenaFallback() => CreatureTemplate.Type.GreenLizard;

}
