// Stands in for the game's smaller creature classes: Vulture, Overseer, OverseerAbstractAI, Centipede, PoleMimic, FireFly, LanternMouse, Cicada, BigJellyFish, Fly, MirosBird, MoreSlugcats.Yeek (plain stand-in).
using UnityEngine;

public partial class Vulture : Creature
{
    public Vulture(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
    /// <summary>
    /// Only clears the mask flag in this stub; the game's DropMask also spawns a mask object in the
    /// room.
    /// </summary>
    public void DropMask(Vector2 violenceDir) { if (abstractCreature.state is VultureState s) s.mask = false; }
    public partial class VultureState : HealthState
    {
        public bool mask = true;
        public VultureState(AbstractCreature creature) : base(creature) { }
    }
}

public partial class Overseer : Creature
{
    public bool SandboxOverseer, SafariOverseer;
    public Overseer(AbstractCreature abstractCreature, World world) : base(abstractCreature, world)
    {
        // The default body here is empty, so an Overseer built without hooks gets no body chunks
        // or AI, unlike in the game.
        On.Overseer.ctor_Run(this, abstractCreature, world, (self, ac, w) => { });
    }
}

public partial class OverseerAbstractAI : AbstractCreatureAI
{
    public int ownerIterator;
    public OverseerAbstractAI(World world, AbstractCreature parent) : base(world, parent) { }
}

public partial class Centipede : Creature, IPlayerEdible
{
    public bool Edible;
    public Centipede(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
    /// <summary>
    /// Without hooks this stub only stuns the target for 120 ticks, whereas the game's Shock scales
    /// the effect by the target's mass and can kill small creatures.
    /// </summary>
    public void Shock(PhysicalObject shockObj) => On.Centipede.Shock_Run(this, shockObj, (self, o) => { if (o is Creature c) c.Stun(120); });
    /// <summary>
    /// Empty here; in the game a bite from the player counts down the centipede's bites and feeds
    /// the player.
    /// </summary>
    public void BitByPlayer(Creature.Grasp grasp, bool eu) { }
}

public partial class PoleMimic : Creature
{
    public int mimicDelayCounter, wakeUpCounter;
    public float mimic;
    public bool wantToWakeUp, freeStanding, tipAttached;
    public PoleMimic(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
    public float ChunkTastyness(BodyChunk chunk) => On.PoleMimic.ChunkTastyness_BodyChunk_Run(this, chunk, (self, c) => c == null ? 0f : 1f);
    public void BeingClimbedOn(Creature crit) => On.PoleMimic.BeingClimbedOn_Run(this, crit, (self, c) => { self.wantToWakeUp = true; });
}

public partial class FireFly : UpdatableAndDeletable
{
    public Vector2 pos;
    public Color col;
    public FireFly(Room room, Vector2 pos)
    {
        On.FireFly.ctor_Run(this, room, pos, (self, r, p) => { self.room = r; self.pos = p; });
    }
}

public partial class LanternMouse : Creature
{
    public LanternMouse(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
}

public partial class Cicada : Creature
{
    public Cicada(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
}

public partial class BigJellyFish : Creature
{
    public BigJellyFish(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
}

public partial class Fly : Creature
{
    public Fly(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
}

public partial class MirosBird : Creature
{
    public bool Blinded;
    public MirosBird(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
}

namespace MoreSlugcats
{
    public partial class Yeek : Creature
    {
        public Yeek(AbstractCreature abstractCreature, World world) : base(abstractCreature, world) { }
    }
}

namespace On
{
    public static partial class Overseer
    {
        public delegate void orig_ctor(global::Overseer self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Overseer self, global::AbstractCreature abstractCreature, global::World world);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::Overseer self, global::AbstractCreature a, global::World w, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, a, w);
    }

    public static partial class Centipede
    {
        public delegate void orig_Shock(global::Centipede self, global::PhysicalObject shockObj);
        public delegate void hook_Shock(orig_Shock orig, global::Centipede self, global::PhysicalObject shockObj);
        public static event hook_Shock Shock;
        internal static void Shock_Run(global::Centipede self, global::PhysicalObject o, orig_Shock body)
            => HookChain.Build(Shock, body, (h, n) => (s, x) => h(n, s, x))(self, o);
    }

    public static partial class PoleMimic
    {
        public delegate float orig_ChunkTastyness_BodyChunk(global::PoleMimic self, global::BodyChunk chunk);
        public delegate float hook_ChunkTastyness_BodyChunk(orig_ChunkTastyness_BodyChunk orig, global::PoleMimic self, global::BodyChunk chunk);
        public static event hook_ChunkTastyness_BodyChunk ChunkTastyness_BodyChunk;
        internal static float ChunkTastyness_BodyChunk_Run(global::PoleMimic self, global::BodyChunk c, orig_ChunkTastyness_BodyChunk body)
            => HookChain.Build(ChunkTastyness_BodyChunk, body, (h, n) => (s, x) => h(n, s, x))(self, c);

        public delegate void orig_BeingClimbedOn(global::PoleMimic self, global::Creature crit);
        public delegate void hook_BeingClimbedOn(orig_BeingClimbedOn orig, global::PoleMimic self, global::Creature crit);
        public static event hook_BeingClimbedOn BeingClimbedOn;
        internal static void BeingClimbedOn_Run(global::PoleMimic self, global::Creature c, orig_BeingClimbedOn body)
            => HookChain.Build(BeingClimbedOn, body, (h, n) => (s, x) => h(n, s, x))(self, c);
    }

    public static partial class FireFly
    {
        public delegate void orig_ctor(global::FireFly self, global::Room room, global::UnityEngine.Vector2 pos);
        public delegate void hook_ctor(orig_ctor orig, global::FireFly self, global::Room room, global::UnityEngine.Vector2 pos);
        public static event hook_ctor ctor;
        internal static void ctor_Run(global::FireFly self, global::Room r, global::UnityEngine.Vector2 p, orig_ctor body)
            => HookChain.Build(ctor, body, (h, n) => (s, x, y) => h(n, s, x, y))(self, r, p);
    }
}
