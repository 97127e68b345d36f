/*
 * Builds the realized form of a poison spear from its PoisonSpearAbstract. It gives the spear one
 * body chunk and no chunk connections. It then sets the physics values that govern its flight,
 * bounce, friction and behaviour in water.
 */
using UnityEngine;

namespace Desiccation.Game.Items.PoisonSpear;

sealed class PoisonSpear : Spear
{
    PoisonSpearAbstract Abstr { get; }

    public PoisonSpear(PoisonSpearAbstract abstr, Vector2 pos, Vector2 vel) : base(abstr, abstr.world)
    {
        Abstr = abstr;

        bodyChunks = new BodyChunk[1];
        // There is one chunk, placed at the origin, with radius 5 and mass 0.07.
        bodyChunks[0] = new BodyChunk(this, 0, new Vector2(0, 0), 5f, 0.07f);
        bodyChunkConnections = new BodyChunkConnection[0];

        airFriction = 0.999f;
        gravity = 0.9f;
        bounce = 0.4f;
        surfaceFriction = 0.4f;
        collisionLayer = 2;
        waterFriction = 0.98f;
        buoyancy = 0.4f;

        pivotAtTip = false;
        lastPivotAtTip = false;
        // A value of -1 means the spear is not stuck in any body part.
        stuckBodyPart = -1;

        firstChunk.loudness = 7f;
        tailPos = firstChunk.pos;
        soundLoop = new ChunkDynamicSoundLoop(firstChunk);
        wasHorizontalBeam = new bool[3];
    }
}
