/*
 * Restricts the Viper slugcat to a single hand, grasp slot 0, through pickup, free-hand, update
 * and drawing hooks. Pickup and FreeHand refuse a new grab once slot 0 is taken. Update moves
 * anything that lands in slot 1 into slot 0, or drops it if slot 0 is already full. With the
 * IHateFun option on, Viper holds nothing and keeps its default arm sprite. DrawSprites swaps the
 * first arm sprite to a "Viper"-prefixed atlas element and hides the second.
 */
using Desiccation.Extensions;
using UnityEngine;
using Enum = Desiccation.Enums;

namespace Desiccation.Slugcats.Viper
{
    internal class ViperArms
    {
        public static void OnEnable()
        {
            On.Player.CanIPickThisUp += Player_CanIPickThisUp;
            On.Player.Update += Player_Update;
            On.Player.FreeHand += Player_FreeHand;
            On.PlayerGraphics.DrawSprites += PlayerGraphics_DrawSprites;
        }
        
        private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            orig(self, sLeaser, rCam, timeStacker, camPos);
            if (self.player.slugcatStats.name == Enum.Slugcat.Viper && (self != null || self.player != null)) 
            {
                var arm1 = sLeaser.sprites[6];
                var arm2 = sLeaser.sprites[8];
                // The prefix checks stop the name from being prefixed again once it already starts
                // with "Viper".
                if (!arm1.element.name.StartsWith("Viper") && arm1.element.name.StartsWith("Player") && !Options.IHateFun.Value)
                {
                    arm1.element = Futile.atlasManager.GetElementWithName("Viper" + arm1.element.name);
                }
                // The second arm is hidden both by turning off visibility and by setting its scale
                // to zero.
                arm2.isVisible = false;
                arm2.scale = 0;
            }
        }
        
        private static int Player_FreeHand(On.Player.orig_FreeHand orig, Player self)
        {
            if (self.slugcatStats.name == Enum.Slugcat.Viper)
            {
                if (self.grasps[0] != null || Options.IHateFun.Value)
                {
                    // -1 reports that no hand is free; 0 offers the only usable slot.
                    return -1;
                }
                return 0;
            }
            return orig(self);
        }

        private static void Player_Update(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            if (!self.IsDesertCat(out var cat)) return;
            if (self.slugcatStats.name == Enum.Slugcat.Viper)
            {  
                // The cooldown drops by one each update and stops at 0.
                if (cat.venomCooldown > 0)
                {
                    cat.venomCooldown--;
                }
                // Slot 1 is released first when both slots are full, so the switch below runs only
                // when slot 0 is empty.
                if (self.grasps[1] != null && self.grasps[0] != null)
                {
                    self.ReleaseGrasp(1);
                    
                }
                if (self.grasps[0] != null && Options.IHateFun.Value)
                {
                    self.ReleaseGrasp(0);
                }

                else if (self.grasps[1] != null)
                {
                    // This runs only when the IHateFun release above did not fire, and it moves a
                    // lone slot 1 item into slot 0.
                    self.SwitchGrasps(1, 0);
                }
            }
        }

        private static bool Player_CanIPickThisUp(On.Player.orig_CanIPickThisUp orig, Player self, PhysicalObject obj)
        {
            if (self.slugcatStats.name == Enum.Slugcat.Viper)
            {
                for (var i = 0; i < 2; i++)
                {
                    // The loop returns on its first pass, so this is a single check of slot 0.
                    if (self.grasps[0] != null || Options.IHateFun.Value)
                    {
                        return false;
                    }
                    return orig(self, obj);
                }
            }
            return orig(self, obj);
        }
    }
}
