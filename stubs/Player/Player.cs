// Stands in for the game's Player (plain stand-in: fields and least-behaviour methods) and its On.Player hooks.
using UnityEngine;

public partial class Player : Creature
{
    public partial class AnimationIndex : ExtEnum<AnimationIndex>
    {
        public AnimationIndex(string value, bool register = false) : base(value, register) { }
        public static readonly AnimationIndex None = new AnimationIndex("None", true);
        public static readonly AnimationIndex CrawlTurn = new AnimationIndex("CrawlTurn", true);
        public static readonly AnimationIndex BellySlide = new AnimationIndex("BellySlide", true);
        public static readonly AnimationIndex ClimbOnBeam = new AnimationIndex("ClimbOnBeam", true);
        public static readonly AnimationIndex HangFromBeam = new AnimationIndex("HangFromBeam", true);
        public static readonly AnimationIndex GetUpOnBeam = new AnimationIndex("GetUpOnBeam", true);
        public static readonly AnimationIndex BeamTip = new AnimationIndex("BeamTip", true);
        public static readonly AnimationIndex CorridorTurn = new AnimationIndex("CorridorTurn", true);
        public static readonly AnimationIndex Flip = new AnimationIndex("Flip", true);
        public static readonly AnimationIndex RocketJump = new AnimationIndex("RocketJump", true);
        public static readonly AnimationIndex ZeroGSwim = new AnimationIndex("ZeroGSwim", true);
        public static readonly AnimationIndex ZeroGPoleGrab = new AnimationIndex("ZeroGPoleGrab", true);
        public static readonly AnimationIndex VineGrab = new AnimationIndex("VineGrab", true);
        public static readonly AnimationIndex AntlerClimb = new AnimationIndex("AntlerClimb", true);
    }

    public partial class BodyModeIndex : ExtEnum<BodyModeIndex>
    {
        public BodyModeIndex(string value, bool register = false) : base(value, register) { }
        public static readonly BodyModeIndex Default = new BodyModeIndex("Default", true);
        public static readonly BodyModeIndex Dead = new BodyModeIndex("Dead", true);
        public static readonly BodyModeIndex Crawl = new BodyModeIndex("Crawl", true);
        public static readonly BodyModeIndex CorridorClimb = new BodyModeIndex("CorridorClimb", true);
        public static readonly BodyModeIndex ClimbIntoShortCut = new BodyModeIndex("ClimbIntoShortCut", true);
        public static readonly BodyModeIndex WallClimb = new BodyModeIndex("WallClimb", true);
        public static readonly BodyModeIndex ClimbingOnBeam = new BodyModeIndex("ClimbingOnBeam", true);
        public static readonly BodyModeIndex Swimming = new BodyModeIndex("Swimming", true);
        public static readonly BodyModeIndex ZeroG = new BodyModeIndex("ZeroG", true);
    }

    public partial class ObjectGrabability : ExtEnum<ObjectGrabability>
    {
        public ObjectGrabability(string value, bool register = false) : base(value, register) { }
        public static readonly ObjectGrabability CantGrab = new ObjectGrabability("CantGrab", true);
        public static readonly ObjectGrabability OneHand = new ObjectGrabability("OneHand", true);
        public static readonly ObjectGrabability BigOneHand = new ObjectGrabability("BigOneHand", true);
        public static readonly ObjectGrabability TwoHands = new ObjectGrabability("TwoHands", true);
        public static readonly ObjectGrabability Drag = new ObjectGrabability("Drag", true);
    }

    public partial class Tongue
    {
        public partial class Mode : ExtEnum<Mode>
        {
            public Mode(string value, bool register = false) : base(value, register) { }
            public static readonly Mode Retracted = new Mode("Retracted", true);
            public static readonly Mode ShootingOut = new Mode("ShootingOut", true);
            public static readonly Mode AttachedToTerrain = new Mode("AttachedToTerrain", true);
            public static readonly Mode AttachedToObject = new Mode("AttachedToObject", true);
            public static readonly Mode Retracting = new Mode("Retracting", true);
        }

