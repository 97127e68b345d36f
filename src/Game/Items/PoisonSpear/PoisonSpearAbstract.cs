/*
 * Holds the saved state of a poison spear: hue, uses and potency. Realize creates a PoisonSpear at
 * the middle of the object's tile. ToString writes the three fields in an order that
 * PoisonSpearFisob.Parse reads back by position.
 */
using Fisobs.Core;
using Desiccation.Enums;
using UnityEngine;

namespace Desiccation.Game.Items.PoisonSpear;

sealed class PoisonSpearAbstract : AbstractPhysicalObject
{
    public float potency;
    public int uses;
    public float hue;

    public PoisonSpearAbstract(World world, WorldCoordinate pos, EntityID id) : base(world, Enums.Fisobs.PoisonSpear, null, pos, id)
    {
        uses = 0;
        hue = 0.5f;
        potency = 0.5f;
    }

    public override void Realize()
    {
        base.Realize();

        if (realizedObject == null)
        {
            // The spear is created only when the base Realize left no realized object, so an
            // existing one is not replaced.
            realizedObject = new PoisonSpear(this, Room.realizedRoom.MiddleOfTile(pos.Tile), Vector2.zero);
        }
    }

    public override string ToString()
    {
        // The order hue;uses;potency must match the indices that Parse reads.
        return this.SaveToString($"{hue};{uses};{potency}");
    }
}
