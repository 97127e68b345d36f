// Stands in for the game's Lizard, LizardAI, LizardState, LizardBreeds, LizardBreedParams and LizardVoice (plain stand-in).
using UnityEngine;

public partial class Lizard : Creature
{
    public Color effectColor;
    public LizardVoice voice;

    public Lizard(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        On.Lizard.ctor_Run(this, abstractCreature, world, (self, ac, w) =>
        {
            // The default body gives every lizard three identical chunks and a voice; the game's
            // Lizard sizes its chunks from the breed parameters and sets up far more.
            self.bodyChunks = new[] { new BodyChunk(self, 0, default, 8f, 0.3f), new BodyChunk(self, 1, default, 8f, 0.3f), new BodyChunk(self, 2, default, 8f, 0.3f) };
            self.bodyChunkConnections = new BodyChunkConnection[0];
            self.voice = new LizardVoice(self);
        });
    }
}

public partial class LizardAI : ArtificialIntelligence
{
    public LizardAI(AbstractCreature creature, World world) : base(creature, world) { }
}

public partial class LizardState : HealthState
{
    public LizardState(AbstractCreature creature) : base(creature) { }
}

public partial class LizardVoice
{
    public Lizard lizard;
    public LizardVoice(Lizard lizard) { this.lizard = lizard; }
    /// <summary>
    /// Gives SoundID.None here unless hooked, while the game picks a sound that depends on the
    /// lizard's breed.
    /// </summary>
    public SoundID GetMyVoiceTrigger() => On.LizardVoice.GetMyVoiceTrigger_Run(this, self => SoundID.None);
}

public partial class LizardBreedParams : BreedParameters
{
    public CreatureTemplate.Type template;
    public SpeedMultiplier[] terrainSpeeds = new SpeedMultiplier[6];
    public Color standardColor;
    public int[] headGraphics;
    public int biteDelay, regainFootingCounter, wiggleDelay, idleCounterSubtractWhenCloseToIdlePos, preLoungeCrouch, loungeMaximumFrames,
        loungePropulsionFrames, loungeDelay, postLoungeStun, limbGripDelay, tailSegments, framesBetweenLookFocusChange;
    public bool canExitLounge, canExitLoungeWarmUp, smoothenLegMovement;
    public float baseSpeed, biteInFront, biteRadBonus, biteHomingSpeed, biteChance, attemptBiteRadius, getFreeBiteChance, biteDamage, biteDamageChance,
        toughness, stunToughness, bodyMass, bodySizeFac, floorLeverage, maxMusclePower, wiggleSpeed, bodyStiffnes, swimSpeed, danger,
        aggressionCurveExponent, headShieldAngle, findLoungeDirection, loungeDistance, preLoungeCrouchMovement, loungeSpeed, loungeJumpyness,
        riskOfDoubleLoungeDelay, loungeTendensy, perfectVisionAngle, periferalVisionAngle, biteDominance, limbSize, stepLength, liftFeet, feetDown,
        noGripSpeed, limbSpeed, limbQuickness, legPairDisplacement, walkBob, tailStiffness, tailStiffnessDecline, tailLengthFactor,
        tailColorationStart, tailColorationExponent, headSize, neckStiffness, jawOpenAngle, jawOpenLowerJawFac, jawOpenMoveJawsApart, tamingDifficulty;

    public LizardBreedParams(CreatureTemplate.Type template) { this.template = template; }

    public partial struct SpeedMultiplier
    {
        public float speed, horizontal, up, down;
        public SpeedMultiplier(float speed, float horizontal, float up, float down) { this.speed = speed; this.horizontal = horizontal; this.up = up; this.down = down; }
    }
}

public static partial class LizardBreeds
{
    /// <summary>
    /// Without hooks the stub returns a bare template whose breed parameters are all left at their
    /// defaults, unlike the game, which fills in every parameter and relationship for the breed.
    /// </summary>
    public static CreatureTemplate BreedTemplate(CreatureTemplate.Type type, CreatureTemplate lizardAncestor, CreatureTemplate pinkTemplate = null, CreatureTemplate blueTemplate = null, CreatureTemplate greenTemplate = null)
        => On.LizardBreeds.BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate_Run(type, lizardAncestor, pinkTemplate, blueTemplate, greenTemplate,
            (t, a, p, b, g) => new CreatureTemplate(t) { breedParameters = new LizardBreedParams(t), preBakedPathingAncestor = a, ancestor = a });
}

namespace On
{
    public static partial class Lizard
    {
        public delegate void orig_ctor(global::Lizard self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Lizard self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Lizard self, global::AbstractCreature a, global::World w, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, a, w);
    }

    public static partial class LizardVoice
    {
        public delegate global::SoundID orig_GetMyVoiceTrigger(global::LizardVoice self);
        public delegate global::SoundID hook_GetMyVoiceTrigger(orig_GetMyVoiceTrigger orig, global::LizardVoice self);
        public static event hook_GetMyVoiceTrigger GetMyVoiceTrigger;
        internal static global::SoundID GetMyVoiceTrigger_Run(global::LizardVoice self, orig_GetMyVoiceTrigger body)
            => HookChain.Build(GetMyVoiceTrigger, body, (h, n) => s => h(n, s))(self);
    }

    public static partial class LizardBreeds
    {
        public delegate global::CreatureTemplate orig_BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate(global::CreatureTemplate.Type type, global::CreatureTemplate lizardAncestor, global::CreatureTemplate pinkTemplate, global::CreatureTemplate blueTemplate, global::CreatureTemplate greenTemplate);
        public delegate global::CreatureTemplate hook_BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate(orig_BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate orig, global::CreatureTemplate.Type type, global::CreatureTemplate lizardAncestor, global::CreatureTemplate pinkTemplate, global::CreatureTemplate blueTemplate, global::CreatureTemplate greenTemplate);
        public static event hook_BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate;
        internal static global::CreatureTemplate BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate_Run(global::CreatureTemplate.Type type, global::CreatureTemplate a, global::CreatureTemplate p, global::CreatureTemplate b, global::CreatureTemplate g, orig_BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate body)
            => HookChain.Build(BreedTemplate_Type_CreatureTemplate_CreatureTemplate_CreatureTemplate_CreatureTemplate, body, (h, n) => (t, w, x, y, z) => h(n, t, w, x, y, z))(type, a, p, b, g);
    }
}