        public Player player;
        public int tongueNum;
        public Mode mode = Mode.Retracted;
        public Rope rope = new Rope();
        public float idealRopeLength = 150f, baseIdealRopeLength = 150f, minRopeLength = 50f, maxRopeLength = 200f;
        public bool Attached => mode == Mode.AttachedToTerrain || mode == Mode.AttachedToObject;
        public bool Free => mode == Mode.ShootingOut || mode == Mode.Retracting;

        public Tongue(Player player, int tongueNum)
        {
            On.Player.Tongue.ctor_Run(this, player, tongueNum, (self, p, n) => { self.player = p; self.tongueNum = n; });
        }

        /// <summary>
        /// Ignores dir and only changes mode; the game's tongue also launches toward that
        /// direction.
        /// </summary>
        public void Shoot(Vector2 dir) { mode = Mode.ShootingOut; }
        public void Release() => On.Player.Tongue.Release_Run(this, self => self.mode = Mode.Retracting);
    }

    public partial struct InputPackage
    {
        public int x, y;
        public bool jmp, pckp, thrw;
        public bool AnyDirectionalInput => x != 0 || y != 0;
    }

    public SlugcatStats slugcatStats;
    public SlugcatStats.Name SlugCatClass;
    public AnimationIndex animation = AnimationIndex.None;
    public BodyModeIndex bodyMode = BodyModeIndex.Default;
    public Tongue tongue;
    public Player onBack;
    public InputPackage[] input = new InputPackage[10];
    public float[] dynamicRunSpeed = new float[2];
    public Vector2? feetStuckPos;
    public PlayerSessionRecord SessionRecord;
    public string lastPingRegion = "";
    public int Karma, flipDirection = 1, canJump, wantToJump, dontGrabStuff, eatMeat, maulTimer, mushroomCounter, noGrabCounter, rollCounter, sleepCounter,
        forceSleepCounter, cantBeGrabbedCounter, gourmandAttackNegateTime, timeSinceInCorridorMode, scavengerImmunity, pyroJumpCounter, pyroJumpDropLock, blink;
    public float Adrenaline, customPlayerGravity = 0.9f, jumpBoost, lastGroundY, pyroJumpCooldown;
    public bool isSlugpup, isNPC, standing, corridorDrop, monkAscension, glowing, submerged;

