/*
 * Keeps one DesiccationData record of per-player state for each Player in a ConditionalWeakTable,
 * built lazily the first time Desert() is called on that player. The constructor sorts the player
 * by slugcat name into the desert group and the Dreamer. The remaining fields are plain mutable
 * timers, sprite indices, colours and flags. PlayerExtension adds shorthand lookups, including
 * out-parameter variants that return the record along with the classification.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Desiccation.Extensions;

public class DesiccationData
{
    /// <summary>
    /// SandCat is true for any of the four listed slugcats and Drmr only for Dreamer; both are
    /// readonly, so the classification is fixed for the life of the record. The player is held
    /// through a WeakReference, so this record does not keep it alive.
    /// </summary>
    public DesiccationData(Player player)
    {
        SandCat = player.slugcatStats.name == Enums.Slugcat.Dreamer
               || player.slugcatStats.name == Enums.Slugcat.Trailblazer
               || player.slugcatStats.name == Enums.Slugcat.Viper
               || player.slugcatStats.name == Enums.Slugcat.Oracle;
        Drmr = player.slugcatStats.name == Enums.Slugcat.Dreamer;
        playerRef = new WeakReference<Player>(player);
    }

    public WeakReference<Player> playerRef;
    public WeakReference<RoomCamera> rcamRef;

    public readonly bool SandCat;
    public readonly bool Drmr;
    public readonly bool Trbzr;

    public float eyeAlpha = 0; // Alpha
    public float eyeBaseAlpha = 1f;    
    public float lastEyeAlpha = 0; // Prev Alpha
    public int counter = 0;
    
    public int DreamerEye = 0; //Dreamer Timers
    public bool canJumpAgain = false;

    public float burn = 0;
    public float speed = 0;

    public Vector2 PrevHeadRotation { get; set; }
    public static float earX;
    public static float earY; //Trailblazer Timers
    public int EarLFlipDirection = 0;
    public int EarRFlipDirection = 0;
    public int timer = 0;
    public bool hasRainCalled = false;
    public bool returnRain = false;
    /// <summary>
    /// These copy the static earX and earY as they stand when the instance is constructed, so later
    /// changes to the statics do not move existing offsets; with the statics unassigned both
    /// offsets start at (0, 0).
    /// </summary>
    public Vector2 offsetR = new Vector2(earX, earY);
    public Vector2 offsetL = new Vector2(-earX, earY);
    public int FirstSprite;
    public int EarLSprite;
    public int EarRSprite;
    public TailSegment[] EarR;
    public TailSegment[] EarL;
    public Vector2 EarLAttachPos;
    public Vector2 EarRAttachPos;
    public bool dashing = false;
    public int dashTimer = 0;

    /// <summary>
    /// Lerp with t = 1 returns its end point, so the red hue passed to Decimal is 1.02 and the blue
    /// is hue 0.3, saturation 0.35, lightness 0.4.
    /// </summary>
    public UnityEngine.Color DrencherRed = RWCustom.Custom.HSL2RGB(RWCustom.Custom.Decimal(Mathf.Lerp(0.9f, 1.02f, 1f)), 1f, 0.4f); //Trbzr PBH Colours
    public UnityEngine.Color DrencherBlue = RWCustom.Custom.HSL2RGB(Mathf.Lerp(0.6f, 0.3f, 1f), Mathf.Lerp(1f, 0.35f, 1f), 0.4f);
    public int GillSprite;
    public int tongueCounter = 0;
    public int DreamerMark = 0; //Dreamer Mark
    public float haloJumpCount = 0; //Trbzr Halo
    public bool isJudge = true;
    public bool uhhh = false;
    public int jumpRepeatCooldown = 0;
    public int tongueSprite;
    public bool holdingSomething;
    public int spriteCount;
    public int holoCount;
    public float haloDrain = 0; // Drain counter for Halo
    public int jumpCap = 0; //Jump Calculator
    public float dreamerJumpDropLock;
    public float dreamerJumpCooldown;
    public float dreamerJumpCounter;
    public bool dreamerJumped;
    public UnityEngine.Color venomColour = RWCustom.Custom.HSL2RGB(0.2543f, 0.7f, 0.6f); //PBH Halo Colour   
    public float drencherFade = 0; //Trbzr Death
    public int justiceHaloStart = 0; //Trbzr Death
    public int justiceTentacleStart = 0; //Trbzr Justice
    public SharedPhysics.TerrainCollisionData ScratchTerrainCollisionData { get; } = new SharedPhysics.TerrainCollisionData();
    public Vector2[,] Scarf { get; } = new Vector2[6, 6];
    public Vector2[,] Tail { get; } = new Vector2[6, 6]; // Trailblazer new tail
    public UnityEngine.Color ScarfColor { get; } = new UnityEngine.Color(0.4f, 0f, 0f); // Drencher Scarf colour
    public UnityEngine.Color EyeColor = new UnityEngine.Color(0.6294118f, 0.4647059f, 0.2843137f); // Drencher Eyes colour
    public UnityEngine.Color PorlColor { get; } = new UnityEngine.Color(0.108f, 0.0985f, 0.0985f); //Porlefton Fur Colour
    public bool pearlcheck = false; //Porlefton pearlcheck
    public int ScarfPorl = 0;
    public int SpinesCount = 0; //Porlefton Spines setup
    public int LeftArm = 0; //Trbzr Arms
    public int RightArm = 0;
    public int venomCooldown = 0;
    public int collapseCount = 0;
    public int collapseCountViper = 0;
    public int collapseHideArms = 0;
    public int ScarfSprite { get; set; }

    public bool maskHeld = false;
    public bool kingHeld = false;

    public float Cooldown;
    public int KarmicAttunement;
    public bool SafetyCrouching;

    public float scarfX = 7f;
    public float scarfY = 2.5f;

    public Color markcolor; // Dreamer Body Colouring
    public static float hue1 = .24f;
    public static float hue2 = .33f;//Drencher Body Colour End Point
    /// <summary>
    /// Drawn once per instance as hue1 + (hue2 - hue1) * Random.value; a random value of 0.5 gives
    /// 0.24 + 0.09 * 0.5 = 0.285, and results stay within [0.24, 0.33] while the statics keep these
    /// values.
    /// </summary>
    public float changedhue = Mathf.Lerp(hue1, hue2, UnityEngine.Random.value); // Drencher Body Colour Lerps

    /// <summary>
    /// Null grasps are skipped by the ?. check. Any held VultureMask sets maskHeld, and one whose
    /// maskGfx reports ScavKing also sets kingHeld; this method only ever sets the flags to true,
    /// so a true value from an earlier call remains.
    /// </summary>
    public void KingCheck(Player self) {
        for (int i = 0; i < self.grasps.Length; i++) {
            if (self.grasps[i]?.grabbed is VultureMask && (self.grasps[i].grabbed as VultureMask).maskGfx.ScavKing) {
                maskHeld = true;
                kingHeld = true;
            }
            if (self.grasps[i]?.grabbed is VultureMask) {
                maskHeld = true;
            }
        }
    }

    public void KarmaCalculation(Player player) {
        KarmicAttunement = player.Karma;
    }

    public bool EchoReborn = false; //Drencher Echo/Devestated

    /// <summary>
    /// Reads the value copied by KarmaCalculation, so that method has to run first for the current
    /// karma to count; karma 9 gives true, anything else false.
    /// </summary>
    public void EchoCheck(Player player) {
        if (KarmicAttunement == 9) { EchoReborn = true; }
        else { EchoReborn = false; }
    }
}

public static class PlayerExtension
{
    /// <summary>
    /// Player keys are held weakly: GetValue builds exactly one record per Player on first request,
    /// and the entry goes away when that Player is collected.
    /// </summary>
    private static readonly ConditionalWeakTable<Player, DesiccationData> _cwt = new();
    public static DesiccationData Desert(this Player player) => _cwt.GetValue(player, _ => new(player));

    /// <summary>
    /// Yields null once the target has been collected, so callers need to check the result.
    /// </summary>
    public static Player Get(this WeakReference<Player> weakRef) {
        weakRef.TryGetTarget(out Player player);
        return player;
    }

    /// <summary>
    /// Null when the graphics module is missing or is not a PlayerGraphics.
    /// </summary>
    public static PlayerGraphics PlayerGraphics(this Player player) => player.graphicsModule as PlayerGraphics;

    public static bool IsDesertCat(this Player player) => player.Desert().SandCat;
    public static bool IsDesertCat(this Player player, out DesiccationData desert) {
        desert = player.Desert();
        return desert.SandCat;
    }

    public static bool IsDreamer(this Player player) => player.Desert().Drmr;
    public static bool IsDreamer(this Player player, out DesiccationData desert) {
        desert = player.Desert();
        return desert.Drmr;
    }
}
