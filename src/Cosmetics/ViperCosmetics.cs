/*
 * Swaps the Viper slugcat's head and face sprites to atlas elements whose names carry a "Viper"
 * prefix, done in a hook on PlayerGraphics.DrawSprites. The hook runs after the original drawing
 * has picked this frame's elements, and it skips pups and players that IsDesertCat rejects.
 */
using RWCustom;
using UnityEngine;
using Desiccation.Enums;
using Desiccation.Extensions;

namespace Desiccation.Cosmetics
{
    internal static class ViperCosmetics
    {
        public static void OnEnable()
        {
            On.PlayerGraphics.DrawSprites += PlayerGraphics_DrawSprites;
        }
        private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            // The base drawing runs first, so the checks below read the element names it has just
            // picked.
            orig(self, sLeaser, rCam, timeStacker, camPos);
            if (self.player.slugcatStats.name == Slugcat.Viper && (self.player != null || self != null))
            {
                // Index 3 is read as the head sprite and index 9 as the face sprite.
                var head = sLeaser.sprites[3];
                var face = sLeaser.sprites[9];

                if (!self.player.IsDesertCat(out var data)) return;

                if (!self.RenderAsPup)
                {
                    // The prefix check stops the swap from stacking a second "Viper", and only
                    // "HeadA…" names are mapped. For example, "HeadA5" becomes "ViperHeadA5".
                    if (!head.element.name.StartsWith("Viper") && head.element.name.StartsWith("HeadA"))
                    {
                        head.element = Futile.atlasManager.GetElementWithName("Viper" + head.element.name);
                    }


                    // The same rule applies to face elements, so "Face2" becomes "ViperFace2" once
                    // and then stays as it is.
                    if (!face.element.name.StartsWith("Viper") && face.element.name.StartsWith("Face"))
                    {
                        face.element = Futile.atlasManager.GetElementWithName("Viper" + face.element.name);
                    }
                }
                
            }
        }
    }
}
