// Stands in for the game's SharedPhysics (+CollisionResult, TerrainCollisionData) (plain stand-in: terrain collisions stop a point at the solid tile it moves into; no slopes).
using RWCustom;
using UnityEngine;

public static partial class SharedPhysics
{
    public partial struct CollisionResult
    {
        public PhysicalObject obj;
        public BodyChunk chunk;
        public PhysicalObject.Appendage.Pos onAppendagePos;
        public bool hitSomething;
        public Vector2 collisionPoint;
        public CollisionResult(PhysicalObject obj, BodyChunk chunk, PhysicalObject.Appendage.Pos onAppendagePos, bool hitSomething, Vector2 collisionPoint)
        {
            this.obj = obj; this.chunk = chunk; this.onAppendagePos = onAppendagePos; this.hitSomething = hitSomething; this.collisionPoint = collisionPoint;
        }
    }

    public partial struct TerrainCollisionData
    {
        public Vector2 pos, lastPos, vel;
        public float rad;
        public IntVector2 contactPoint;
        public bool goThroughFloors;
        public TerrainCollisionData Set(Vector2 pos, Vector2 lastPos, Vector2 vel, float rad, IntVector2 contactPoint, bool goThroughFloors)
        {
            this.pos = pos; this.lastPos = lastPos; this.vel = vel; this.rad = rad; this.contactPoint = contactPoint; this.goThroughFloors = goThroughFloors;
            return this;
        }
    }

    public static TerrainCollisionData HorizontalCollision(Room room, TerrainCollisionData cd) => Collide(room, cd, 0);
    public static TerrainCollisionData VerticalCollision(Room room, TerrainCollisionData cd) => Collide(room, cd, 1);
    public static TerrainCollisionData SlopesVertically(Room room, TerrainCollisionData cd) => cd;
    static TerrainCollisionData Collide(Room room, TerrainCollisionData cd, int axis)
    {
        float v = axis == 0 ? cd.vel.x : cd.vel.y;
        int d = v > 0f ? 1 : v < 0f ? -1 : 0;
        Vector2 dir = axis == 0 ? new Vector2(d, 0f) : new Vector2(0f, d);
        // Only the tile under the circle's leading edge after the move is tested. A chunk that
        // passes a whole tile in one step is not stopped, whereas the game's collision checks the
        // tiles between lastPos and pos.
        if (d == 0 || !room.GetTile(cd.pos + dir * cd.rad).Solid) return cd;
        IntVector2 t = room.GetTilePosition(cd.pos + dir * cd.rad);
        float edge = (axis == 0 ? t.x : t.y) * 20f + (d > 0 ? 0f : 20f) - d * cd.rad;
        if (axis == 0) { cd.pos.x = edge; cd.vel.x = 0f; cd.contactPoint.x = d; }
        else { cd.pos.y = edge; cd.vel.y = 0f; cd.contactPoint.y = d; }
        return cd;
    }
}
