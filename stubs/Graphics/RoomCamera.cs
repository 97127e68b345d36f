// Stands in for the game's RoomCamera, its SpriteLeaser, RoomPalette and the blizzard overlay (plain stand-ins).
using System.Collections.Generic;
using UnityEngine;

public partial class RoomCamera
{
    public RainWorldGame game;
    public int cameraNumber;
    public Room room;
    public Vector2 pos;
    public HUD.HUD hud;
    public AbstractCreature followAbstractCreature;
    public BlizzardGraphics blizzardGraphics;
    public Dictionary<string, FContainer> containers = new Dictionary<string, FContainer>();
    public RoomCamera(RainWorldGame game, int cameraNumber) { this.game = game; this.cameraNumber = cameraNumber; }
    public FContainer ReturnFContainer(string layerName)
    {
        // An unknown layer name gets a new container in this stub, unlike the game, which has only
        // a fixed set of layers.
        if (!containers.TryGetValue(layerName, out var c)) containers[layerName] = c = new FContainer();
        return c;
    }

    public partial class SpriteLeaser
    {
        public GraphicsModule drawableObject;
        public FSprite[] sprites;
        public SpriteLeaser(GraphicsModule obj, RoomCamera rCam) { drawableObject = obj; obj?.InitiateSprites(this, rCam); }
    }
}

public partial class RoomPalette
{
    public Color blackColor;
    public float darkness;
}

public partial class BlizzardGraphics
{
    public bool windMapUpdate, needsUpdate;
}
