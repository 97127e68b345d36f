/*
 * Registers the poison spear with Fisobs. It supplies a tinted icon, one shared properties object
 * for every spear, and Parse, which rebuilds a PoisonSpearAbstract from saved data.
 */
using Fisobs.Core;
using Fisobs.Items;
using Fisobs.Properties;
using Fisobs.Sandbox;
using System;

namespace Desiccation.Game.Items.PoisonSpear;

sealed class PoisonSpearFisob : Fisob
{
    public PoisonSpearFisob() : base(Enums.Fisobs.PoisonSpear)
    {
        Icon = new SimpleIcon("Kill_Standard_Lizard", new UnityEngine.Color(0.654f, 0.811f, 0.858f));
    }

    /// <summary>
    /// One static instance serves all spears, since Properties returns it whatever the object.
    /// </summary>
    private static readonly PoisonSpearProperties properties = new();

    public override ItemProperties Properties(PhysicalObject forObject) => properties;

    public override AbstractPhysicalObject Parse(World world, EntitySaveData entitySaveData, SandboxUnlock? unlock)
    {
        // Fields are read by position. For example, "0.3;2;0.8" gives hue 0.3, uses 2 and potency
        // 0.8. A missing or unparsable field becomes 0, not the 0.5 the constructor sets. data[0]
        // always exists because Split returns at least one element.
        var data = entitySaveData.CustomData.Split(';');

        return new PoisonSpearAbstract(world, entitySaveData.Pos, entitySaveData.ID)
        {
            hue = float.TryParse(data[0], out float hue) ? hue : 0,
            uses = data.Length > 1 && int.TryParse(data[1], out int uses) ? uses : 0,
            potency = data.Length > 2 && float.TryParse(data[2], out float potency) ? potency : 0
        };
    }
}
