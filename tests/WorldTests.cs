/*
 * Story sessions are started for the desert slugcats (Dreamer, Oracle, Viper, Trailblazer) and for
 * "White" as the unchanged baseline, and the resulting world is checked: region acronyms, names
 * and parameters, room settings lookup, save defaults, creature colours and traits, overseer
 * owners, room scripts, a placed mask and quest kill counting. The small helpers build rooms,
 * templates and abstract creatures, and Seeded fixes Unity's random state so randomised colours
 * and sizes can be checked against ranges. Tests that change shared static tables undo the change
 * in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using Desiccation;
using Desiccation.Extensions;
using Desiccation.SaveData;
using RWCustom;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run in parallel, which matters because these tests share the
/// host game and its static tables.
/// </summary>
[Collection("mod")]
public class WorldTests
{
    /// <summary>
    /// The room name defaults to the region plus "_A01", so ("Dreamer", "SU") opens SU_A01.
    /// </summary>
    static Room Room(string slugcat, string region, string room = null) => Host.StorySession(slugcat, region, room ?? region + "_A01").room;
    static CreatureTemplate T(string type) => StaticWorld.GetCreatureTemplate(new CreatureTemplate.Type(type));
    static AbstractCreature Abstract(Room room, CreatureTemplate template) => new AbstractCreature(room.world, template, null, new WorldCoordinate(0, 5, 5, -1), room.game.GetNewID());
    /// <summary>
    /// The abstract creature is pointed at its realized body before the room adds it, so code
    /// reached from AddObject sees the link.
    /// </summary>
    static T Put<T>(Room room, T crit) where T : Creature { crit.abstractCreature.realizedObject = crit; room.AddObject(crit); return crit; }

    /// <summary>
    /// Hue is the x component of the HSL triple.
    /// </summary>
    static float Hue(Color c) => Custom.RGB2HSL(c).x;

    /// <summary>
    /// The caller's random state is saved before seeding and restored in finally, so a failing
    /// assertion still leaves later tests with their own random sequence.
    /// </summary>
    static void Seeded(int seed, Action body)
    {
        var state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(seed);
        try { body(); } finally { UnityEngine.Random.state = state; }
    }

    /// <summary>
    /// Desert campaigns swap some acronyms. White keeps its input, and Trailblazer's lowercase "ds"
    /// comes back unchanged rather than being treated as DS.
    /// </summary>
    [Theory]
    [InlineData("Dreamer", "DS", "UG")]
    [InlineData("Oracle", "SH", "CL")]
    [InlineData("Viper", "SU", "SU")]
    [InlineData("Trailblazer", "ds", "ds")]
    [InlineData("White", "DS", "DS")]
    public void DesertCampaignsRemapAcronyms(string slugcat, string acronym, string expected)
        => Assert.Equal(expected, Region.GetProperRegionAcronym(new SlugcatStats.Name(slugcat), acronym));

    [Fact]
    public void DesertCampaignsUseDreamersRegionNames()
    {
        // Only Dreamer and White get entries, so Viper and Oracle can only pass by falling back to
        // Dreamer's name. The finally clears the whole table afterwards.
        Region.fullNames[("SU", "Dreamer")] = "Dunes";
        Region.fullNames[("SU", "White")] = "Outskirts";
        try
        {
            foreach (string s in new[] { "Viper", "Oracle", "White" })
                Assert.Equal(s == "White" ? "Outskirts" : "Dunes", Region.GetRegionFullName("SU", new SlugcatStats.Name(s)));
        }
        finally { Region.fullNames.Clear(); }
    }

    [Theory]
    [InlineData("Dreamer", "SU", true)]
    [InlineData("Oracle", "UG", true)]
    [InlineData("Dreamer", "MA", false)]
    [InlineData("White", "SU", false)]
    public void DesertCampaignsSetRegionParametersOutsideMA(string slugcat, string region, bool changed)
    {
        // Desert campaigns outside MA zero the early-cycle, flood and pup chances, set
        // blackSalamanderChance to 1 and turn albinos off. MA and White keep the values in the
        // second tuple.
        var p = Room(slugcat, region).world.region.regionParams;
        Assert.Equal(changed ? (0f, 0f, 0f, 1f, 0, 0, false) : (0.1f, 0.1f, 0.1f, 0.33f, 1, 3, true),
            (p.earlyCycleChance, p.earlyCycleFloodChance, p.slugPupSpawnChance, p.blackSalamanderChance, p.overseersMin, p.overseersMax, p.albinos));
    }

    [Fact]
    public void RoomSettingsFallBackFromDreamerToSaintToRivulet()
    {
        // A temporary folder is inserted first in the mod folders so its files are found before
        // any other copy.
        string dir = Directory.CreateTempSubdirectory().FullName, rooms = Path.Combine(dir, "world", "su-rooms");
        Directory.CreateDirectory(rooms);
        AssetManager.modFolders.Insert(0, dir);
        string File(string suffix) { string f = Path.Combine(rooms, "SU_A01_settings" + suffix + ".txt"); System.IO.File.WriteAllText(f, ""); return f; }
        try
        {
            // With no file written yet, the path is the plain relative one.
            Assert.Equal(Path.Combine("world", "su-rooms", "SU_A01_settings.txt"), Room("Viper", "SU").roomSettings.filePath);
            // File writes its file before the session starts, and each file stays for later steps,
            // so the order is part of the test. Viper finds "-rivulet", and Oracle then finds
            // "-saint" even though "-rivulet" also exists.
            Assert.Equal(File("-rivulet"), Room("Viper", "SU").roomSettings.filePath);
            Assert.Equal(File("-saint"), Room("Oracle", "SU").roomSettings.filePath);
            // Trailblazer's settings are built before its "-Dreamer" file exists, then Load is
            // called again to show it picks up the new file and reports success.
            var settings = Room("Trailblazer", "SU").roomSettings;
            string dreamer = File("-Dreamer");
            Assert.True(settings.Load(new SlugcatStats.Name("Trailblazer")));
            Assert.Equal(dreamer, settings.filePath);
            // White uses the suffix-free file even though all three suffixed files are present.
            Assert.Equal(File(""), Room("White", "SU").roomSettings.filePath);
        }
        finally
        {
            AssetManager.modFolders.Remove(dir);
            Directory.Delete(dir, true);
        }
    }

    [Theory]
    [InlineData("Trailblazer", true)]
    [InlineData("Oracle", true)]
    [InlineData("White", false)]
    public void NewDesertSavesStartWithMoonRestored(string slugcat, bool desert)
    {
        // A new desert save starts with Moon's heart restored and her robe given, and with neither
        // Moon nor Pebbles marked dead. White's save has none of these flags.
        var save = Room(slugcat, "SU").game.GetStorySession.saveState;
        Assert.Equal((desert, desert, false, false), (save.miscWorldSaveData.moonHeartRestored, save.miscWorldSaveData.moonGivenRobe,
            save.deathPersistentSaveData.ripMoon, save.deathPersistentSaveData.ripPebbles));
    }

    [Theory]
    [InlineData("Dreamer", "Salamander", true, true)]
    [InlineData("Viper", "Salamander", false, false)]
    [InlineData("Dreamer", "GreenLizard", true, false)]
    [InlineData("Oracle", "Salamander", true, false)]
    [InlineData("White", "Salamander", true, false)]
    public void LavaImmuneSalamandersTurnGreenAndBlackInDesertSessions(string slugcat, string type, bool lavaImmune, bool changed)
    {
        // Only a lava-immune Salamander in a Dreamer session changes. A green lizard, a Viper or
        // Oracle session, or White are left alone.
        var room = Room(slugcat, "SU");
        var ac = Abstract(room, T(type));
        ac.lavaImmune = lavaImmune;
        Seeded(5, () =>
        {
            var lizard = Put(room, new Lizard(ac, room.world));
            Assert.Equal(changed, new LizardGraphics(lizard).blackSalamander);
            // A changed lizard is a black salamander with an effect colour whose hue lies between
            // 0.22 and 0.42. An unchanged one keeps the default effect colour.
            if (changed) Assert.InRange(Hue(lizard.effectColor), 0.22f, 0.42f);
            else Assert.Equal(default, lizard.effectColor);
        });
    }

    [Theory]
    [InlineData("Dreamer", "MA", true)]
    [InlineData("Dreamer", "SU", false)]
    [InlineData("White", "MA", false)]
    public void FirefliesInMATakeAYellowGreenHue(string slugcat, string region, bool changed)
    {
        var room = Room(slugcat, region);
        Seeded(7, () =>
        {
            var fly = new FireFly(room, new Vector2(50f, 50f));
            // Outside the changed case the fly's colour stays default. In MA for a desert
            // campaign, the hue is between 0.17 and 0.33 at full saturation and value.
            if (!changed) { Assert.Equal(default, fly.col); return; }
            Color.RGBToHSV(fly.col, out float h, out float s, out float v);
            Assert.InRange(h, 0.17f, 0.33f);
            Assert.Equal(1f, s, 4);
            Assert.Equal(1f, v, 4);
        });
    }

    [Theory]
    [InlineData("Dreamer", "MA", true)]
    [InlineData("Dreamer", "SU", false)]
    public void YeeksInMAAreGreen(string slugcat, string region, bool changed)
    {
        var room = Room(slugcat, region);
        var yeek = Put(room, new MoreSlugcats.Yeek(Abstract(room, T("Yeek")), room.world));
        var graphics = new MoreSlugcats.YeekGraphics(yeek);
        // Eyes and feathers both take this fixed yellow-green in desert MA rooms.
        var yellowgreen = new Color(0.43222f, 0.7455f, 0.12567f);
        Assert.Equal(changed ? (yellowgreen, yellowgreen) : default, (graphics.eyeColor, graphics.featherColor));
        var cam = room.game.cameras[0];
        var leaser = new RoomCamera.SpriteLeaser(graphics, cam);
        // Four sprites are supplied so DrawSprites can index slots 0 to 3.
        leaser.sprites = Enumerable.Range(0, 4).Select(_ => new FSprite("Futile_White")).ToArray();
        // Red eyes and blue feathers make the expected result easy to read. In the changed case
        // sprites 2 and 3 come out as (0.5, 0, 0.5), halfway between the two. Otherwise sprite 2
        // matches sprite 0.
        graphics.eyeColor = new Color(1f, 0f, 0f);
        graphics.featherColor = new Color(0f, 0f, 1f);
        graphics.darkness = 0.5f;
        graphics.DrawSprites(leaser, cam, 1f, Vector2.zero);
        Assert.Equal(changed ? new Color(0.5f, 0f, 0.5f) : leaser.sprites[0].color, leaser.sprites[2].color);
        Assert.Equal(leaser.sprites[2].color, leaser.sprites[3].color);
    }

    [Theory]
    [InlineData("Dreamer", false, 1, 0.17f, 0.31f, 20f)]
    [InlineData("Viper", false, 13, 0.19f, 0.26f, 30f)]
    [InlineData("Dreamer", true, 13, 0f, 0f, 20f)]
    [InlineData("Oracle", false, 13, 0f, 0f, 20f)]
    public void MirosBirdsInMAGetYellowGreenEyes(string slugcat, bool blinded, int seed, float minHue, float maxHue, float plumage)
    {
        var room = Room(slugcat, "MA");
        // The seed decides plumage length: seed 1 gives 20 and seed 13 gives 30 in these cases.
        var bird = Put(room, new MirosBird(Abstract(room, T("MirosBird")), room.world) { Blinded = blinded });
        Seeded(seed, () =>
        {
            var graphics = new MirosBirdGraphics(bird);
            Assert.Equal(plumage, graphics.plumageLength);
            // A blinded bird, or an Oracle session, keeps eye size 1 and the default eye colour.
            if (maxHue == 0f) { Assert.Equal(1f, graphics.eyeSize); Assert.Equal(default, graphics.eyeCol); return; }
            // Eye size is pinned at 1.5 when plumage is longer than 20, and falls between 0.7 and
            // 1.4 otherwise.
            Assert.InRange(graphics.eyeSize, plumage > 20f ? 1.5f : 0.7f, plumage > 20f ? 1.5f : 1.4f);
            Assert.InRange(Hue(graphics.eyeCol), minHue, maxHue);
        });
    }

    [Theory]
    [InlineData("Dreamer", "SU", true)]
    [InlineData("Dreamer", "MA", false)]
    [InlineData("Dreamer", "UG", false)]
    [InlineData("White", "SU", false)]
    public void DesertSessionsWinterizeLizardsAndShieldBlizzardCreatures(string slugcat, string region, bool winterized)
    {
        var room = Room(slugcat, region);
        // Clock lizards are winterized only in a desert session in SU. MA, UG and White leave them
        // alone.
        Assert.Equal(winterized, Abstract(room, T("ClockLizard")).Winterized);
        var adapted = Abstract(room, new CreatureTemplate(CreatureTemplate.Type.Centipede) { BlizzardAdapted = true });
        // A blizzard-adapted template gives hypothermia immunity in every region except under
        // White. An ordinary centipede never gets it.
        Assert.Equal(slugcat != "White", adapted.HypothermiaImmune);
        Assert.False(Abstract(room, T("Centipede")).HypothermiaImmune);
    }

    [Theory]
    [InlineData("Dreamer", "EN", 0, 20, 2)]
    [InlineData("Viper", "MA", 1, 2, 2)]
    [InlineData("Viper", "OE", 0, 5, 3)]
    [InlineData("Dreamer", "MA", 0, 3, 4)]
    [InlineData("Trailblazer", "MA", 0, 1, 5)]
    [InlineData("Dreamer", "MA", 0, 20, 0)]
    [InlineData("Dreamer", "EN", 3, 2, 3)]
    [InlineData("Dreamer", "SU", 0, 2, 0)]
    [InlineData("Oracle", "EN", 0, 2, 0)]
    public void OverseersInOEMAandENGetNewOwners(string slugcat, string region, int owner, int seed, int expected)
    {
        var room = Room(slugcat, region);
        var ac = Abstract(room, T("Overseer"));
        // The starting owner and the seed together pick the new owner. For example, Dreamer in MA
        // from owner 0 gets 4, 0 or 5 depending on the seed, while Dreamer in EN keeps owner 3. SU
        // and Oracle in EN stay at 0.
        var ai = new OverseerAbstractAI(room.world, ac) { ownerIterator = owner };
        ac.abstractAI = ai;
        Seeded(seed, () => new Overseer(ac, room.world));
        Assert.Equal(expected, ai.ownerIterator);
    }

    [Theory]
    [InlineData("Dreamer", "SB_E05SAINT", true)]
    [InlineData("Oracle", "SB_E05SAINT", true)]
    [InlineData("White", "SB_E05SAINT", false)]
    [InlineData("Dreamer", "SB_A14", false)]
    public void SaintsEndingRoomGetsBothScriptsForDesertCampaigns(string slugcat, string roomName, bool added)
    {
        var room = Room(slugcat, "SB", roomName);
        // Only objects added after this count are compared, so whatever the room already held is
        // ignored.
        int before = room.updateList.Count;
        MoreSlugcats.MSCRoomSpecificScript.AddRoomSpecificScript(room);
        // Desert campaigns get both scripts, in this order, only in SB_E05SAINT.
        Assert.Equal(added ? new[] { "VS_E05WrapAround", "SB_A14KarmaIncrease" } : new string[0], room.updateList.Skip(before).Select(o => o.GetType().Name));
    }

    [Fact]
    public void PlacedKingScavengerMaskPutsAMaskInItsRoom()
    {
        var room = Room("Dreamer", "SU");
        room.roomSettings.placedObjects.Add(new PlacedObject(new PlacedObject.Type("KingScavengerMask"), null) { pos = new Vector2(100f, 60f) });
        // A placed object of another type must not produce a mask.
        room.roomSettings.placedObjects.Add(new PlacedObject(new PlacedObject.Type("SomethingElse"), null));
        room.Loaded();

        Assert.Single(room.updateList, o => o.GetType().Name == "PlacedKingMask");
        var mask = Assert.Single(room.updateList.OfType<VultureMask>());
        var abstractMask = Assert.IsType<VultureMask.AbstractVultureMask>(mask.abstractPhysicalObject);
        Assert.True(abstractMask.scavKing);
        Assert.Contains(abstractMask, room.abstractRoom.entities);
        // The mask appears 10 units right of and 10 above the placed position of (100, 60).
        Assert.Equal(new Vector2(110f, 70f), mask.firstChunk.pos);

        var p = Host.StorySession("Dreamer");
        // Putting the mask in the player's second hand is enough for KingCheck to set both
        // maskHeld and kingHeld.
        p.grasps[1] = new Creature.Grasp(p, mask, 1, 0, null, 1f, false);
        p.Desert().KingCheck(p);
        Assert.True(p.Desert().maskHeld && p.Desert().kingHeld);
    }

    [Theory]
    [InlineData("MA", true, true, 3)]
    [InlineData("SU", true, true, 0)]
    [InlineData("MA", false, true, 0)]
    [InlineData("MA", true, false, 0)]
    public void PlayerKillsInMACountForAnActiveQuestOnceEach(string region, bool quest, bool byPlayer, int expected)
    {
        var player = Host.StorySession("Dreamer", region);
        var room = player.room;
        // The record comes from the progression's current save state, so changing QuestActive here
        // affects the counting done in Die.
        var record = DesiccationSaveData.DSave(Host.rainWorld.progression.currentSaveState.miscWorldSaveData);
        record.QuestActive = quest;
        Lizard victim = null;
        for (int i = 0; i < 3; i++)
        {
            victim = Put(room, new Lizard(Abstract(room, T("GreenLizard")), room.world));
            // When not killed by the player, each lizard is tagged as its own killer, so no kill
            // counts.
            victim.SetKillTag(byPlayer ? player.abstractCreature : victim.abstractCreature);
            victim.Die();
            Assert.True(victim.dead);
        }
        victim.Die(); // a creature already dead doesn't count again
        // Three player kills in MA during an active quest give 3. A different region, no quest or
        // a non-player kill gives 0.
        Assert.Equal(expected, record.KillsActual);
    }
}
