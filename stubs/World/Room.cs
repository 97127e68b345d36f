// Stands in for the game's Room (+Tile), ShortcutData, AImap/AItile, RoomSettings and PlacedObject (plain stand-ins).
using System.Collections.Generic;
using RWCustom;
using UnityEngine;

public partial class Room
{
    public RainWorldGame game;
    public World world;
    public AbstractRoom abstractRoom;
    public RoomSettings roomSettings;
    public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();
    public List<PhysicalObject>[] physicalObjects = { new List<PhysicalObject>(), new List<PhysicalObject>(), new List<PhysicalObject>() };
    public List<SoundID> playedSounds = new List<SoundID>();
    public List<Noise.InGameNoise> noises = new List<Noise.InGameNoise>();
    public Tile[,] Tiles = new Tile[48, 35];
    public ShortcutData[] shortcuts = new ShortcutData[0];
    public AImap aimap;
    public float gravity = 1f, floatWaterLevel = -1f;

    public Room(RainWorldGame game, World world, AbstractRoom abstractRoom)
    {
        this.game = game; this.world = world; this.abstractRoom = abstractRoom;
        if (abstractRoom != null) abstractRoom.realizedRoom = this;
        roomSettings = new RoomSettings(abstractRoom?.name ?? "", game?.StoryCharacter);
        aimap = new AImap(this);
    }

    public int TileWidth => Tiles.GetLength(0);
    public int TileHeight => Tiles.GetLength(1);
    public float PixelWidth => TileWidth * 20f;
    public float PixelHeight => TileHeight * 20f;

    public void AddObject(UpdatableAndDeletable obj)
    {
        obj.room = this;
        updateList.Add(obj);
        if (obj is PhysicalObject p) physicalObjects[p.collisionLayer].Add(p);
    }
    public void RemoveObject(UpdatableAndDeletable obj)
    {
        updateList.Remove(obj);
        if (obj is PhysicalObject p) physicalObjects[p.collisionLayer].Remove(p);
    }

    /// <summary>
    /// Only records the sound ID in playedSounds and returns a new emitter; unlike the game,
    /// nothing is played or added to the room.
    /// </summary>
    public ChunkSoundEmitter PlaySound(SoundID soundId, BodyChunk chunk, bool loop = false, float vol = 1f, float pitch = 1f)
    {
        playedSounds.Add(soundId);
        return new ChunkSoundEmitter { chunk = chunk, volume = vol, pitch = pitch };
    }
    public ChunkSoundEmitter PlaySound(SoundID soundId, Vector2 pos, float vol = 1f, float pitch = 1f)
    {
        playedSounds.Add(soundId);
        return new ChunkSoundEmitter { volume = vol, pitch = pitch };
    }
    public void InGameNoise(Noise.InGameNoise noise) => noises.Add(noise);
    /// <summary>
    /// Empty here; the game shakes and bumps the camera.
    /// </summary>
    public void ScreenMovement(Vector2? pos, Vector2 bump, float shake) { }
    /// <summary>
    /// Always true in this stub, unlike the game, which checks the point against the cameras' view.
    /// </summary>
    public bool ViewedByAnyCamera(Vector2 pos, float margin) => true;
    public bool PointSubmerged(Vector2 pos) => pos.y < floatWaterLevel;

    /// <summary>
    /// Both base bodies are empty in this stub, while the game's versions set up the room's AI and
    /// loaded content, so only hooks run here.
    /// </summary>
    public void ReadyForAI() => On.Room.ReadyForAI_Run(this, self => { });
    public void Loaded() => On.Room.Loaded_Run(this, self => { });

