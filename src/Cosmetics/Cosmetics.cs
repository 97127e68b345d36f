/*
 * Hooks the player graphics lifecycle to give two desert slugcats, Trailblazer and Dreamer, their
 * own visuals. Most handlers run the original method first, then call IsDesertCat to fetch the
 * per-player DesiccationData and branch on the slugcat name to the nested Tongue, Trailblazer or
 * Dreamer helpers. Trailblazer gets a 20-segment tongue rope from the constructor and a scarf
 * simulated in Update and snapped back in Reset. It also gets three sprites that are appended in
 * InitiateSprites, layered in AddToContainer, coloured in ApplyPalette and placed in DrawSprites.
 * Dreamer gets one appended halo sprite and atlas swaps. Sprite indices stored in DesiccationData
 * by InitiateSprites are what AddToContainer, ApplyPalette and DrawSprites index with.
 */
using HarmonyLib;
using MoreSlugcats;
using SlugBase.Features;
using System;
using System.Collections.Generic;
using System.Linq;
using static SlugBase.Features.FeatureTypes;
using UnityEngine;
using static Player;
using RWCustom;
using System.Security.Cryptography;
using static AbstractPhysicalObject;
using Desiccation.Enums;
using Desiccation.Extensions;
using System.Runtime.CompilerServices;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Desiccation.Cosmetics
{
    static partial class Cosmetics
    {
        /// <summary>
        /// Subscribes every handler through the On hooks; MSCUpdate receives two handlers, and both
        /// run on each call. Each extra call to this method adds the handlers again, so they would
        /// then run more than once per frame.
        /// </summary>
        public static void OnEnable()
        {

            On.PlayerGraphics.DrawSprites += PlayerGraphics_DrawSprites;
            On.PlayerGraphics.ApplyPalette += PlayerGraphics_ApplyPalette;
            On.PlayerGraphics.InitiateSprites += PlayerGraphics_InitiateSprites;
            On.PlayerGraphics.SaintFaceCondition += PlayerGraphics_SaintFaceCondition;
            On.PlayerGraphics.AddToContainer += PlayerGraphics_AddToContainer;
            On.PlayerGraphics.MSCUpdate += PlayerGraphics_MSCUpdate;
            On.PlayerGraphics.ColoredBodyPartList += PlayerGraphics_ColoredBodyPartList;
            On.PlayerGraphics.Update += PlayerGraphics_Update;
            On.PlayerGraphics.Reset += PlayerGraphics_Reset;
            On.PlayerGraphics.MSCUpdate += PlayerGraphics_MSCUpdate1;
            On.PlayerGraphics.ctor += PlayerGraphics_ctor;
        }

        

        /// <summary>
        /// Steps the tongue rope after the original MSCUpdate. It checks only the slugcat name, not
        /// IsDesertCat, and works on the ropeSegments array that the constructor hook builds for
        /// Trailblazer.
        /// </summary>
        private static void PlayerGraphics_MSCUpdate1(On.PlayerGraphics.orig_MSCUpdate orig, PlayerGraphics self)
        {
            orig.Invoke(self);
            if (self.player.slugcatStats.name == Slugcat.Trailblazer)
            {
                Tongue.TongueUpdate(self);
            }
        }

        private static void PlayerGraphics_ctor(On.PlayerGraphics.orig_ctor orig, PlayerGraphics self, PhysicalObject ow)
        {
            orig.Invoke(self, ow);
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
            if (self.player.slugcatStats.name == Slugcat.Trailblazer)
            {
                // The rope is rebuilt with 20 segments, each given its index and owner.
                // TrailblazerInitiate sizes the tongue mesh from this length (19 quads), and
                // TrailblazerDrawSprites walks the same array, so those three places must agree.
                self.ropeSegments = new PlayerGraphics.RopeSegment[20];
                for (int i = 0; i < self.ropeSegments.Length; i++)
                {
                    self.ropeSegments[i] = new PlayerGraphics.RopeSegment(i, self);
                }
            }
        }

        private static void PlayerGraphics_Reset(On.PlayerGraphics.orig_Reset orig, PlayerGraphics self)
        {
            orig.Invoke(self);
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
            if(self.player.slugcatStats.name == Slugcat.Trailblazer)
            {
                // Runs after the original Reset, so the scarf nodes and rope segments are moved
                // onto the player together with the base body parts, and no positions from before
                // the reset remain.
                Trailblazer.TrailblazerReset(self, desert);
            }
        }

        private static void PlayerGraphics_Update(On.PlayerGraphics.orig_Update orig, PlayerGraphics self)
        {
            orig.Invoke(self);
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
            if (self.player.slugcatStats.name == Slugcat.Trailblazer)
            {
                // The scarf is stepped first, and only then is the head rotation recorded.
                // ScarfAttachPos slerps from PrevHeadRotation to the current rotation, so this
                // stored value is the start point of the next interpolation.
                Trailblazer.ApplyRagMovement(self, desert);
                desert.PrevHeadRotation = self.head.connection.Rotation;
            }
        }

        private static void PlayerGraphics_AddToContainer(On.PlayerGraphics.orig_AddToContainer orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer)
        {
            orig.Invoke(self, sLeaser, rCam, newContainer);
            if (!self.player.IsDesertCat(out var desert) || self == null && self.player == null)
            {
                return;
            }
            // The index check requires the stored scarf index to lie inside the sprite array. The
            // base InitiateSprites runs before the extra sprites are appended, and
            // TrailblazerInitiate calls AddToContainer again after the resize.
            if (self.player.slugcatStats.name == Slugcat.Trailblazer && desert.ScarfSprite < sLeaser.sprites.Length)
            {
                sLeaser.sprites[desert.ScarfSprite].RemoveFromContainer();
                sLeaser.sprites[desert.ScarfPorl].RemoveFromContainer();
                // Both Trailblazer sprites go to the Midground container and are placed behind
                // sprite 9, the face. OrderScarf then moves the scarf behind the pearl, so the
                // final order is scarf, then pearl, then face.
                rCam.ReturnFContainer("Midground").AddChild(sLeaser.sprites[desert.ScarfSprite]);
                rCam.ReturnFContainer("Midground").AddChild(sLeaser.sprites[desert.ScarfPorl]);
                sLeaser.sprites[desert.ScarfSprite].MoveBehindOtherNode(sLeaser.sprites[9]);
                sLeaser.sprites[desert.ScarfPorl].MoveBehindOtherNode(sLeaser.sprites[9]);
                OrderScarf(self, sLeaser, desert);
            }
            // Dreamer's halo sprite goes to the Bloom container, behind the face, and uses the
            // GhostDistortion shader set in DreamerInitiate. The index check follows the same rule
            // as the scarf check above.
            if (self.player.slugcatStats.name == Slugcat.Dreamer && desert.DreamerEye < sLeaser.sprites.Length)
                {
                sLeaser.sprites[desert.DreamerEye].RemoveFromContainer();

                rCam.ReturnFContainer("Bloom").AddChild(sLeaser.sprites[desert.DreamerEye]);
                sLeaser.sprites[desert.DreamerEye].MoveBehindOtherNode(sLeaser.sprites[9]);
            }
        }

        /// <summary>
        /// Runs the original first so the base sprites exist. The helpers then append their sprites
        /// after them, which makes every stored index one past the base sprite count. Unlike the
        /// other hooks, this one branches on SlugCatClass rather than slugcatStats.name.
        /// </summary>
        public static void PlayerGraphics_InitiateSprites(On.PlayerGraphics.orig_InitiateSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            orig.Invoke(self, sLeaser, rCam);
            if(self == null && self.player == null)
            {
                return;
            }
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
            if (self.player.SlugCatClass == Slugcat.Trailblazer)
            {
                Trailblazer.TrailblazerInitiate(self, desert, sLeaser, rCam);

            }
            if (self.player.SlugCatClass == Slugcat.Dreamer)
            {
                Dreamer.DreamerInitiate(self, desert, sLeaser, rCam);
            }
        }

        private static bool PlayerGraphics_SaintFaceCondition(On.PlayerGraphics.orig_SaintFaceCondition orig, PlayerGraphics self)
        {
            // Returns the original result unchanged.
            return orig.Invoke(self);
        }

        /// <summary>
        /// Calls the original first, so the element swaps, positions and colours set by the helpers
        /// replace the base values for this frame.
        /// </summary>
        private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            orig.Invoke(self, sLeaser, rCam, timeStacker, camPos);
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
            
            if(self.player.slugcatStats.name == Slugcat.Dreamer)
            {
                Dreamer.DreamerDrawSprites(self, sLeaser, rCam, timeStacker, camPos, desert);
            }
            if (self.player.slugcatStats.name == Slugcat.Trailblazer)
            {
                Trailblazer.TrailblazerDrawSprites(self, sLeaser, rCam, timeStacker, camPos, desert);
            }
        }

        /// <summary>
        /// Runs after the base palette is applied. Trailblazer's tongue gets a vertex-colour
        /// gradient, and Dreamer's sprites are recoloured. Nothing is done while the player has no
        /// room.
        /// </summary>
        public static void PlayerGraphics_ApplyPalette(On.PlayerGraphics.orig_ApplyPalette orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
            if (self.player.room == null)
            {
                return;
            }


            // Slugpups under MoreSlugcats take their shortcut colour; every other case uses
            // SlugcatColor for CharacterForColor. markColor and bodyColor start as copies of it,
            // and only markColor is stored in the module.
            Color color = !ModManager.MSC || self.player.SlugCatClass != MoreSlugcatsEnums.SlugcatStatsName.Slugpup ? PlayerGraphics.SlugcatColor(self.CharacterForColor) : self.player.ShortCutColor();
            Color markColor = new Color(color.r, color.g, color.b);
            Color bodyColor = new Color(color.r, color.g, color.b);
            desert.markcolor = markColor;

            if (self.player.slugcatStats.name == Slugcat.Trailblazer)
            {
                // Default tongue band: hue 0.95 to 1, full saturation, lightness 0.75 to 0.9. With
                // custom or jolly colours these are rebuilt around colour slot 2.
                float hueLow = 0.95f;
                float hueHigh = 1f;
                float saturation = 1f;
                float lightLow = 0.75f;
                float lightHigh = 0.9f;
                if (PlayerGraphics.CustomColorsEnabled() || self.useJollyColor)
                {
                    Vector3 hsl = Vector3.one;
                    if (self.useJollyColor)
                    {
                        hsl = Custom.RGB2HSL(PlayerGraphics.JollyColor(self.player.playerState.playerNumber, 2));
                    }
                    else
                    {
                        hsl = Custom.RGB2HSL(PlayerGraphics.CustomColorSafety(2));
                    }
                    // The hue band is 0.05 wide and is placed below the hue when the hue is above
                    // 0.95, which keeps the top at or under 1. Hue 0.98 gives 0.93 to 0.98, and
                    // hue 0.5 gives 0.5 to 0.55.
                    if (hsl.x > 0.95f)
                    {
                        hueHigh = hsl.x;
                        hueLow = hsl.x - 0.05f;
                    }
                    else
                    {
                        hueLow = hsl.x;
                        hueHigh = hsl.x + 0.05f;
                    }
                    saturation = hsl.y;
                    // Lightness works the same way with a 0.15 band. Lightness 0.9 gives 0.75 to
                    // 0.9, and 0.4 gives 0.4 to 0.55.
                    if (hsl.z > 0.85f)
                    {
                        lightHigh = hsl.z;
                        lightLow = hsl.z - 0.15f;
                    }
                    else
                    {
                        lightLow = hsl.z;
                        lightHigh = hsl.z + 0.15f;
                    }
                }
                // blend is sin(m/(n−1)·π) for vertex m of n, so it is 0 at both tongue ends and 1
                // in the middle. With 5 vertices, m=2 gives 1. Hue follows blend, while lightness
                // follows blend^0.15, which rises fast (0.5 becomes about 0.90). The resulting
                // colour is then taken 70% of the way from the palette black.
                for (int m = 0; m < (sLeaser.sprites[desert.tongueSprite] as TriangleMesh).verticeColors.Length; m++)
                {
                    float blend = Mathf.Clamp(Mathf.Sin((float)m / ((sLeaser.sprites[desert.tongueSprite] as TriangleMesh).verticeColors.Length - 1) * Mathf.PI), 0f, 1f);
                    (sLeaser.sprites[desert.tongueSprite] as TriangleMesh).verticeColors[m] = Color.Lerp(palette.blackColor, Custom.HSL2RGB(Mathf.Lerp(hueLow, hueHigh, blend), saturation, Mathf.Lerp(lightLow, lightHigh, Mathf.Pow(blend, 0.15f))), 0.7f);
                }
            }
            if (self.player.slugcatStats.name == Slugcat.Dreamer)
            {

                // Dreamer is recoloured only in story sessions, or in arena for player number 3.
                if ((self.player.room.game.IsStorySession || (self.player.room.game.IsArenaSession && self.player.playerState.playerNumber == 3)))
                {
                    // At karma 9 or above, the body takes a greyer blue and the face sprite is set
                    // to white, or to dark blue when malnourished under MoreSlugcats. Both body
                    // colours are only 8% (darkness 0) down to 4% (darkness 1) of the way from the
                    // palette black.
                    if (self.player.Karma >= 9)
                    {
                        bodyColor = Color.Lerp(palette.blackColor, Custom.HSL2RGB(0.57055557f, 0.24f, 0.3f), Mathf.Lerp(0.08f, 0.04f, palette.darkness));
                        sLeaser.sprites[9].color = new Color(1f, 1f, 1f);
                        if (ModManager.MSC && self.player.Malnourished)
                        {
                            sLeaser.sprites[9].color = new Color(0f, 0.1f, 0.2f);
                        }
                    }
                    else
                    {
                        bodyColor = Color.Lerp(palette.blackColor, Custom.HSL2RGB(0.63055557f, 0.54f, 0.5f), Mathf.Lerp(0.08f, 0.04f, palette.darkness));
                    }
                    // After the hypothermia blend, every sprite except the face gets the body
                    // colour, including the halo sprite appended by DreamerInitiate.
                    bodyColor = self.HypothermiaColorBlend(bodyColor);
                    for (int i = 0; i < sLeaser.sprites.Length; i++)
                    {
                        if (i != 9)
                        {
                            sLeaser.sprites[i].color = bodyColor;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For Trailblazer, "Rags" and "Rags Pearl" are appended after the original entries,
        /// because InsertRange at 0 puts the original list first. The draw code reads custom colour
        /// slots 2 and 3 for the scarf and the pearl.
        /// </summary>
        private static List<string> PlayerGraphics_ColoredBodyPartList(On.PlayerGraphics.orig_ColoredBodyPartList orig, SlugcatStats.Name slugcatID)
        {
            if (slugcatID == Slugcat.Trailblazer)
            {
                List<string> list = new List<string> () {
                "Rags",
                "Rags Pearl"
                };
                list.InsertRange(0, orig.Invoke(slugcatID));
                return list;
            }
            return orig.Invoke(slugcatID);
        }
        
        private static void PlayerGraphics_MSCUpdate(On.PlayerGraphics.orig_MSCUpdate orig, PlayerGraphics self)
        {
            orig.Invoke(self);
            if (!self.player.IsDesertCat(out var desert))
            {
                return;
            }
        }
        /// <summary>
        /// Layers the scarf behind its pearl; both stay behind the face sprite.
        /// </summary>
        public static void OrderScarf(PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, DesiccationData module)
        {
            // Called from AddToContainer and again on every draw, so the scarf stays behind the
            // pearl whatever else has been moved in the container.
            sLeaser.sprites[module.ScarfSprite].MoveBehindOtherNode(sLeaser.sprites[module.ScarfPorl]);
        }
        /// <summary>
        /// Builds the scarf mesh in screen space each frame. It starts at the attach point and, for
        /// each node i, writes the four vertices i·4 to i·4+3. Positions blend slot 1 to slot 0 and
        /// directions blend slot 4 to slot 3 by timeStacker. The mesh is made with
        /// Scarf.GetLength(0) segments, which matches this loop.
        /// </summary>
        public static void TrailScarf(PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, float timeStacker, Vector2 camPos, DesiccationData module)
        {
            float lastWidth = 0f;
            Vector2 prevPos = ScarfAttachPos(self, module, timeStacker, new Vector2(module.scarfX, module.scarfY));
            Vector2[,] scarf = module.Scarf;
            TriangleMesh triangleMesh = (TriangleMesh)sLeaser.sprites[module.ScarfSprite];
            for (int i = 0; i < scarf.GetLength(0); i++)
            {
                // t runs from 0 at the root to 1 at the tip. The width is 2 + 2·sin(t²·π)
                // times the x part of the blended direction, so the scarf is widest past the
                // middle and pinches off at both ends.
                float t = (float)i / (scarf.GetLength(0) - 1);
                Vector2 pos = Vector2.Lerp(scarf[i, 1], scarf[i, 0], timeStacker);
                float width = (2f + 2f * Mathf.Sin(Mathf.Pow(t, 2f) * Mathf.PI)) * Vector3.Slerp(scarf[i, 4], scarf[i, 3], timeStacker).x;
                // dir points from the node back toward the previous point. If the two coincide,
                // Unity's normalized returns a zero vector, and the quad collapses onto the
                // points.
                Vector2 dir = (prevPos - pos).normalized;
                Vector2 perp = Custom.PerpendicularVector(dir);
                // Each quad is stretched by a fifth of its length at both ends so neighbouring
                // quads overlap and leave no gap. prevPos then carries over as the start point for
                // the next segment.
                float overlap = Vector2.Distance(prevPos, pos) / 5f;
                // The quad's start uses the average of the previous and current widths; for
                // example, lastWidth 2 and width 4 give a half-span of 3. The end uses the full
                // current width. A negative width, from a negative direction x, swaps the two
                // sides.
                triangleMesh.MoveVertice(i * 4, prevPos - dir * overlap - perp * (width + lastWidth) * 0.5f - camPos);
                triangleMesh.MoveVertice(i * 4 + 1, prevPos - dir * overlap + perp * (width + lastWidth) * 0.5f - camPos);
                triangleMesh.MoveVertice(i * 4 + 2, pos + dir * overlap - perp * width - camPos);
                triangleMesh.MoveVertice(i * 4 + 3, pos + dir * overlap + perp * width - camPos);
                prevPos = pos;
                lastWidth = width;
            }
        }
        /// <summary>
        /// Interpolates the head position by timeStacker, adds the offset, then adds the head
        /// rotation (slerped from PrevHeadRotation) converted by ToVector2InPoints and scaled by
        /// 15. Passing timeStacker 1 gives the current-frame position, as the simulation and the
        /// reset do.
        /// </summary>
        public static Vector2 ScarfAttachPos(this PlayerGraphics self, DesiccationData module, float timeStacker, Vector2 offset) => Vector2.Lerp(self.head.lastPos + offset, self.head.pos + offset, timeStacker) + (Vector3.Slerp(module.PrevHeadRotation, self.head.connection.Rotation, timeStacker)).ToVector2InPoints() * 15f;
       
    
    

        internal class Tongue
        {
            /// <summary>
            /// Feeds the tongue rope into the graphics rope segments. lastStretch is saved before
            /// stretch is updated, so the draw code can interpolate between the two.
            /// </summary>
            public static void TongueUpdate(PlayerGraphics self)
            {
                self.lastStretch = self.stretch;
                self.stretch = self.RopeStretchFac;
                List<Vector2> points = new List<Vector2>();
                // Points run from the rope's last position down to index 1, with index 0 skipped,
                // and the body chunk is added at the end.
                for (int i = self.player.tongue.rope.TotalPositions - 1; i > 0; i--)
                {
                    points.Add(self.player.tongue.rope.GetPosition(i));
                }
                points.Add(self.player.mainBodyChunk.pos);
                float totalLength = 0f;
                for (int j = 1; j < points.Count; j++)
                {
                    totalLength += Vector2.Distance(points[j - 1], points[j]);
                }
                float walked = 0f;
                // Each point is aligned at its fraction of the path length walked so far. Points
                // at distances 0, 10 and 30 along a path 30 long get fractions 0, 1/3 and 1.
                for (int k = 0; k < points.Count; k++)
                {
                    if (k > 0)
                    {
                        walked += Vector2.Distance(points[k - 1], points[k]);
                    }
                    // If every point lies in the same place, totalLength is 0 and walked / totalLength is NaN or
                    // undefined; the draw code partly covers for this by skipping NaN lengths.
                    self.AlignRope(walked / totalLength, points[k]);
                }
                // The order is update every segment, then connect each segment to the one before
                // it, then clear claimedForBend so the next frame starts with no segment claimed.
                for (int l = 0; l < self.ropeSegments.Length; l++)
                {
                    self.ropeSegments[l].Update();
                }
                for (int m = 1; m < self.ropeSegments.Length; m++)
                {
                    self.ConnectRopeSegments(m, m - 1);
                }
                for (int n = 0; n < self.ropeSegments.Length; n++)
                {
                    self.ropeSegments[n].claimedForBend = false;
                }
            }
        }
        internal class Trailblazer 
        {

            /// <summary>
            /// Advances the scarf simulation by one step. The first pass moves each node, turns its
            /// direction and applies water or air forces; terrain collision runs on some nodes. The
            /// second pass pulls neighbours toward a 7-unit spacing, adds a bend push, smooths the
            /// directions, and pins the root to the head.
            /// </summary>
            public static void ApplyRagMovement(PlayerGraphics self, DesiccationData module)
            {
                Vector2[,] scarf = module.Scarf;
                float restLength = 7f;
                // Each scarf node keeps six slots: 0 position, 1 last position, 2 velocity, 3
                // current direction, 4 last direction, 5 drift of that direction. The row count
                // sets the scarf length; with a single row, t becomes 0/0.
                for (int j = 0; j < scarf.GetLength(0); j++)
                {
                    float t = (float)j / (scarf.GetLength(0) - 1);
                    scarf[j, 1] = scarf[j, 0];
                    scarf[j, 0] += scarf[j, 2];
                    // Mathf.InverseLerp(1, 0, j) is 1 for j=0 and clamps to 0 for every later
                    // node. Only the root receives this rotation push, and the second pass pins
                    // the root and zeroes its velocity.
                    scarf[j, 2] -= self.player.firstChunk.Rotation * Mathf.InverseLerp(1f, 0f, j) * 0.8f;
                    scarf[j, 4] = scarf[j, 3];
                    // How far the direction turns toward the drift grows with how far the node
                    // moved this step: a move of 1 gives 0.05, and 18 or more gives 0.3.
                    scarf[j, 3] = (scarf[j, 3] + scarf[j, 5] * Custom.LerpMap(Vector2.Distance(scarf[j, 0], scarf[j, 1]), 1f, 18f, 0.05f, 0.3f)).normalized;
                    // The drift gets a random nudge whose size grows with movement, as
                    // InverseLerp(1, 18, distance)^0.3. A node that has not moved gets no nudge.
                    scarf[j, 5] = (scarf[j, 5] + Custom.RNV() * UnityEngine.Random.value * Mathf.Pow(Mathf.InverseLerp(1f, 18f, Vector2.Distance(scarf[j, 0], scarf[j, 1])), 0.3f)).normalized;
                    if (self.player.room.PointSubmerged(scarf[j, 0]))
                    {
                        // Under water, velocity is damped by speed: speed 1 keeps all of it, and
                        // speed 10 keeps half. The curve exponent runs from 1.4 at the root to 0.4
                        // at the tip. A slight upward drift and random jitter follow.
                        scarf[j, 2] *= Custom.LerpMap((scarf[j, 2]).magnitude, 1f, 10f, 1f, 0.5f, Mathf.Lerp(1.4f, 0.4f, t));
                        scarf[j, 2].y += 0.05f;
                        scarf[j, 2] += Custom.RNV() * 0.1f;
                    }
                    else
                    {
                        // In air, drag rises with movement: a move of 1 keeps 0.999 of the
                        // velocity, and 6 keeps 0.7. Gravity scales from 0.6 at a move of 1 down
                        // to 0 at a move of 6, so fast-moving nodes fall less.
                        scarf[j, 2] *= Custom.LerpMap(Vector2.Distance(scarf[j, 0], scarf[j, 1]), 1f, 6f, 0.999f, 0.7f, Mathf.Lerp(1.5f, 0.5f, t));
                        scarf[j, 2].y -= self.player.room.gravity * Custom.LerpMap(Vector2.Distance(scarf[j, 0], scarf[j, 1]), 1f, 6f, 0.6f, 0f);
                        // Terrain collision runs only for nodes 2, 5, 8 and so on, plus the last
                        // node, using the module's one scratch collision object. On a wall contact
                        // the vertical speed is cut to 0.6; on a floor or ceiling contact the
                        // horizontal speed is.
                        if (j % 3 == 2 || j == scarf.GetLength(0) - 1)
                        {
                            SharedPhysics.TerrainCollisionData cd = module.ScratchTerrainCollisionData.Set(scarf[j, 0], scarf[j, 1], scarf[j, 2], 1f, new IntVector2(0, 0), false);
                            cd = SharedPhysics.HorizontalCollision(self.player.room, cd);
                            cd = SharedPhysics.VerticalCollision(self.player.room, cd);
                            cd = SharedPhysics.SlopesVertically(self.player.room, cd);
                            scarf[j, 0] = cd.pos;
                            scarf[j, 2] = cd.vel;
                            if (cd.contactPoint.x != 0)
                            {
                                scarf[j, 2].y *= 0.6f;
                            }
                            if (cd.contactPoint.y != 0)
                            {
                                scarf[j, 2].x *= 0.6f;
                            }
                        }
                    }
                }
                for (int k = 0; k < scarf.GetLength(0); k++)
                {
                    if (k > 0)
                    {
                        Vector2 dir = (scarf[k, 0] - scarf[k - 1, 0]).normalized;
                        float dist = Vector2.Distance(scarf[k, 0], scarf[k - 1, 0]);
                        float strength = ((dist > restLength) ? 0.5f : 0.25f);
                        // Each neighbour pair is corrected toward the rest length of 7. The
                        // correction is stronger (0.5) when the pair is stretched and weaker
                        // (0.25) when it is compressed, and it is applied to both position and
                        // velocity. At distance 9 each node moves 1 toward the other, closing the
                        // gap to 7. At distance 5 each moves 0.5 apart, giving 6.
                        scarf[k, 0] += dir * (restLength - dist) * strength;
                        scarf[k, 2] += dir * (restLength - dist) * strength;
                        scarf[k - 1, 0] -= dir * (restLength - dist) * strength;
                        scarf[k - 1, 2] -= dir * (restLength - dist) * strength;
                        if (k > 1)
                        {
                           // A fixed push of 0.2 drives nodes two apart away from each other,
                           // which gives the scarf some stiffness against folding.
                           dir = (scarf[k, 0] - scarf[k - 2, 0]).normalized;
                            scarf[k, 2] += dir * 0.2f;
                           scarf[k - 2, 2] -= dir * 0.2f;
                        }
                        if (k < scarf.GetLength(0) - 1)
                        {
                            // Interior nodes blend their direction and drift toward a neighbour
                            // average weighted 2:1 toward the root. The drift blends faster when
                            // the node moves more, from 0.05 at a move of 1 up to 0.5 at 8. The
                            // last node is skipped because it has no k+1.
                            scarf[k, 3] = Vector3.Slerp(scarf[k, 3], (scarf[k - 1, 3] * 2f + scarf[k + 1, 3]) / 3f, 0.1f);
                            scarf[k, 5] = Vector3.Slerp(scarf[k, 5], (scarf[k - 1, 5] * 2f + scarf[k + 1, 5]) / 3f, Custom.LerpMap(Vector2.Distance(scarf[k, 1], scarf[k, 0]), 1f, 8f, 0.05f, 0.5f));
                        }
                    }
                    else
                    {
                        // The root is pinned to the current-frame attach point and its velocity
                        // zeroed. The next iteration's spacing step for k=1 can still move it
                        // slightly.
                        scarf[k, 0] =  Cosmetics.ScarfAttachPos(self,module, 1f, new Vector2(module.scarfX, module.scarfY));
                        scarf[k, 2] *= 0f;
                    }
                }
            }

            /// <summary>
            /// Appends three sprites after the base ones, in this order: scarf at the old length,
            /// pearl at length+1 and tongue at length+2. SpinesCount is stored with the same value
            /// as ScarfPorl. The tongue mesh has ropeSegments.Length−1 segments and the scarf mesh
            /// has one segment per scarf node, matching the vertex indexing in the draw code.
            /// </summary>
            public static void TrailblazerInitiate(PlayerGraphics self, DesiccationData desert, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
            {
                int cosmetics = 3;
                int reqnodes = 0;
                desert.ScarfSprite = sLeaser.sprites.Length;
                desert.ScarfPorl = sLeaser.sprites.Length + 1;
                desert.SpinesCount = sLeaser.sprites.Length + 1;
                desert.tongueSprite = sLeaser.sprites.Length + 2;
                Array.Resize(ref sLeaser.sprites, sLeaser.sprites.Length + cosmetics + reqnodes);
                sLeaser.sprites[desert.tongueSprite] = TriangleMesh.MakeLongMesh(self.ropeSegments.Length - 1, false, true);
                sLeaser.sprites[desert.ScarfSprite] = TriangleMesh.MakeLongMesh(desert.Scarf.GetLength(0), false, false);
                sLeaser.sprites[desert.ScarfSprite].shader = rCam.game.rainWorld.Shaders["JaggedSquare"];
                sLeaser.sprites[desert.ScarfSprite].alpha = 1f;
                
                sLeaser.sprites[desert.ScarfPorl] = new FSprite("WormEye", true);
                // AddToContainer runs again so the new sprites reach the Midground container in
                // the order set by the hook above.
                self.AddToContainer(sLeaser, rCam, null);
            }
            /// <summary>
            /// Positions the tongue and the scarf, swaps in atlas elements with the "TB" prefix and
            /// colours the scarf and pearl. Sprite 3 is the head, 4 the legs, 5 the body, 6 the
            /// hands and 9 the face. v places the pearl at the head plus the module's scarf offset.
            /// </summary>
            public static void TrailblazerDrawSprites(PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos, DesiccationData desert)
            {
                FSprite head = sLeaser.sprites[3];
                FSprite leg = sLeaser.sprites[4];
                FSprite body = sLeaser.sprites[5];
                FSprite hands = sLeaser.sprites[6];
                string spritename = head.element.name.Substring(5);
                Vector2 v = new Vector2(sLeaser.sprites[3].x + desert.scarfX + 0.29f, sLeaser.sprites[3].y + desert.scarfY - 0.5f);
                if (self.player.slugcatStats.name == Slugcat.Trailblazer && self.player.room != null)
                {
                    Vector2 prevPos = Vector2.Lerp(self.drawPositions[0, 1], self.drawPositions[0, 0], timeStacker);
                    Vector2 pos = Vector2.Lerp(self.drawPositions[1, 1], self.drawPositions[1, 0], timeStacker);
                    Vector2 b = Vector2.Lerp(self.head.lastPos, self.head.pos, timeStacker);
                    float stretchFac = Mathf.Lerp(self.lastStretch, self.stretch, timeStacker);
                    // The tongue starts at rope segment 0, pushed 1 unit away from segment 1.
                    prevPos = Vector2.Lerp(self.ropeSegments[0].lastPos, self.ropeSegments[0].pos, timeStacker);
                    prevPos += Custom.DirVec(Vector2.Lerp(self.ropeSegments[1].lastPos, self.ropeSegments[1].pos, timeStacker), prevPos) * 1f;
                    float totalLength = 0f;
                    for (int j = 1; j < self.ropeSegments.Length; j++)
                    {
                        float t = (float)j / (self.ropeSegments.Length - 1);
                        // The last two segments are placed at the face sprite, converted back to
                        // world space by adding camPos, so the tongue ends at the mouth however
                        // the rope lies.
                        if (j >= self.ropeSegments.Length - 2)
                        {
                            pos = new Vector2(sLeaser.sprites[9].x + camPos.x, sLeaser.sprites[9].y + camPos.y);
                        }
                        else
                        {
                            pos = Vector2.Lerp(self.ropeSegments[j].lastPos, self.ropeSegments[j].pos, timeStacker);
                        }
                        Vector2 perp = Custom.PerpendicularVector((prevPos - pos).normalized);
                        // The tongue is 0.2 + 1.6 wide at its ends; in the middle the width moves
                        // toward the stretch factor stretchFac, so a stretched tongue gets thinner around
                        // its midpoint.
                        float width = 0.2f + 1.6f * Mathf.Lerp(1f, stretchFac, Mathf.Pow(Mathf.Sin(t * Mathf.PI), 0.7f));
                        Vector2 firstCorner = prevPos - perp * width;
                        Vector2 lastCorner = pos + perp * width;
                        float diagonal = Mathf.Sqrt(Mathf.Pow(firstCorner.x - lastCorner.x, 2f) + Mathf.Pow(firstCorner.y - lastCorner.y, 2f));
                        if (!float.IsNaN(diagonal))
                        {
                            totalLength += diagonal;
                        }
                        (sLeaser.sprites[desert.tongueSprite] as TriangleMesh).MoveVertice((j - 1) * 4, firstCorner - camPos);
                        (sLeaser.sprites[desert.tongueSprite] as TriangleMesh).MoveVertice((j - 1) * 4 + 1, prevPos + perp * width - camPos);
                        (sLeaser.sprites[desert.tongueSprite] as TriangleMesh).MoveVertice((j - 1) * 4 + 2, pos - perp * width - camPos);
                        (sLeaser.sprites[desert.tongueSprite] as TriangleMesh).MoveVertice((j - 1) * 4 + 3, lastCorner - camPos);
                        prevPos = pos;
                    }
                    // The tongue mesh is shown only while the tongue is free or attached.
                    if (self.player.tongue.Free || self.player.tongue.Attached)
                    {
                        sLeaser.sprites[desert.tongueSprite].isVisible = true;
                    }
                    else
                    {
                        sLeaser.sprites[desert.tongueSprite].isVisible = false;
                    }
                }
                TrailScarf(self, sLeaser, timeStacker, camPos, desert);
                OrderScarf(self, sLeaser, desert);
                // The StartsWith("TB") checks keep the prefix from being added twice, since this
                // runs every frame on sprites that may already have been swapped. A base element
                // change puts back an unprefixed name, which is then swapped again. Pup rendering
                // keeps the base elements.
                if (!self.RenderAsPup)
                {
                    if (!head.element.name.StartsWith("TB") && head.element.name.StartsWith("HeadA"))
                    {
                        head.element = Futile.atlasManager.GetElementWithName("TB" + head.element.name);
                    }
                    if (!hands.element.name.StartsWith("TB") && hands.element.name.StartsWith("Player"))
                    {
                        hands.element = Futile.atlasManager.GetElementWithName("TB" + hands.element.name);
                    }
                    if (!body.element.name.StartsWith("TB") && body.element.name.StartsWith("Player"))
                    {
                        body.element = Futile.atlasManager.GetElementWithName("TB" + body.element.name);
                    }
                    if (!leg.element.name.StartsWith("TB") && leg.element.name.StartsWith("LegsA"))
                    {
                        leg.element = Futile.atlasManager.GetElementWithName("TB" + leg.element.name);
                    }
                }
                // With flipDirection 1 and a head element whose name contains HeadA0 to HeadA4,
                // the head is drawn unmirrored. With flipDirection 0 it is mirrored.
                if (self.player.flipDirection == 1 && (head.element.name.Contains("HeadA" + (0).ToString()) || head.element.name.Contains("HeadA" + (1).ToString())
                || head.element.name.Contains("HeadA" + (2).ToString()) || head.element.name.Contains("HeadA" + (3).ToString()) ||
                 head.element.name.Contains("HeadA" + (4).ToString())))
                {
                    head.scaleX = 1f;
                }
                if (self.player.flipDirection == 0)
                {
                    head.scaleX = -1f;
                }
                if (desert.ScarfSprite < sLeaser.sprites.Length)
                {
                    sLeaser.sprites[desert.ScarfPorl].x = v.x;
                    sLeaser.sprites[desert.ScarfPorl].y = v.y;
                    sLeaser.sprites[desert.ScarfPorl].rotation = sLeaser.sprites[3].rotation;
                    // With MMF and custom colours enabled, the scarf and pearl take custom slots 2
                    // and 3; otherwise they use the module's ScarfColor and PorlColor.
                    if (ModManager.MMF && PlayerGraphics.CustomColorsEnabled())
                    {
                        Color scarfColor = PlayerGraphics.CustomColorSafety(2);
                        Color pearlColor = PlayerGraphics.CustomColorSafety(3);
                        sLeaser.sprites[desert.ScarfSprite].color = scarfColor;
                        sLeaser.sprites[desert.ScarfPorl].color = pearlColor;
                    }
                    else
                    {
                        sLeaser.sprites[desert.ScarfSprite].color = desert.ScarfColor;
                        sLeaser.sprites[desert.ScarfPorl].color = desert.PorlColor;
                    }
                }
            }
            public static void TrailblazerReset(PlayerGraphics self, DesiccationData module)
            {
                // Every scarf node is collapsed onto the current attach point with zero velocity,
                // and every rope segment onto the main body chunk, so the next simulation step
                // starts from rest.
                Vector2 attachPos =  Cosmetics.ScarfAttachPos(self,module, 1f, new Vector2(module.scarfX, module.scarfY));
                for (int i = 0; i < module.Scarf.GetLength(0); i++)
                {
                    module.Scarf[i, 0] = attachPos;
                    module.Scarf[i, 1] = attachPos;
                    module.Scarf[i, 2] *= 0f;
                }
                for (int j = 0; j < self.ropeSegments.Length; j++)
                {
                    self.ropeSegments[j].pos = self.player.mainBodyChunk.pos;
                    self.ropeSegments[j].lastPos = self.player.mainBodyChunk.pos;
                    self.ropeSegments[j].vel *= 0f;
                }
            }
        }
        internal class Dreamer
        {
            /// <summary>
            /// Updates each tentacle and places its base at 8 units from the body at 45° + 90°·i,
            /// so i=0 sits at 45° and i=1 at 135°. Tentacles at or past tentaclesVisible get
            /// InactiveUpdate; the rest get ActiveUpdate.
            /// </summary>
            public static void DreamerUpdate(PlayerGraphics self)
            {
                for (int i = 0; i < self.tentacles.Length; i++)
                {
                    self.tentacles[i].Update();
                    self.tentacles[i].SetPosition(self.player.mainBodyChunk.pos + Custom.DegToVec(45f + 90f * i) * 8f);
                    if (i >= self.tentaclesVisible)
                    {
                        self.tentacles[i].InactiveUpdate();
                    }
                    else
                    {
                        self.tentacles[i].ActiveUpdate();
                    }
                }
            }
            /// <summary>
            /// Appends one white sprite with the GhostDistortion shader as the halo and records its
            /// index. It then calls AddToContainer so the hook moves the sprite to the Bloom
            /// container.
            /// </summary>
            public static void DreamerInitiate(PlayerGraphics self, DesiccationData desert, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
            {

                desert.DreamerEye = sLeaser.sprites.Length;
                Array.Resize(ref sLeaser.sprites, sLeaser.sprites.Length + 1);
                sLeaser.sprites[desert.DreamerEye] = new FSprite("Futile_White", true);
                sLeaser.sprites[desert.DreamerEye].shader = rCam.game.rainWorld.Shaders["GhostDistortion"];

                self.AddToContainer(sLeaser, rCam, null);
            }
            /// <summary>
            /// Swaps atlas elements using "Drmr" prefixes and places and scales the halo. The body,
            /// hands and face are swapped only at karma 9 or above, and the head uses the "DrmrK10"
            /// prefix. The legs take the "TB" prefix, shared with Trailblazer.
            /// </summary>
            public static void DreamerDrawSprites(PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos, DesiccationData desert)
            {
                float xOffset = 0f; 
                float yOffset = 8f;
                Vector2 v = new Vector2(sLeaser.sprites[3].x + xOffset , sLeaser.sprites[3].y + yOffset);
                float xOffsetBody = 0f; 
                float yOffsetBody = 4f; 
                FSprite head = sLeaser.sprites[3];
                FSprite leg = sLeaser.sprites[4];
                FSprite body = sLeaser.sprites[5];
                FSprite hands = sLeaser.sprites[6];
                FSprite face = sLeaser.sprites[9];

                if (!body.element.name.StartsWith("Drmr") && body.element.name.StartsWith("Player") && self.player.Karma >= 9)
                {
                    body.element = Futile.atlasManager.GetElementWithName("Drmr" + body.element.name);
                }
                if (!hands.element.name.StartsWith("Drmr") && hands.element.name.StartsWith("Player") && self.player.Karma >= 9)
                {
                    hands.element = Futile.atlasManager.GetElementWithName("Drmr" + hands.element.name);
                }
                if (!face.element.name.StartsWith("Drmr") && face.element.name.StartsWith("Face") && self.player.Karma >= 9)
                {
                    face.element = Futile.atlasManager.GetElementWithName("Drmr" + face.element.name);
                }
                if (!head.element.name.StartsWith("DrmrK10") && head.element.name.StartsWith("HeadA") && self.player.Karma >= 0)
                {
                    head.element = Futile.atlasManager.GetElementWithName("DrmrK10" + head.element.name);
                }
                else if (!head.element.name.StartsWith("Drmr") && head.element.name.StartsWith("HeadA"))
                {
                    head.element = Futile.atlasManager.GetElementWithName("Drmr" + head.element.name);
                }
                if (!leg.element.name.StartsWith("TB") && leg.element.name.StartsWith("LegsA"))
                {
                    leg.element = Futile.atlasManager.GetElementWithName("TB" + leg.element.name);
                }
                if (self.player.bodyMode == BodyModeIndex.Crawl)
                {
                    xOffsetBody = 3f * self.player.flipDirection;
                    yOffsetBody = 2f;
                }
                Vector2 B = new Vector2(sLeaser.sprites[3].x + xOffsetBody, sLeaser.sprites[3].y + yOffsetBody);
                if (self.player.bodyMode == BodyModeIndex.Dead)
                {
                    B = new Vector2(face.x, face.y + 7f);
                }

                // Halo scale is haloDrain times counter·0.5; Mathf.Lerp clamps that factor, so
                // counter 2 or above gives the full haloDrain. The halo is centred on the head
                // sprite.
                desert.haloJumpCount = Mathf.Lerp(0f, desert.haloDrain, desert.counter * 0.5f);
                sLeaser.sprites[desert.DreamerEye].x = sLeaser.sprites[3].x; 
                sLeaser.sprites[desert.DreamerEye].y = sLeaser.sprites[3].y;
                sLeaser.sprites[desert.DreamerEye].scale = desert.haloJumpCount;
                // haloDrain decays by 0.5 per draw call while it is 7 or more and by 1 below 7; a
                // negative value is set to 0 on the next call. From 8 it goes 7.5, 7, 6.5, 5.5 and
                // onward to −0.5, then 0. It is stepped per draw call, not per game update.
                if (desert.haloDrain > 0 && desert.haloDrain < 7)
                {
                    desert.haloDrain -= 1f;
                }
                else if (desert.haloDrain > 0)
                {
                    desert.haloDrain -= 0.5f;
                }
                else if (desert.haloDrain < 0)
                {
                    desert.haloDrain = 0f;
                }


                Color c = new Color(135/255f, 93/255f, 47/255f);
                c = self.HypothermiaColorBlend(c);
            }
        }
    }
}