    public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        On.Player.ctor_Run(this, abstractCreature, world, (self, ac, w) =>
        {
            if (!(ac.state is PlayerState)) ac.state = new PlayerState(ac, 0, w?.game?.StoryCharacter, false);
            self.SlugCatClass = self.playerState.slugcatCharacter ?? w?.game?.StoryCharacter;
            self.slugcatStats = new SlugcatStats(self.SlugCatClass, false);
            self.bodyChunks = new[] { new BodyChunk(self, 0, default, 9f, 0.315f), new BodyChunk(self, 1, default, 8f, 0.315f) };
            self.grasps = new Creature.Grasp[2];
            self.Karma = (w?.game?.session as StoryGameSession)?.saveState.deathPersistentSaveData.karma ?? 0;
            self.gravity = 0.9f;
        });
    }

    public PlayerState playerState => abstractCreature.state as PlayerState;
    public int FoodInStomach => playerState.foodInStomach;
    public int MaxFoodInStomach => slugcatStats.maxFood;
    public bool Malnourished => slugcatStats.malnourished;
    public bool Sleeping => sleepCounter != 0;

    public void SubtractFood(int sub) => playerState.foodInStomach = Mathf.Max(0, playerState.foodInStomach - sub);
    public bool HeavyCarry(PhysicalObject obj) => Grabability(obj) == ObjectGrabability.TwoHands || Grabability(obj) == ObjectGrabability.Drag;
    public void ObjectEaten(IPlayerEdible edible) => SessionRecord?.AddEat(edible as PhysicalObject);
    public void SaintStagger(int duration) => Stun(duration);
    /// <summary>
    /// Only dies here; the game's version also makes an explosion.
    /// </summary>
    public void PyroDeath() => Die();
    public void Blink(int blink) => this.blink = Mathf.Max(this.blink, blink);
    public void JollyInputUpdate() { }
    public void JollyPointUpdate() { }
    public void SuperHardSetPosition(Vector2 pos) { foreach (var c in bodyChunks) { c.HardSetPosition(pos); c.vel = default; } }
    public void SwitchGrasps(int fromGrasp, int toGrasp)
    {
        (grasps[fromGrasp], grasps[toGrasp]) = (grasps[toGrasp], grasps[fromGrasp]);
        if (grasps[fromGrasp] != null) grasps[fromGrasp].graspUsed = fromGrasp;
        if (grasps[toGrasp] != null) grasps[toGrasp].graspUsed = toGrasp;
    }

    public override void Update(bool eu) => On.Player.Update_Run(this, eu, (self, e) => self.UpdateBase(e));
    void UpdateBase(bool eu)
    {
        wantToJump = input[0].jmp && !input[1].jmp ? 5 : Mathf.Max(0, wantToJump - 1);
        base.Update(eu);
    }

    /// <summary>
    /// These three are empty here, so without hooks no movement, body mode or MoreSlugcats updates
    /// run, unlike in the game.
    /// </summary>
    public void MovementUpdate(bool eu) => On.Player.MovementUpdate_Run(this, eu, (self, e) => { });
    public void UpdateBodyMode() => On.Player.UpdateBodyMode_Run(this, self => { });
    public void UpdateMSC() => On.Player.UpdateMSC_Run(this, self => { });
    /// <summary>
    /// Sets fixed upward velocities (8 and 7) whatever the animation or body mode, where the game's
    /// jump varies with both.
    /// </summary>
    public void Jump() => On.Player.Jump_Run(this, self => { self.canJump = 0; self.bodyChunks[0].vel.y = 8f; self.bodyChunks[1].vel.y = 7f; });
    public bool CanEatMeat(Creature crit) => On.Player.CanEatMeat_Run(this, crit, (self, c) => c.dead && !(c is Player));
    public bool CanIPickThisUp(PhysicalObject obj) => On.Player.CanIPickThisUp_Run(this, obj, (self, o) => self.Grabability(o) != ObjectGrabability.CantGrab && !(o is Weapon w && w.mode == Weapon.Mode.StuckInWall));
    public bool CanMaulCreature(Creature crit) => On.Player.CanMaulCreature_Run(this, crit, (self, c) => SlugcatStats.SlugcatCanMaul(self.SlugCatClass) && !(c is Player));
    /// <summary>
    /// Only four cases here (dead creatures drag, live ones cannot be grabbed, spears are big
    /// one-hand, all else one-hand), where the game gives each object type its own grabability.
    /// </summary>
    public ObjectGrabability Grabability(PhysicalObject obj) => On.Player.Grabability_Run(this, obj, (self, o) => o is Creature c ? (c.dead ? ObjectGrabability.Drag : ObjectGrabability.CantGrab) : o is Spear ? ObjectGrabability.BigOneHand : ObjectGrabability.OneHand);
    public bool IsObjectThrowable(PhysicalObject obj) => On.Player.IsObjectThrowable_Run(this, obj, (self, o) => !(o is Creature));
    /// <summary>
    /// Empty here; the game adjusts the thrown spear, for example its damage, by slugcat.
    /// </summary>
    public void ThrownSpear(Spear spear) => On.Player.ThrownSpear_Run(this, spear, (self, s) => { });
    /// <summary>
    /// This and EatMeatUpdate are empty here; in the game mauling harms the held creature and
    /// eating takes meat and food over time.
    /// </summary>
    public void MaulingUpdate(int graspIndex) => On.Player.MaulingUpdate_Run(this, graspIndex, (self, g) => { });
    public void EatMeatUpdate(int graspIndex) => On.Player.EatMeatUpdate_Run(this, graspIndex, (self, g) => { });
    public void AddFood(int add) => On.Player.AddFood_Run(this, add, (self, a) => self.playerState.foodInStomach = Mathf.Min(self.MaxFoodInStomach, self.FoodInStomach + a));
    /// <summary>
    /// This and the next check are always false unless a hook changes them, while the game decides
    /// per creature.
    /// </summary>
    public bool IsCreatureLegalToHoldWithoutStun(Creature grabCheck) => On.Player.IsCreatureLegalToHoldWithoutStun_Run(this, grabCheck, (self, c) => false);
    public bool IsCreatureImmuneToPlayerGrabStun(Creature grabCheck) => On.Player.IsCreatureImmuneToPlayerGrabStun_Run(this, grabCheck, (self, c) => false);
    public int FreeHand() => On.Player.FreeHand_Run(this, self => System.Array.IndexOf(self.grasps, null));
    public bool SaintTongueCheck() => On.Player.SaintTongueCheck_Run(this, self => self.SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint && self.tongue != null && self.tongue.mode == Tongue.Mode.Retracted);
    public override void Die() => On.Player.Die_Run(this, self => self.DieBase());
    void DieBase() => base.Die();
    public void Grabbed(Creature.Grasp grasp) => On.Player.Grabbed_Run(this, grasp, (self, g) => self.grabbedBy.Add(g));
    public void Collide(PhysicalObject otherObject, int myChunk, int otherChunk) => On.Player.Collide_Run(this, otherObject, myChunk, otherChunk, (self, o, m, c) => { });
}

