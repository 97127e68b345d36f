/*
 * Provides an enable entry point with an empty body and a draw-sprites handler with an empty body;
 * nothing here subscribes the handler.
 */
using UnityEngine;

namespace Desiccation.Slugcats.Ward
{
    internal class Cosmetics
    {
        public static void OnEnable()
        {
        }

        private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
        }
    }
}
