/*
 * Adds a custom oracle to room T7_AI and styles it. In story sessions, Room_ReadyForAI creates an
 * oracle in that room. Oracle_ctor gives oracles built there the DOracle.T7 ID, no pearls, a new
 * arm and a DustOracleBehavior. The update and graphics hooks check that ID: they reset health
 * after each update and recolor the arm joints, umbilical cord, gown, body, hands and feet in teal
 * and purple tones. Swarmer setup is skipped by room name rather than by ID. OnEnable attaches all
 * the hooks.
 */
using Desiccation.Enums;
using RWCustom;
using System.Collections.Generic;
using UnityEngine;
using static OracleGraphics;
namespace Desiccation.TopmostDuststorms
{
    internal class T7Oracle
    {
        public static void OnEnable()
        {
            On.Oracle.ctor += Oracle_ctor;
            On.Room.ReadyForAI += Room_ReadyForAI;
            On.OracleGraphics.ArmJointGraphics.ApplyPalette += ArmJointGraphics_ApplyPalette;
            On.OracleGraphics.ApplyPalette += OracleGraphics_ApplyPalette;
            On.OracleGraphics.Gown.Color += Gown_Color;
            On.OracleGraphics.UbilicalCord.ApplyPalette += UbilicalCord_ApplyPalette;
            On.Oracle.SetUpSwarmers += Oracle_SetUpSwarmers;
            On.Oracle.Update += Oracle_Update;
        }

        private static void Oracle_Update(On.Oracle.orig_Update orig, Oracle self, bool eu)
        {
            orig.Invoke(self, eu);
            if (self.ID == DOracle.T7)
            {
                // Health is set back to 1 after every base update, so any change made during the
                // update does not carry over.
                self.health = 1f;
            }
        }

        private static void ArmJointGraphics_ApplyPalette(On.OracleGraphics.ArmJointGraphics.orig_ApplyPalette orig, ArmJointGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (self.owner.oracle.ID == DOracle.T7)
            {
                Color color = new Color(0.1f, 0.76f, 0.56f);
                // The metal becomes 90% palette black and 10% teal, so it follows the room's
                // darkness.
                self.metalColor = Color.Lerp(color, palette.blackColor, 0.9f);

            }
        }

