// The start: loads the mod as the game would and runs a few ticks of a story session.
// Usage: dotnet run --project example -- <slugcat> [input], e.g. Dreamer jump+grab
using System;

class Program
{
    static void Main(string[] args)
    {
        string slugcat = args.Length > 0 ? args[0] : "Trailblazer";
        Player.InputPackage input = Host.Input(args.Length > 1 ? args[1] : "");
        Player player = Host.StorySession(slugcat);
        player.canJump = 5;
        for (int tick = 0; tick < 3; tick++) Host.Tick(player, input);

        Console.WriteLine($"slugcat: {player.SlugCatClass}");
        for (int i = 0; i < player.bodyChunks.Length; i++)
            Console.WriteLine($"chunk {i}: pos ({player.bodyChunks[i].pos.x}, {player.bodyChunks[i].pos.y}) vel ({player.bodyChunks[i].vel.x}, {player.bodyChunks[i].vel.y})");
        Console.WriteLine($"animation: {player.animation}, body mode: {player.bodyMode}");
        for (int i = 0; i < Host.Leaser.sprites.Length; i++)
            Console.WriteLine($"sprite {i}: {Host.Leaser.sprites[i].element?.name}{(Host.Leaser.sprites[i].isVisible ? "" : " (hidden)")}");
    }
}