namespace On
{
    public static partial class Player
    {
        public delegate void orig_ctor(global::Player self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Player self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Player self, global::AbstractCreature a, global::World w, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, a, w);

        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static event hook_Update Update;
        internal static void Update_Run(global::Player self, bool eu, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => (s, e) => h(n, s, e))(self, eu);

        public delegate void orig_MovementUpdate(global::Player self, bool eu);
        public delegate void hook_MovementUpdate(orig_MovementUpdate orig, global::Player self, bool eu);
        public static event hook_MovementUpdate MovementUpdate;
        internal static void MovementUpdate_Run(global::Player self, bool eu, orig_MovementUpdate body)
            => HookChain.Build(MovementUpdate, body, (h, n) => (s, e) => h(n, s, e))(self, eu);

        public delegate void orig_UpdateBodyMode(global::Player self);
        public delegate void hook_UpdateBodyMode(orig_UpdateBodyMode orig, global::Player self);
        public static event hook_UpdateBodyMode UpdateBodyMode;
        internal static void UpdateBodyMode_Run(global::Player self, orig_UpdateBodyMode body)
            => HookChain.Build(UpdateBodyMode, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_UpdateMSC(global::Player self);
        public delegate void hook_UpdateMSC(orig_UpdateMSC orig, global::Player self);
        public static event hook_UpdateMSC UpdateMSC;
        internal static void UpdateMSC_Run(global::Player self, orig_UpdateMSC body)
            => HookChain.Build(UpdateMSC, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Jump(global::Player self);
        public delegate void hook_Jump(orig_Jump orig, global::Player self);
        public static event hook_Jump Jump;
        internal static void Jump_Run(global::Player self, orig_Jump body)
            => HookChain.Build(Jump, body, (h, n) => s => h(n, s))(self);

        public delegate bool orig_CanEatMeat(global::Player self, global::Creature crit);
        public delegate bool hook_CanEatMeat(orig_CanEatMeat orig, global::Player self, global::Creature crit);
        public static event hook_CanEatMeat CanEatMeat;
        internal static bool CanEatMeat_Run(global::Player self, global::Creature crit, orig_CanEatMeat body)
            => HookChain.Build(CanEatMeat, body, (h, n) => (s, c) => h(n, s, c))(self, crit);

        public delegate bool orig_CanIPickThisUp(global::Player self, global::PhysicalObject obj);
        public delegate bool hook_CanIPickThisUp(orig_CanIPickThisUp orig, global::Player self, global::PhysicalObject obj);
        public static event hook_CanIPickThisUp CanIPickThisUp;
        internal static bool CanIPickThisUp_Run(global::Player self, global::PhysicalObject obj, orig_CanIPickThisUp body)
            => HookChain.Build(CanIPickThisUp, body, (h, n) => (s, o) => h(n, s, o))(self, obj);

        public delegate bool orig_CanMaulCreature(global::Player self, global::Creature crit);
        public delegate bool hook_CanMaulCreature(orig_CanMaulCreature orig, global::Player self, global::Creature crit);
        public static event hook_CanMaulCreature CanMaulCreature;
        internal static bool CanMaulCreature_Run(global::Player self, global::Creature crit, orig_CanMaulCreature body)
            => HookChain.Build(CanMaulCreature, body, (h, n) => (s, c) => h(n, s, c))(self, crit);

        public delegate global::Player.ObjectGrabability orig_Grabability(global::Player self, global::PhysicalObject obj);
        public delegate global::Player.ObjectGrabability hook_Grabability(orig_Grabability orig, global::Player self, global::PhysicalObject obj);
        public static event hook_Grabability Grabability;
        internal static global::Player.ObjectGrabability Grabability_Run(global::Player self, global::PhysicalObject obj, orig_Grabability body)
            => HookChain.Build(Grabability, body, (h, n) => (s, o) => h(n, s, o))(self, obj);

        public delegate bool orig_IsObjectThrowable(global::Player self, global::PhysicalObject obj);
        public delegate bool hook_IsObjectThrowable(orig_IsObjectThrowable orig, global::Player self, global::PhysicalObject obj);
        public static event hook_IsObjectThrowable IsObjectThrowable;
        internal static bool IsObjectThrowable_Run(global::Player self, global::PhysicalObject obj, orig_IsObjectThrowable body)
            => HookChain.Build(IsObjectThrowable, body, (h, n) => (s, o) => h(n, s, o))(self, obj);

        public delegate void orig_ThrownSpear(global::Player self, global::Spear spear);
        public delegate void hook_ThrownSpear(orig_ThrownSpear orig, global::Player self, global::Spear spear);
        public static event hook_ThrownSpear ThrownSpear;
        internal static void ThrownSpear_Run(global::Player self, global::Spear spear, orig_ThrownSpear body)
            => HookChain.Build(ThrownSpear, body, (h, n) => (s, x) => h(n, s, x))(self, spear);

        public delegate void orig_MaulingUpdate(global::Player self, int graspIndex);
        public delegate void hook_MaulingUpdate(orig_MaulingUpdate orig, global::Player self, int graspIndex);
        public static event hook_MaulingUpdate MaulingUpdate;
        internal static void MaulingUpdate_Run(global::Player self, int graspIndex, orig_MaulingUpdate body)
            => HookChain.Build(MaulingUpdate, body, (h, n) => (s, g) => h(n, s, g))(self, graspIndex);

        public delegate void orig_EatMeatUpdate(global::Player self, int graspIndex);
        public delegate void hook_EatMeatUpdate(orig_EatMeatUpdate orig, global::Player self, int graspIndex);
        public static event hook_EatMeatUpdate EatMeatUpdate;
        internal static void EatMeatUpdate_Run(global::Player self, int graspIndex, orig_EatMeatUpdate body)
            => HookChain.Build(EatMeatUpdate, body, (h, n) => (s, g) => h(n, s, g))(self, graspIndex);

        public delegate void orig_AddFood(global::Player self, int add);
        public delegate void hook_AddFood(orig_AddFood orig, global::Player self, int add);
        public static event hook_AddFood AddFood;
        internal static void AddFood_Run(global::Player self, int add, orig_AddFood body)
            => HookChain.Build(AddFood, body, (h, n) => (s, a) => h(n, s, a))(self, add);

        public delegate bool orig_IsCreatureLegalToHoldWithoutStun(global::Player self, global::Creature grabCheck);
        public delegate bool hook_IsCreatureLegalToHoldWithoutStun(orig_IsCreatureLegalToHoldWithoutStun orig, global::Player self, global::Creature grabCheck);
        public static event hook_IsCreatureLegalToHoldWithoutStun IsCreatureLegalToHoldWithoutStun;
        internal static bool IsCreatureLegalToHoldWithoutStun_Run(global::Player self, global::Creature grabCheck, orig_IsCreatureLegalToHoldWithoutStun body)
            => HookChain.Build(IsCreatureLegalToHoldWithoutStun, body, (h, n) => (s, c) => h(n, s, c))(self, grabCheck);

        public delegate bool orig_IsCreatureImmuneToPlayerGrabStun(global::Player self, global::Creature grabCheck);
        public delegate bool hook_IsCreatureImmuneToPlayerGrabStun(orig_IsCreatureImmuneToPlayerGrabStun orig, global::Player self, global::Creature grabCheck);
        public static event hook_IsCreatureImmuneToPlayerGrabStun IsCreatureImmuneToPlayerGrabStun;
        internal static bool IsCreatureImmuneToPlayerGrabStun_Run(global::Player self, global::Creature grabCheck, orig_IsCreatureImmuneToPlayerGrabStun body)
            => HookChain.Build(IsCreatureImmuneToPlayerGrabStun, body, (h, n) => (s, c) => h(n, s, c))(self, grabCheck);

        public delegate int orig_FreeHand(global::Player self);
        public delegate int hook_FreeHand(orig_FreeHand orig, global::Player self);
        public static event hook_FreeHand FreeHand;
        internal static int FreeHand_Run(global::Player self, orig_FreeHand body)
            => HookChain.Build(FreeHand, body, (h, n) => s => h(n, s))(self);

        public delegate bool orig_SaintTongueCheck(global::Player self);
        public delegate bool hook_SaintTongueCheck(orig_SaintTongueCheck orig, global::Player self);
        public static event hook_SaintTongueCheck SaintTongueCheck;
        internal static bool SaintTongueCheck_Run(global::Player self, orig_SaintTongueCheck body)
            => HookChain.Build(SaintTongueCheck, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Die(global::Player self);
        public delegate void hook_Die(orig_Die orig, global::Player self);
        public static event hook_Die Die;
        internal static void Die_Run(global::Player self, orig_Die body)
            => HookChain.Build(Die, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Grabbed(global::Player self, global::Creature.Grasp grasp);
        public delegate void hook_Grabbed(orig_Grabbed orig, global::Player self, global::Creature.Grasp grasp);
        public static event hook_Grabbed Grabbed;
        internal static void Grabbed_Run(global::Player self, global::Creature.Grasp grasp, orig_Grabbed body)
            => HookChain.Build(Grabbed, body, (h, n) => (s, g) => h(n, s, g))(self, grasp);

        public delegate void orig_Collide(global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
        public delegate void hook_Collide(orig_Collide orig, global::Player self, global::PhysicalObject otherObject, int myChunk, int otherChunk);
        public static event hook_Collide Collide;
        internal static void Collide_Run(global::Player self, global::PhysicalObject o, int m, int c, orig_Collide body)
            => HookChain.Build(Collide, body, (h, n) => (s, x, y, z) => h(n, s, x, y, z))(self, o, m, c);

        public static partial class Tongue
        {
            public delegate void orig_ctor(global::Player.Tongue self, global::Player player, int tongueNum);
            public delegate void hook_ctor(orig_ctor orig, global::Player.Tongue self, global::Player player, int tongueNum);
            public static event hook_ctor ctor;
            internal static void ctor_Run(global::Player.Tongue self, global::Player p, int n, orig_ctor body)
                => HookChain.Build(ctor, body, (h, x) => (s, a, b) => h(x, s, a, b))(self, p, n);

            public delegate void orig_Release(global::Player.Tongue self);
            public delegate void hook_Release(orig_Release orig, global::Player.Tongue self);
            public static event hook_Release Release;
            internal static void Release_Run(global::Player.Tongue self, orig_Release body)
                => HookChain.Build(Release, body, (h, n) => s => h(n, s))(self);
        }
    }
}