    public Vector2 MiddleOfTile(int x, int y) => new Vector2(x * 20f + 10f, y * 20f + 10f);
    public Vector2 MiddleOfTile(IntVector2 pos) => MiddleOfTile(pos.x, pos.y);
    public IntVector2 GetTilePosition(Vector2 pos) => new IntVector2(Mathf.FloorToInt(pos.x / 20f), Mathf.FloorToInt(pos.y / 20f));
    public WorldCoordinate GetWorldCoordinate(Vector2 pos)
    {
        IntVector2 t = GetTilePosition(pos);
        return new WorldCoordinate(abstractRoom.index, t.x, t.y, -1);
    }
    public Tile GetTile(int x, int y) => x < 0 || y < 0 || x >= TileWidth || y >= TileHeight ? new Tile(x, y, Tile.TerrainType.Solid) : Tiles[x, y] ??= new Tile(x, y, Tile.TerrainType.Air);
    public Tile GetTile(IntVector2 pos) => GetTile(pos.x, pos.y);
    public Tile GetTile(Vector2 pos) => GetTile(GetTilePosition(pos));
    public ShortcutData ShortcutLeadingToNode(int node)
    {
        foreach (ShortcutData s in shortcuts) if (s.destNode == node) return s;
        return default;
    }

    public partial class Tile
    {
        public enum TerrainType { Air, Solid }
        public int X, Y;
        public TerrainType Terrain;
        public Tile(int x, int y, TerrainType terrain) { X = x; Y = y; Terrain = terrain; }
        public bool Solid => Terrain == TerrainType.Solid;
    }
}

public partial class ChunkSoundEmitter
{
    public BodyChunk chunk;
    public float volume, pitch;
    public bool requireActiveUpkeep = true;
}

public partial struct ShortcutData
{
    public IntVector2 StartTile;
    public int destNode;
}

public partial class AImap
{
    public Room room;
    public AImap(Room room) { this.room = room; }
    /// <summary>
    /// terrainProximity is only ever 0 for a solid tile or 3 otherwise here, not the distance to
    /// terrain that the game computes.
    /// </summary>
    public AItile getAItile(Vector2 pos) => new AItile { terrainProximity = room.GetTile(pos).Solid ? 0 : 3 };
}

public partial class AItile
{
    public int terrainProximity;
}

public partial class RoomSettings
{
    public string name, filePath;
    public List<PlacedObject> placedObjects = new List<PlacedObject>();
    public RoomSettings(string name, SlugcatStats.Name playerChar)
    {
        this.name = name;
        filePath = WorldLoader.FindRoomFile(name, false, "_settings.txt");
        Load(playerChar);
    }
    public bool Load(SlugcatStats.Name playerChar) => On.RoomSettings.Load_Run(this, playerChar, (self, p) => System.IO.File.Exists(self.filePath));
}

public partial class PlacedObject
{
    public Type type;
    public Vector2 pos;
    public Data data;
    public PlacedObject(Type type, Data data) { this.type = type; this.data = data; }

    public partial class Type : ExtEnum<Type>
    {
        public Type(string value, bool register = false) : base(value, register) { }
    }

    public partial class Data
    {
        public PlacedObject owner;
        public Data(PlacedObject owner) { this.owner = owner; }
    }
}

namespace On
{
    public static partial class Room
    {
        public delegate void orig_ReadyForAI(global::Room self);
        public delegate void hook_ReadyForAI(orig_ReadyForAI orig, global::Room self);
        public static event hook_ReadyForAI ReadyForAI;
        internal static void ReadyForAI_Run(global::Room self, orig_ReadyForAI body)
            => HookChain.Build(ReadyForAI, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_Loaded(global::Room self);
        public delegate void hook_Loaded(orig_Loaded orig, global::Room self);
        public static event hook_Loaded Loaded;
        internal static void Loaded_Run(global::Room self, orig_Loaded body)
            => HookChain.Build(Loaded, body, (h, n) => s => h(n, s))(self);
    }

    public static partial class RoomSettings
    {
        public delegate bool orig_Load(global::RoomSettings self, global::SlugcatStats.Name playerChar);
        public delegate bool hook_Load(orig_Load orig, global::RoomSettings self, global::SlugcatStats.Name playerChar);
        public static event hook_Load Load;
        internal static bool Load_Run(global::RoomSettings self, global::SlugcatStats.Name a, orig_Load body)
            => HookChain.Build(Load, body, (h, n) => (s, x) => h(n, s, x))(self, a);
    }
}
