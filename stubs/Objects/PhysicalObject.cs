// Stands in for the game's PhysicalObject (+BodyChunkConnection, Appendage) and BodyChunk (plain stand-ins: fields and least-behaviour methods).
using System.Collections.Generic;
using RWCustom;
using UnityEngine;

public partial class PhysicalObject : UpdatableAndDeletable
{
    public float EffectiveRoomGravity => room == null ? 1f : room.gravity;
    public virtual void HitByWeapon(Weapon weapon) { }
    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public BodyChunkConnection[] bodyChunkConnections;
    public GraphicsModule graphicsModule;
    public List<Creature.Grasp> grabbedBy = new List<Creature.Grasp>();
    public float airFriction, gravity, bounce, surfaceFriction, waterFriction, buoyancy;
    public int collisionLayer;
    public BodyChunk firstChunk => bodyChunks[0];
    public float TotalMass { get { float m = 0f; foreach (var c in bodyChunks) m += c.mass; return m; } }
    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject) { this.abstractPhysicalObject = abstractPhysicalObject; }

    public partial class BodyChunkConnection
    {
        public BodyChunk chunk1, chunk2;
        public float distance;
    }

    public partial class Appendage
    {
        public partial class Pos { }
    }
}

public partial class BodyChunk
{
    public PhysicalObject owner;
    public int index, onSlope;
    public Vector2 pos, lastPos, vel;
    public float rad, mass, loudness;
    public IntVector2 contactPoint;
    public IntVector2 ContactPoint => contactPoint;
    public Vector2 Rotation => owner.bodyChunks.Length > 1 ? (pos - owner.bodyChunks[index == 0 ? 1 : 0].pos).normalized : new Vector2(0f, 1f);
    public BodyChunk(PhysicalObject owner, int index, Vector2 pos, float rad, float mass)
    {
        this.owner = owner; this.index = index; this.pos = lastPos = pos; this.rad = rad; this.mass = mass;
    }
    public void HardSetPosition(Vector2 newPos) { pos = lastPos = newPos; }
    public void MoveFromOutsideMyUpdate(bool eu, Vector2 moveTo) { lastPos = pos; pos = moveTo; }
}
