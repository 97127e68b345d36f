/*
 * Adds an air dash for the Viper slugcat on top of the game's movement update. Each update first
 * runs the original movement, then sizes the dash from adrenaline and any heavy carried object,
 * picks a vertical speed from up/down input, and launches a flip while the super-jump key is held.
 * The per-cat dashing flag and dashTimer gate repeats, so a held key fires again only after the
 * 40-update timer runs out.
 */
using System;
using Desiccation.Extensions;
using UnityEngine;
using Enum = Desiccation.Enums;

namespace Desiccation.Slugcats.Viper
{
    internal class Dash
    {
        public static void OnEnable()
        {
            On.Player.MovementUpdate += Player_MovementUpdate;
        }

        private static void Player_MovementUpdate(On.Player.orig_MovementUpdate orig, Player self, bool eu)
        {
            orig(self, eu);
            // Adrenaline 0 gives 3 and adrenaline 1 gives 5.13.
            float dashScale = Mathf.Lerp(3f, 5.13f, self.Adrenaline);
            if (self.grasps[0] != null && self.HeavyCarry(self.grasps[0].grabbed) && !(self.grasps[0].grabbed is Cicada))
            {
                // Each unit of mass above 0.2 adds 1.5, capped at 1.3; e.g. TotalMass 0.6 adds
                // 0.6.
                dashScale += Mathf.Min(Mathf.Max(0f, self.grasps[0].grabbed.TotalMass - 0.2f) * 1.5f, 1.3f);
            }
            if (self.slugcatStats.name == Enum.Slugcat.Viper)
            {
                if (!self.IsDesertCat(out var cat)) return;
                float y;
                // With a scale of 3, up gives 39, neutral gives 18 and down gives -9.
                if (self.input[0].y > 0)
                {
                    y = 13f * dashScale;
                }
                else if (self.input[0].y == 0)
                {
                    y = 6f * dashScale;
                }
                else
                {
                    y = -3f * dashScale;
                }
                if (Input.GetKey(Options.JumpSuper.Value) && !cat.dashing)
                {
                    // The flip happens only when the feet aren't stuck, but the cooldown below
                    // starts either way.
                    if (!self.feetStuckPos.HasValue)
                    {
                        self.animation = Player.AnimationIndex.Flip;
                        self.bodyChunks[0].vel.x = 15f * self.flipDirection;
                        self.bodyChunks[1].vel.x = 13f * self.flipDirection;
                        self.bodyChunks[0].vel.y = y;
                        self.room.PlaySound(SoundID.Slugcat_Super_Jump, self.mainBodyChunk);
                        self.room.AddObject(new ShockWave(self.bodyChunks[0].pos, 80f, 0.02f, 4, false));
                        Debug.Log("Air dash! - Viper");
                    }
                    cat.dashing = true;
                    cat.dashTimer = 40;
                }
                // The timer also ticks on the dash frame itself, so it reaches 0 after 40 updates.
                if (cat.dashTimer > 0)
                {
                    cat.dashTimer--;
                }
                if (cat.dashTimer == 0 && cat.dashing)
                {
                    cat.dashing = false;
                }
            }
        }
    }
}
