/*
 * Item behaviour for the poison spear. Whether it can be thrown is left to the base rules, and it
 * is always grabbed as a big one-handed object.
 */
using Fisobs.Core;
using Fisobs.Items;
using Fisobs.Sandbox;
using Fisobs.Properties;
using MoreSlugcats;
using UnityEngine;

namespace Desiccation.Game.Items.PoisonSpear;

sealed class PoisonSpearProperties : ItemProperties
{
    public override void Throwable(Player player, ref bool throwable)
    {
        base.Throwable(player, ref throwable);
    }

    public override void Grabability(Player player, ref Player.ObjectGrabability grabability)
    {
        // This overwrites the value passed in rather than adjusting it.
        grabability = Player.ObjectGrabability.BigOneHand;
    }
}
