// Stands in for the game's GraphicsModule and body parts (plain stand-in: fields and least-behaviour methods).
using UnityEngine;

public partial class GraphicsModule
{
    public PhysicalObject owner;
    public BodyPart[] bodyParts;
    /// <summary>
    /// The internalContainers argument is ignored in this stub; the game uses it to decide whether
    /// the module keeps a list of objects held in its own sprite containers.
    /// </summary>
    public GraphicsModule(PhysicalObject ow, bool internalContainers) { owner = ow; }
    public virtual void Update() { }
    public virtual void Reset() { if (bodyParts != null) foreach (var b in bodyParts) b.Reset(owner.firstChunk.pos); }
    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) { }
    public virtual void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
        newContatiner ??= rCam.ReturnFContainer("Midground");
        foreach (var s in sLeaser.sprites) { s.RemoveFromContainer(); newContatiner.AddChild(s); }
    }
    public virtual void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) { }
    public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) { }
}

public partial class BodyPart
{
    public GraphicsModule owner;
    public Vector2 pos, lastPos, vel;
    public float rad;
    public BodyPart(GraphicsModule owner) { this.owner = owner; }
    public virtual void Update() { lastPos = pos; pos += vel; }
    public virtual void Reset(Vector2 resetPoint) { pos = lastPos = resetPoint; vel = default; }
}

public partial class GenericBodyPart : BodyPart
{
    public BodyChunk connection;
    public GenericBodyPart(GraphicsModule owner, float rad, BodyChunk connection) : base(owner) { this.rad = rad; this.connection = connection; }
}

public partial class Limb : BodyPart
{
    public BodyChunk connection;
    public int limbNumber;
    public Limb(GraphicsModule owner, BodyChunk connection, int num, float rad) : base(owner) { this.connection = connection; limbNumber = num; this.rad = rad; }
}

public partial class TailSegment : BodyPart
{
    public TailSegment(GraphicsModule owner) : base(owner) { }
}
