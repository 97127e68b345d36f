// The host's part, done as the game would: load the plug-in, start the game, run a story session.
using System;
using System.IO;
using BepInEx.Bootstrap;
using UnityEngine;

public static class Host
{
    public static RainWorld rainWorld;

    // The loader loads the mod's DLL and calls Plugin.OnEnable; then the game starts
    // (RainWorld.OnModsInit). Done once: hooks are static events.
    public static RainWorld Start()
    {
        if (rainWorld != null) return rainWorld;
        Chainloader.LoadPlugin(Path.Combine(AppContext.BaseDirectory, "Desiccation.dll"));
        rainWorld = new RainWorld();
        RWCustom.Custom.rainWorld = rainWorld;
        rainWorld.OnModsInit();
        return rainWorld;
    }

    // A story session for one slugcat: a world, a region, a room with a camera, the player
    // and its graphics.
    public static Player StorySession(string slugcat, string regionName = "SU", string roomName = "SU_A01")
    {
        var game = new RainWorldGame(new ProcessManager(Start()));
        var name = new SlugcatStats.Name(slugcat);
        game.session = new StoryGameSession(name, game);
        game.world = new World(game, new Region(regionName, 0, 0, name), regionName, false);
        var abstractRoom = new AbstractRoom(roomName, 0, game.world);
        game.world.abstractRooms.Add(abstractRoom);
        var room = new Room(game, game.world, abstractRoom);
        game.cameras = new[] { new RoomCamera(game, 0) { room = room } };
        var abstractPlayer = new AbstractCreature(game.world, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Slugcat), null, new WorldCoordinate(0, 10, 5, -1), game.GetNewID());
        abstractPlayer.state = new PlayerState(abstractPlayer, 0, name, false);
        abstractRoom.AddEntity(abstractPlayer);
        var player = new Player(abstractPlayer, game.world);
        abstractPlayer.realizedObject = player;
        abstractPlayer.RealizeInRoom();
        player.graphicsModule = new PlayerGraphics(player);
        Leaser = new RoomCamera.SpriteLeaser(player.graphicsModule, game.cameras[0]);
        return player;
    }

    public static RoomCamera.SpriteLeaser Leaser;

    // Input as written on the command line: directions, buttons and the shift key joined by '+'.
    public static Player.InputPackage Input(string text)
    {
        var input = new Player.InputPackage();
        foreach (string part in (text ?? "").ToLowerInvariant().Split('+', StringSplitOptions.RemoveEmptyEntries))
        {
            if (part == "jump") input.jmp = true;
            else if (part == "grab") input.pckp = true;
            else if (part == "throw") input.thrw = true;
            else if (part == "left") input.x = -1;
            else if (part == "right") input.x = 1;
            else if (part == "up") input.y = 1;
            else if (part == "down") input.y = -1;
            else if (part == "shift") UnityEngine.Input.heldKeys.Add(KeyCode.LeftShift);
            else throw new ArgumentException("unknown input: " + part);
        }
        return input;
    }

    // One game tick of the player with the given input, as the game calls it.
    public static void Tick(Player player, Player.InputPackage input)
    {
        Array.Copy(player.input, 0, player.input, 1, player.input.Length - 1);
        player.input[0] = input;
        player.Update(false);
        player.UpdateMSC();
        player.UpdateBodyMode();
        player.MovementUpdate(false);
        if (input.jmp && player.canJump > 0) player.Jump();
        player.graphicsModule.Update();
        player.graphicsModule.DrawSprites(Leaser, player.room.game.cameras[0], 1f, Vector2.zero);
    }
}