        /// <summary>
        /// The main cord sprite takes the first arm joint's metalColor. The segments blend base and
        /// highlight colors with that metal. Small cords with color index 0, 1 or 2 get metal,
        /// blue-tinted or white-tinted metal, and any other index keeps the color the base code
        /// set.
        /// </summary>
        private static void UbilicalCord_ApplyPalette(On.OracleGraphics.UbilicalCord.orig_ApplyPalette orig, UbilicalCord self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (self.owner.oracle.ID == DOracle.T7)
            {
                sLeaser.sprites[self.firstSprite].color = self.owner.armJointGraphics[0].metalColor;
                for (int index = 0; index < self.coord.GetLength(0); ++index)
                {
                    sLeaser.sprites[self.SegmentSprite(index, 0)].color = Color.Lerp(self.owner.armJointGraphics[0].BaseColor(new Vector2()), self.owner.armJointGraphics[0].metalColor, 0.5f);
                    sLeaser.sprites[self.SegmentSprite(index, 1)].color = Color.Lerp(self.owner.armJointGraphics[0].HighLightColor(new Vector2()), self.owner.armJointGraphics[0].metalColor, 0.35f);
                }
                for (int sc = 0; sc < self.smallCords.GetLength(0); sc++)
                {
                    if (self.smallCoordColors[sc] == 0)
                    {
                        sLeaser.sprites[self.SmallCordSprite(sc)].color = self.owner.armJointGraphics[0].metalColor;//small cable colors
                    }
                    else if (self.smallCoordColors[sc] == 1)
                    {
                        sLeaser.sprites[self.SmallCordSprite(sc)].color = Color.Lerp(new Color(0.2f, 0.55f, 0.85f), self.owner.armJointGraphics[0].metalColor, 0.5f);
                    }
                    else if (self.smallCoordColors[sc] == 2)
                    {
                        sLeaser.sprites[self.SmallCordSprite(sc)].color = Color.Lerp(new Color(1f, 1f, 1f), self.owner.armJointGraphics[0].metalColor, 0.5f);
                    }

                }

            }
        }
        private static void Oracle_SetUpSwarmers(On.Oracle.orig_SetUpSwarmers orig, Oracle self)
        {
            // In T7_AI the base setup is not called, so no swarmers are created there.
            if (self.room.abstractRoom.name == "T7_AI")
            {

            }
            else
            {
                orig.Invoke(self);
            }
        }
        private static Color Gown_Color(On.OracleGraphics.Gown.orig_Color orig, OracleGraphics.Gown self, float f)
        {
            if (self.owner.oracle.ID == DOracle.T7)
            {
                // Hue runs from 0.855 at f = 0 to 0.7 at f = 1, and lightness from 0.4 to 0.2. For
                // example, f = 0.5 gives hue 0.7775 and lightness 0.3.
                return RWCustom.Custom.HSL2RGB(Mathf.Lerp(0.855f, 0.7f, f), 0.5f, Mathf.Lerp(0.4f, 0.2f, f));
            }

            else
            {
                return orig.Invoke(self, f);
            }
        }
        private static void OracleGraphics_ApplyPalette(On.OracleGraphics.orig_ApplyPalette orig, OracleGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig.Invoke(self, sLeaser, rCam, palette);
            if (self.oracle.ID == DOracle.T7)
            {
                Color color = new Color(0.1f, 0.8f, 0.6f);
                // shade is gray pulled toward palette black by the palette's darkness. MasterColor
                // keeps 20% of the teal.
                Color shade = Color.Lerp(Color.gray, palette.blackColor, palette.darkness);
                Color MasterColor = Color.Lerp(shade, color, 0.2f);
                for (int j = 0; j < self.armJointGraphics.Length; j++)
                {
                    self.armJointGraphics[j].metalColor = MasterColor;
                }
                for (int i = 0; i < self.owner.bodyChunks.Length; i++)
                {
                    sLeaser.sprites[self.firstBodyChunkSprite + i].color = color;
                }
                //body
                sLeaser.sprites[self.neckSprite].color = color;
                sLeaser.sprites[self.HeadSprite].color = color;
                sLeaser.sprites[self.ChinSprite].color = color;
                sLeaser.sprites[self.fadeSprite].color = new Color(0.0f, 1f, 0.34f);

                // Loops over the two sides, each with its own phone, eye, hand and foot sprites.
                for (int l = 0; l < 2; l++)
                {
                    // Without arm joints, all three phone sprites are shaded. With them, the third
                    // phone sprite is hidden instead.
                    if (self.armJointGraphics.Length == 0)
                    {
                        sLeaser.sprites[self.PhoneSprite(l, 0)].color = shade;
                        sLeaser.sprites[self.PhoneSprite(l, 1)].color = shade;
                        sLeaser.sprites[self.EyeSprite(l)].color = new Color(0.0f, 0.02f, 0f);
                        sLeaser.sprites[self.PhoneSprite(l, 2)].color = shade;
                    }
                    else
                    {
                        sLeaser.sprites[self.PhoneSprite(l, 0)].color = shade;
                        sLeaser.sprites[self.EyeSprite(l)].color = new Color(0f, 0.02f, 0.01f);
                        sLeaser.sprites[self.PhoneSprite(l, 1)].color = shade;
                        sLeaser.sprites[self.PhoneSprite(l, 2)].isVisible = false;
                    }
                    sLeaser.sprites[self.HandSprite(l, 0)].color = color;

                    // Each of the 7 quads on the hand mesh alternates gown shades 0.4 and 0 across
                    // its four vertices, covering vertices 0 to 27.
                    if (self.gown != null)
                    {
                        for (int k = 0; k < 7; k++)
                        {
                            (sLeaser.sprites[self.HandSprite(l, 1)] as TriangleMesh).verticeColors[k * 4] = self.gown.Color(0.4f);
                            (sLeaser.sprites[self.HandSprite(l, 1)] as TriangleMesh).verticeColors[k * 4 + 1] = self.gown.Color(0f);
                            (sLeaser.sprites[self.HandSprite(l, 1)] as TriangleMesh).verticeColors[k * 4 + 2] = self.gown.Color(0.4f);
                            (sLeaser.sprites[self.HandSprite(l, 1)] as TriangleMesh).verticeColors[k * 4 + 3] = self.gown.Color(0f);
                        }
                    }
                    else
                    {
                        sLeaser.sprites[self.HandSprite(l, 1)].color = color;
                    }


                    sLeaser.sprites[self.FootSprite(l, 0)].color = color;
                    sLeaser.sprites[self.FootSprite(l, 1)].color = color;
                }


            }
        }

        private static void Oracle_ctor(On.Oracle.orig_ctor orig, Oracle self, AbstractPhysicalObject abstractPhysicalObject, Room room)
        {
            orig.Invoke(self, abstractPhysicalObject, room);
            // Any oracle built in T7_AI gets the T7 ID, whatever ID the base constructor gave it.
            if (room.abstractRoom.name == "T7_AI")
            {
                self.ID = DOracle.T7;
            }
            // This setup also applies to an oracle that already had the T7 ID from elsewhere.
            if (self.ID == DOracle.T7)
            {
                // The T7 oracle starts with no pearls and a fresh arm, all its chunks are placed at
                // (350,350), and its behaviour starts there.
                self.marbles = new List<PebblesPearl>();
                Debug.Log("Set up iterator");
                self.arm = new Oracle.OracleArm(self);
                for (int i = 0; i < self.bodyChunks.Length; i++)
                {
                    // Every chunk is placed at (350,350), so the new behaviour's curve starts from
                    // that point.
                    self.bodyChunks[i].HardSetPosition(new Vector2(350f, 350f));
                }
                self.oracleBehavior = new DustOracleBehavior(self);
            }

        }
        private static void Room_ReadyForAI(On.Room.orig_ReadyForAI orig, Room self)
        {
            orig.Invoke(self);
            // The game is checked for null first because IsStorySession is read from it. A new
            // oracle is added each time this runs for T7_AI in a story session.
            if (self.game != null && self.game.IsStorySession && self.abstractRoom.name == "T7_AI")
            {
                // The coordinate is the room's index, tile (10,10), and node -1.
                Oracle oracle = new Oracle(new AbstractPhysicalObject(self.world, AbstractPhysicalObject.AbstractObjectType.Oracle, null, new WorldCoordinate(self.abstractRoom.index, 10, 10, -1), self.game.GetNewID()), self);
                self.AddObject(oracle);
                Debug.Log("Oracle added!");
            }
        }
    }
}
