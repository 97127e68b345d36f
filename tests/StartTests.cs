/*
 * Tests that the plugin starts once with its hooks and resources, that slugcat files give features
 * per slugcat, that the options screen switches its labels by checkbox, and that each save keeps
 * one data record. The startup test reads every static non-public field in the On namespaces of
 * the hook assembly, treats each delegate it finds as a hook chain, and checks that no method
 * appears twice in any chain. It then calls OnModsInit again and checks that the atlases and the
 * options instance stay the same.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Bootstrap;
using Desiccation;
using Menu.Remix.MixedUI;
using Xunit;

[Collection("mod")]
public class StartTests
{
    [Fact]
    public void StartRegistersHooksOnceAndLoadsResourcesOnce()
    {
        Assert.Single(Chainloader.Plugins);
        Assert.IsType<Plugin>(Chainloader.Plugins[0]);
        int hooks = 0;
        // Types without an On namespace get an empty field array, so only the hook chains are
        // read.
        foreach (Type type in typeof(On.HookChain).Assembly.GetTypes())
            foreach (FieldInfo field in type.Namespace?.StartsWith("On") == true ? type.GetFields(BindingFlags.Static | BindingFlags.NonPublic) : new FieldInfo[0])
                if (field.GetValue(null) is Delegate chain)
                {
                    var handlers = Array.ConvertAll(chain.GetInvocationList(), d => d.Method);
                    // If the same method were hooked twice, the set of MethodInfo would be smaller
                    // than the handler array.
                    Assert.Equal(handlers.Length, new HashSet<MethodInfo>(handlers).Count);
                    hooks += handlers.Length;
                }
        Assert.True(hooks > 100);

        Assert.Equal("PlacedKingMask", Pom.Pom.managedObjectTypes["KingScavengerMask"].type.Name);
        Assert.IsType<Desiccation.Options>(MachineConnector.registeredOIs[Plugin.MOD_ID]);
        // Ten atlases are loaded, each giving the element named here.
        Assert.Equal(10, Futile.atlasManager.loadedAtlases.Count);
        foreach (string name in new[] { "TBHeadA0", "TBLegsA0", "TBPlayerArm0", "DrmrHeadA0", "DrmrK10HeadA0", "DrmrFaceA0", "DrmrPlayerArm0", "ViperHeadA0", "ViperFaceA0", "ViperPlayerArm0" })
            Assert.Equal(name, Futile.atlasManager.GetElementWithName(name).name);

        var options = MachineConnector.registeredOIs[Plugin.MOD_ID];
        // A second init must not load the atlases again or register a new options instance.
        Host.rainWorld.OnModsInit();
        Assert.Equal(10, Futile.atlasManager.loadedAtlases.Count);
        Assert.Same(options, MachineConnector.registeredOIs[Plugin.MOD_ID]);
    }

    [Fact]
    public void SlugcatFilesGiveFeaturesPerSlugcat()
    {
        // Trailblazer's file sets a jump of 1.5 and Dreamer's a karma threshold of 4; Trailblazer
        // has no IsDreamer and Viper no SuperJump.
        Assert.True(Plugin.SuperJump.TryGet(Host.StorySession("Trailblazer"), out float jump));
        Assert.Equal(1.5f, jump);
        Assert.True(Plugin.KarmaThreshold.TryGet(Host.StorySession("Dreamer"), out int threshold));
        Assert.Equal(4, threshold);
        Assert.False(Plugin.IsDreamer.TryGet(Host.StorySession("Trailblazer"), out _));
        Assert.False(Plugin.SuperJump.TryGet(Host.StorySession("Viper"), out _));
        Assert.Contains("Embalmer", SlugcatStats.Name.values.entries);
    }
}

[Collection("mod")]
public class OptionsTests
{
    [Fact]
    public void OptionsScreenBuildsThreeTabsAndSwapsLabelsByCheckbox()
    {
        var options = (Desiccation.Options)MachineConnector.registeredOIs[Plugin.MOD_ID];
        options.Initialize();
        // Initialize builds the tabs in this order.
        Assert.Equal(new[] { "Options", "Trailblazer", "Viper" }, Array.ConvertAll(options.Tabs, t => t.name));

        var trailblazer = options.Tabs[1].items;
        var viper = options.Tabs[2].items;
        ((OpCheckBox)trailblazer[3]).value = true;
        ((OpCheckBox)viper[2]).value = false;
        // A checkbox on each tab picks which of two labels shows after Update: Trailblazer's box
        // at 3 shows item 1 when on and item 2 when off, while Viper's box at 2 shows item 1 when
        // off and item 3 when on.
        options.Update();
        Assert.False(trailblazer[1].Hidden);
        Assert.True(trailblazer[2].Hidden);
        Assert.False(viper[1].Hidden);
        Assert.True(viper[3].Hidden);

        ((OpCheckBox)trailblazer[3]).value = false;
        ((OpCheckBox)viper[2]).value = true;
        options.Update();
        Assert.True(trailblazer[1].Hidden);
        Assert.False(trailblazer[2].Hidden);
        Assert.True(viper[1].Hidden);
        Assert.False(viper[3].Hidden);
    }
}

[Collection("mod")]
public class SaveDataTests
{
    [Fact]
    public void DSaveKeepsOneRecordPerSave()
    {
        var save = new MiscWorldSaveData(new SlugcatStats.Name("Dreamer"));
        // DSave returns the same record for the same MiscWorldSaveData object, and a new record
        // with zero kills for a different one.
        var record = Desiccation.SaveData.DesiccationSaveData.DSave(save);
        record.KillsActual = 3;
        Assert.Same(record, Desiccation.SaveData.DesiccationSaveData.DSave(save));
        var other = Desiccation.SaveData.DesiccationSaveData.DSave(new MiscWorldSaveData(new SlugcatStats.Name("Dreamer")));
        Assert.NotSame(record, other);
        Assert.Equal(0, other.KillsActual);
    }
}
