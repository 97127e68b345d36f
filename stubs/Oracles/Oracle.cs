// Stands in for the game's Oracle (plain stand-in: fields and least-behaviour methods) and its On hooks.
using System.Collections.Generic;
using UnityEngine;

public partial class Oracle : PhysicalObject
{
    public OracleID ID;
    public OracleBehavior oracleBehavior;
    public OracleArm arm;
    public List<PebblesPearl> marbles = new List<PebblesPearl>();
    public OracleProjectionScreen myScreen;
    public float health = 1f;
    public int stun, spasms;
    public bool Consious => health > 0f && stun <= 0;

    public Oracle(AbstractPhysicalObject abstractPhysicalObject, Room room) : base(abstractPhysicalObject)
    {
        On.Oracle.ctor_Run(this, abstractPhysicalObject, room, (self, a, r) =>
        {
            self.room = r;
            Vector2 p = new Vector2(a.pos.x * 20f + 10f, a.pos.y * 20f + 10f);
            self.bodyChunks = new[] { new BodyChunk(self, 0, p, 6f, 10f), new BodyChunk(self, 1, p, 6f, 10f) };
            self.ID = r?.abstractRoom?.name == "SL_AI" ? OracleID.SL : OracleID.SS;
            self.arm = new OracleArm(self);
            self.oracleBehavior = self.ID == OracleID.SL ? new SLOracleBehaviorHasMark(self) : new SSOracleBehavior(self);
            if (r?.abstractRoom?.name == "CL_AI") { self.ID = MoreSlugcats.MoreSlugcatsEnums.OracleID.CL; self.oracleBehavior = new MoreSlugcats.CLOracleBehavior(self); }
            self.SetUpSwarmers();
        });
    }

    public override void Update(bool eu) => On.Oracle.Update_Run(this, eu, (self, e) => self.UpdateBase(e));
    void UpdateBase(bool eu) { base.Update(eu); oracleBehavior?.Update(eu); }

    public override void HitByWeapon(Weapon weapon) => On.Oracle.HitByWeapon_Run(this, weapon, (self, w) => { });

    /// <summary>
    /// Empty body in this stub; the game's version spawns the oracle's swarmer neurons into the
    /// room, so here none appear unless a hook adds them.
    /// </summary>
    public void SetUpSwarmers() => On.Oracle.SetUpSwarmers_Run(this, self => { });

    public partial class OracleID : ExtEnum<OracleID>
    {
        public OracleID(string value, bool register = false) : base(value, register) { }
        public static readonly OracleID SS = new OracleID("SS", true);
        public static readonly OracleID SL = new OracleID("SL", true);
    }

    public partial class OracleArm
    {
        public Oracle oracle;
        public Joint[] joints;
        public Vector2[] cornerPositions;
        public bool isActive;

        public OracleArm(Oracle oracle)
        {
            this.oracle = oracle;
            joints = new Joint[4];
            for (int i = 0; i < joints.Length; i++) joints[i] = new Joint();
            float w = oracle.room?.PixelWidth ?? 1000f, h = oracle.room?.PixelHeight ?? 1000f;
            cornerPositions = new[] { new Vector2(0f, h), new Vector2(w, h), new Vector2(w, 0f), new Vector2(0f, 0f) };
        }

        public partial class Joint
        {
            public Vector2 pos, lastPos, vel;
        }
    }
}

namespace On
{
    public static partial class Oracle
    {
        public delegate void orig_ctor(global::Oracle self, global::AbstractPhysicalObject abstractPhysicalObject, global::Room room);
        public delegate void hook_ctor(orig_ctor orig, global::Oracle self, global::AbstractPhysicalObject abstractPhysicalObject, global::Room room);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Oracle self, global::AbstractPhysicalObject a, global::Room r, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, a, r);

        public delegate void orig_Update(global::Oracle self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Oracle self, bool eu);
        public static event hook_Update Update;
        internal static void Update_Run(global::Oracle self, bool eu, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => (s, e) => h(n, s, e))(self, eu);

        public delegate void orig_HitByWeapon(global::Oracle self, global::Weapon weapon);
        public delegate void hook_HitByWeapon(orig_HitByWeapon orig, global::Oracle self, global::Weapon weapon);
        public static event hook_HitByWeapon HitByWeapon;
        internal static void HitByWeapon_Run(global::Oracle self, global::Weapon weapon, orig_HitByWeapon body)
            => HookChain.Build(HitByWeapon, body, (h, n) => (s, w) => h(n, s, w))(self, weapon);

        public delegate void orig_SetUpSwarmers(global::Oracle self);
        public delegate void hook_SetUpSwarmers(orig_SetUpSwarmers orig, global::Oracle self);
        public static event hook_SetUpSwarmers SetUpSwarmers;
        internal static void SetUpSwarmers_Run(global::Oracle self, orig_SetUpSwarmers body)
            => HookChain.Build(SetUpSwarmers, body, (h, n) => s => h(n, s))(self);
    }
}
