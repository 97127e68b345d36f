// Stands in for the game's Creature and PhysicalObject members that src reads on a Player (DangerPos, Stunned, ShortCutColor, EffectiveRoomGravity).
using UnityEngine;

public partial class Creature
{
    public virtual Vector2 DangerPos => mainBodyChunk.pos;
    public bool Stunned => stun > 0;
    public virtual Color ShortCutColor() => Color.white;
}

public partial class PhysicalObject
{
    public float EffectiveRoomGravity => room == null ? 1f : room.gravity;
}
