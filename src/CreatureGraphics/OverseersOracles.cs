/*
 * Hooks the Overseer constructor so that, in a Desiccation session, some overseers get a different
 * owning iterator. The base constructor always runs first. Sandbox and safari overseers are left
 * as built. Only overseers of the Overseer template whose ownerIterator is below 2, in regions OE,
 * MA or EN, are changed. OnEnable must be called for the hook to attach.
 */
using UnityEngine;
using Random = UnityEngine.Random;
namespace Desiccation.CreatureGraphics
{
    internal class OverseersOracles
    {
        public static void OnEnable()
        {
            On.Overseer.ctor += Overseer_ctor;
        }

        private static void Overseer_ctor(On.Overseer.orig_ctor orig, Overseer self, AbstractCreature abstractCreature, World world)
        {
            // The base constructor runs first so that abstractCreature and its abstractAI exist
            // before they are read or changed.
            orig.Invoke(self,abstractCreature,world);
            if(self.SandboxOverseer || self.SafariOverseer)
            {
            }
            else
            {
                // Overseers already owned by iterator 2 or higher keep their owner, so only those
                // below 2 are reassigned.
                if(self.abstractCreature.creatureTemplate.type == CreatureTemplate.Type.Overseer && Plugin.DesiccationSession(world.game) && (self.abstractCreature.abstractAI as OverseerAbstractAI).ownerIterator < 2  && (world.region.name == "OE" || world.region.name == "MA" || world.region.name == "EN") )
                {
                    // Each Random.value call draws a fresh number, so in OE or MA the owner
                    // becomes 2 with chance 1/2, 3 with 1/4, 4 with 1/8 and 5 with 1/16. The
                    // remaining 1/16 keep their old value. In EN the owner is always 2.
                    if(UnityEngine.Random.value < 0.5 || world.region.name == "EN" || world.region.name == "T7")
                    {
                        (self.abstractCreature.abstractAI as OverseerAbstractAI).ownerIterator = 2;
                    }
                    else if(UnityEngine.Random.value < 0.5)
                    {
                        (self.abstractCreature.abstractAI as OverseerAbstractAI).ownerIterator = 3;
                    }
                    else if(UnityEngine.Random.value < 0.5)
                    {
                        (self.abstractCreature.abstractAI as OverseerAbstractAI).ownerIterator = 4;

                    }
                    else if(UnityEngine.Random.value < 0.5)
                    {
                        (self.abstractCreature.abstractAI as OverseerAbstractAI).ownerIterator = 5;

                    }
                }
            }
        }
    }
}
