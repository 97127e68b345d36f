/*
 * Checks what the mod changes in the game's iterators: the T7 oracle, Moon's conversations and
 * rain warnings, the CL oracle's greetings, kill quest and pain, Embalmer's Pebbles, and Moon's
 * neuron count in new saves. Behavior builds a story session in the room and places an oracle
 * there. Each test then drives the behavior directly and reads the dialog box or the conversation
 * events. Seed finds a Random seed whose next draws meet given conditions, so a test can choose a
 * random branch, and Dispose restores the Random state. One test applies the oracle-constructor IL
 * manipulator to a small generated method and inspects the result.
 */
using System;
using System.Linq;
using Desiccation.Enums;
using Desiccation.ExtendedPebbles;
using static Desiccation.SaveData.DesiccationSaveData;
using Desiccation.TopmostDuststorms;
using MoreSlugcats;
using UnityEngine;
using Xunit;
using Moon = SLOracleBehaviorHasMark;
using Item = SLOracleBehaviorHasMark.MiscItemType;
using ID = Conversation.ID;
using R = UnityEngine.Random;
using Cecil = Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;

[Collection("mod")]
public class OracleDialogueTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so the state captured
    /// here is put back after every test.
    /// </summary>
    readonly R.State seed = R.state;
    public void Dispose() => R.state = seed;

    /// <summary>
    /// Builds an oracle at tile (10,10) of the player's current room and adds it there, so its
    /// behavior is created for that room.
    /// </summary>
    static Oracle OracleIn(Player p)
    {
        var o = new Oracle(new AbstractPhysicalObject(p.room.world, AbstractPhysicalObject.AbstractObjectType.Oracle, null, new WorldCoordinate(p.room.abstractRoom.index, 10, 10, -1), p.room.game.GetNewID()), p.room);
        p.room.AddObject(o);
        return o;
    }
    /// <summary>
    /// The first two characters of the room name are used as the region, so "SL_AI" opens region
    /// SL. The cast fails if the room creates a different behavior type.
    /// </summary>
    static T Behavior<T>(string cat, string room, out Player p) where T : OracleBehavior
    {
        p = Host.StorySession(cat, room.Substring(0, 2), room);
        return (T)OracleIn(p).oracleBehavior;
    }
    static string[] Lines(OracleBehavior b) => b.dialogBox.messages.Select(m => m.text).ToArray();
    static string[] Texts(Conversation c) => c.events.OfType<Conversation.TextEvent>().Select(e => e.text).ToArray();
    static MiscWorldSaveData Save(Player p) => p.room.game.GetStorySession.saveState.miscWorldSaveData;
    /// <summary>
    /// Tries seeds 0, 1, 2 and so on. For each seed it draws one value per condition, in order, and
    /// stops at the first seed where all of them hold. It then re-seeds with that seed, so the code
    /// under test draws the same values. For example, Seed(v =&gt; v &lt; 0.3f) picks the first
    /// seed whose first value is below 0.3.
    /// </summary>
    static void Seed(params Func<float, bool>[] draws)
    {
        for (int s = 0; ; s++)
        {
            R.InitState(s);
            // All stops at the first failing condition, so later draws are only made when the
            // earlier ones pass.
            if (draws.All(d => d(R.value))) { R.InitState(s); return; }
        }
    }

    [Fact]
    public void T7OracleSpawnsColouredCountsASightingOfANearPlayerAndKeepsItsDistance()
    {
        // The fixed seed keeps the oracle's first movement choices repeatable.
        R.InitState(1);
        var p = Host.StorySession("Trailblazer", "T7", "T7_AI");
        p.room.ReadyForAI();
        var o = p.room.physicalObjects.SelectMany(l => l).OfType<Oracle>().Single();
        Assert.Same(DOracle.T7, o.ID);
        var b = Assert.IsType<DustOracleBehavior>(o.oracleBehavior);
        var g = new OracleGraphics(o);
        g.gown = new OracleGraphics.Gown(g);
        var leaser = new RoomCamera.SpriteLeaser(g, null);
        g.ApplyPalette(leaser, null, new RoomPalette());
        // A T7 oracle's head is coloured (0.1, 0.8, 0.6).
        Assert.Equal(new Color(0.1f, 0.8f, 0.6f), leaser.sprites[g.HeadSprite].color);

        // One update brings health back up to 1. The oracle looks at the player and has gone 1/20
        // of its path toward (350,350).
        o.health = 0.2f;
        o.Update(false);
        Assert.Equal(1f, o.health);
        Assert.Equal(p.firstChunk.pos, b.lookPoint);
        Assert.Equal(1f / 20f, b.pathProgression, 5);
        Assert.Equal(new Vector2(350f, 350f), b.OracleGetToPos);
        // Moving every chunk to (350,300) brings the player near, and two updates then count one
        // conversation, one chat, and the Investigate movement.
        foreach (var c in p.bodyChunks) c.pos = new Vector2(350f, 300f);
        o.Update(false);
        o.Update(false);
        Assert.Equal(1, Save(p).DSave().DustyConversationsHad);
        Assert.Equal(1, b.chats);
        Assert.Same(DustOracleBehavior.MovementBehavior.Investigate, b.movementBehavior);

        // Past 220 ticks a near player is not noticed; no player is no crash.
        for (int i = 0; i < 220; i++) o.Update(false);
        Assert.InRange(Vector2.Distance(b.OracleGetToPos, p.firstChunk.pos), 300f, 500f); // it keeps its distance
        // Once the 220 ticks have passed, one more update with the player near must not add a
        // conversation. After the player is removed, the behavior's update must leave chats
        // unchanged.
        int had = Save(p).DSave().DustyConversationsHad;
        o.Update(false);
        Assert.Equal(had, Save(p).DSave().DustyConversationsHad);
        p.room.RemoveObject(p);
        b.Update(false);
        Assert.Equal(had, b.chats);
        // Viper's session in another T7 room gets no oracle.
        var r = Host.StorySession("Viper", "T7", "T7_B01").room;
        r.ReadyForAI();
        Assert.Empty(r.updateList.OfType<Oracle>());
    }

    [Fact]
    public void OracleCtorManipulatorBranchesPastTheChalAICheck()
    {
        // Generates a small static method that loads ModManager.MSC, returns if it is false, then
        // loads argument 2, its abstractRoom, that room's name and the string "Chal_AI". That is
        // the sequence the manipulator edits.
        var module = Cecil.ModuleDefinition.CreateModule("Probe", Cecil.ModuleKind.Dll);
        var method = new Cecil.MethodDefinition("Ctor", Cecil.MethodAttributes.Static, module.TypeSystem.Void);
        var il = method.Body.GetILProcessor();
        var end = il.Create(OpCodes.Ret);
        il.Emit(OpCodes.Ldsfld, module.ImportReference(typeof(ModManager).GetField("MSC")));
        il.Emit(OpCodes.Brfalse_S, end);
        il.Emit(OpCodes.Ldarg_2);
        il.Emit(OpCodes.Callvirt, new Cecil.MethodReference("get_abstractRoom", module.ImportReference(typeof(AbstractRoom)), module.ImportReference(typeof(Room))) { HasThis = true });
        il.Emit(OpCodes.Ldfld, module.ImportReference(typeof(AbstractRoom).GetField("name")));
        il.Emit(OpCodes.Ldstr, "Chal_AI");
        il.Append(end);
        // Oracle_ctor is private, so it is called through reflection with an ILContext wrapped
        // around the generated method.
        typeof(OracleBuilder).GetMethod("Oracle_ctor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { new ILContext(method) });
        var code = method.Body.Instructions;
        // After the edit the instructions at indices 0 to 4 are unchanged. Index 5 pops the room
        // name and index 6 jumps to the final ret, so the "Chal_AI" string at index 7 and the code
        // after it are never reached.
        Assert.Equal(new[] { OpCodes.Pop, OpCodes.Br, OpCodes.Ldstr }, new[] { code[5].OpCode, code[6].OpCode, code[7].OpCode });
        Assert.Same(end, ((ILLabel)code[6].Operand).Target);
    }

    /// <summary>
    /// Data: a null likes value means the first conversation, and a set value means the second.
    /// Dreamer and Viper get different lines with two neurons. Trailblazer with no neurons gets no
    /// events. White gets the line the test expects for the unchanged conversation.
    /// </summary>
    [Theory]
    [InlineData("Dreamer", 1, null, "...h...elp...")]
    [InlineData("Dreamer", 2, null, "Get... get away... shaded... thing.")]
    [InlineData("Viper", 2, null, "Get... get away... sharp... thing.")]
    [InlineData("Trailblazer", 0, null, null)]
    [InlineData("Trailblazer", 7, -1f, "You again.")]
    [InlineData("White", 5, null, "(vanilla MoonFirstPostMarkConversation)")]
    public void MoonTalksByNeuronsAndOpinion(string cat, int neurons, float? likes, string last)
    {
        var b = Behavior<Moon>(cat, "SL_AI", out _);
        b.State.neuronsLeft = neurons;
        b.State.likesPlayer = likes ?? 0f;
        var c = new Moon.MoonConversation(likes == null ? ID.MoonFirstPostMarkConversation : ID.MoonSecondPostMarkConversation, b, Item.NA);
        if (last == null) Assert.Empty(c.events);
        else Assert.Contains(last, Texts(c));
        // A second-visit conversation with likes set has exactly one event.
        if (likes != null) Assert.Single(c.events);
    }

    [Fact]
    public void MoonDescribesItemsAndPearlsByCampaign()
    {
        var tb = Behavior<Moon>("Trailblazer", "SL_AI", out _);
        // Trailblazer's line for a spear mentions being proficient, and Viper's does not. Viper
        // gets nothing at all for a karma flower.
        Assert.Contains("proficient", Texts(new Moon.MoonConversation(ID.Moon_Misc_Item, tb, Item.Spear)).Single());
        Assert.Equal(new[] { "(file 7)" }, Texts(new Moon.MoonConversation(ID.Moon_Pearl_CC, tb, Item.NA)));
        var viper = Behavior<Moon>("Viper", "SL_AI", out _);
        Assert.DoesNotContain("proficient", Texts(new Moon.MoonConversation(ID.Moon_Misc_Item, viper, Item.Spear)).Single());
        Assert.Empty(new Moon.MoonConversation(ID.Moon_Misc_Item, viper, Item.KarmaFlower).events);
    }

    /// <summary>
    /// Expected lines are joined with '|' and split before comparing them with the dialog box
    /// messages in order. Fewer neurons give shorter, broken warnings. Dreamer at 5 neurons adds
    /// lines after the vanilla one, while Dreamer at 7 and White keep only the vanilla warning.
    /// </summary>
    [Theory]
    [InlineData("Dreamer", 2, 0f, "...|...storm...|run...")]
    [InlineData("Dreamer", 3, 0f, "...storm... coming... Go!")]
    [InlineData("Viper", 4, 0f, "Cold... You better go. I will be fine.")]
    [InlineData("Trailblazer", 5, -1f, "The storm is coming. You should leave.|...|Leave.|I'm sure the scavengers value your company more than I, anyways.")]
    [InlineData("Dreamer", 5, 0f, "(vanilla rain warning)|It is getting cold.|You better go, <PlayerName>! I will be fine.")]
    [InlineData("Dreamer", 7, 0f, "(vanilla rain warning)")]
    [InlineData("White", 2, 0f, "(vanilla rain warning)")]
    public void MoonWarnsOfRainByNeuronsLeft(string cat, int neurons, float likes, string lines)
    {
        var b = Behavior<Moon>(cat, "SL_AI", out _);
        b.State.neuronsLeft = neurons;
        b.State.likesPlayer = likes;
        b.InterruptRain();
        Assert.Equal(lines.Split('|'), Lines(b));
    }

    [Fact]
    public void ClOracleRainWarningIsColdAfterTheftOrThrowOut()
    {
        var b = Behavior<CLOracleBehavior>("Trailblazer", "CL_AI", out var p);
        // After a throw-out the warning is one cold line and rainInterrupt stays false.
        Save(p).SSaiThrowOuts = 1;
        b.InterruptRain();
        Assert.Equal(new[] { "...Stay... and freeze..." }, Lines(b));
        Assert.False(b.rainInterrupt);
        Save(p).SSaiThrowOuts = 0;
        // With no throw-outs, a first draw below 0.3 gives the two-line warning and still does not
        // set rainInterrupt.
        Seed(v => v < 0.3f);
        b.InterruptRain();
        Assert.Equal(new[] { "...Cold coming...", "...You will... still be hurt..." }, Lines(b));
        Assert.False(b.rainInterrupt);
        // Two draws of at least 0.3 give a different last line and set rainInterrupt.
        Seed(v => v >= 0.3f, v => v >= 0.3f);
        b.InterruptRain();
        Assert.Equal("...I can't... make warm anymore...", Lines(b).Last());
        Assert.True(b.rainInterrupt);
        // Viper's CL oracle says nothing but still sets rainInterrupt.
        var viper = Behavior<CLOracleBehavior>("Viper", "CL_AI", out _);
        viper.InterruptRain();
        Assert.Empty(Lines(viper));
        Assert.True(viper.rainInterrupt);
    }

    [Fact]
    public void ClOracleUpdateNoticesGreetsStunsAndMissesItsPearl()
    {
        R.InitState(3);
        var b = Behavior<CLOracleBehavior>("Trailblazer", "CL_AI", out var p);
        p.room.game.GetStorySession.saveState.deathPersistentSaveData.theMark = true;
        // The pearl is built on an abstract object whose type is Oracle. The behavior finds it in
        // the room on its first update.
        var pearl = new HalcyonPearl(new AbstractPhysicalObject(p.room.world, AbstractPhysicalObject.AbstractObjectType.Oracle, null, default, p.room.game.GetNewID()), p.room.world);
        p.room.AddObject(pearl);
        // (2300,200) puts the player where the oracle notices it at once. It says nothing until
        // the 41 further updates below.
        foreach (var c in p.bodyChunks) c.pos = new Vector2(2300f, 200f);
        b.oracle.Update(false);
        Assert.True(b.initiated && b.hasNoticedPlayer && b.halcyon == pearl);
        Assert.Empty(Lines(b));
        // At the end of those updates the greeting has been spoken, one conversation is counted,
        // and the player is stunned for 240 ticks.
        for (int i = 0; i <= 40; i++) b.oracle.Update(false);
        Assert.Contains("I... allow.", Lines(b).Last());
        Assert.Equal(1, Save(p).SSaiConversationsHad);
        Assert.Equal(240, p.stun);

        // Removing the pearl and clearing its room makes the next two updates drop halcyon and
        // mark it stolen in the save.
        p.room.RemoveObject(pearl);
        pearl.room = null;
        b.oracle.Update(false);
        b.oracle.Update(false);
        Assert.Null(b.halcyon);
        Assert.True(Save(p).halcyonStolen);

        // In White's campaign the CL oracle never starts its own behavior.
        var white = Behavior<CLOracleBehavior>("White", "CL_AI", out _);
        white.oracle.Update(false);
        Assert.False(white.initiated);

        var alone = Behavior<CLOracleBehavior>("Dreamer", "CL_AI", out var gone);
        gone.room.RemoveObject(gone);
        alone.oracle.Update(false); // no player in the room: the game's update runs
        Assert.Equal(-1, alone.dehabilitateTime);
        Assert.False(alone.initiated);
    }

    [Fact]
    public void ClOracleGreetsByHurtFirstVisitAndKillQuest()
    {
        var b = Behavior<CLOracleBehavior>("Dreamer", "CL_AI", out var p);
        var save = Save(p);
        // A glowing player arriving after Moon has lost all her neurons is blamed for killing her,
        // which also counts one throw-out.
        p.glowing = true;
        save.SLOracleState.neuronsLeft = 0;
        PebblesDialogue.InitiateDesicconversation(b);
        Assert.Contains("...You kill her...", Lines(b));
        Assert.Equal(1, save.SSaiThrowOuts);
        b.dialogBox.messages.Clear();
        p.glowing = false;
        // The three draws of at least 0.15 choose the plain "leave me alone" reply for a visitor
        // who is not glowing.
        Seed(v => v >= 0.15f, v => v >= 0.15f, v => v >= 0.15f);
        PebblesDialogue.InitiateDesicconversation(b);
        Assert.Equal("...Leave me... alone.", Lines(b).Last());

        // A new session with karma 4 shows the warm first-visit greeting.
        b = Behavior<CLOracleBehavior>("Dreamer", "CL_AI", out p);
        save = Save(p);
        p.Karma = 4;
        PebblesDialogue.InitiateDesicconversation(b);
        Assert.Equal("So warm... stay close...?", Lines(b).Last());
        b.dialogBox.messages.Clear();
        // Thirty lizard kills, together with a first draw below 0.7, start the kill quest and
        // store 30 as the kill count assumed at the start.
        for (int i = 0; i < 30; i++) p.room.game.GetStorySession.saveState.kills.Add(CreatureTemplate.Type.LizardTemplate);
        Seed(v => v < 0.7f);
        PebblesDialogue.InitiateDesicconversation(b);
        Assert.Contains("...You can... hunt well...? You smell... like... blood...", Lines(b));
        Assert.True(save.DSave().QuestActive);
        Assert.Equal(30, save.DSave().KillsAssumed);
        b.dialogBox.messages.Clear();
        // A second greeting while the quest is active gives the "So many" line.
        PebblesDialogue.InitiateDesicconversation(b);
        Assert.Equal("...So many...", Lines(b).Last());
        // When only 100 ticks of the cycle are left, the greeting sets rainInterrupt.
        p.room.world.rainCycle.timer = p.room.world.rainCycle.cycleLength - 100;
        PebblesDialogue.InitiateDesicconversation(b);
        Assert.True(b.rainInterrupt);
    }

    /// <summary>
    /// Data: four kills ask for one more and keep the quest running. Five kills thank the player,
    /// end the quest and make the player a friend. 120 kills also end it, with a "too much" line.
    /// </summary>
    [Theory]
    [InlineData(4, "one more", false)]
    [InlineData(5, "Thank", true)]
    [InlineData(120, "a bit too much", true)]
    public void KillQuestEndsAtFiveKills(int kills, string last, bool friend)
    {
        var b = Behavior<CLOracleBehavior>("Viper", "CL_AI", out var p);
        Save(p).DSave().QuestActive = true;
        PebblesDialogue.KillQuestDone(b, kills, kills);
        Assert.Contains(last, Lines(b).Last());
        Assert.Equal(friend, Save(p).DSave().FriendToPebbles);
        Assert.Equal(!friend, Save(p).DSave().QuestActive);
    }

    [Fact]
    public void ClOraclePainVoicesALineAndCountsThrowOuts()
    {
        R.InitState(5);
        var b = Behavior<CLOracleBehavior>("Trailblazer", "CL_AI", out var p);
        // Two pain sounds are available. With seed 5 the first Pain plays Talk_1.
        b.painLines.AddRange(new[] { SoundID.SS_AI_Talk_1, SoundID.SS_AI_Talk_4 });
        b.oracle.stun = 50;
        // A pain plays a sound, shows "...", counts one throw-out, sets dehabilitateTime to 900
        // and clears the oracle's stun.
        b.Pain();
        Assert.Equal(new[] { SoundID.SS_AI_Talk_1 }, p.room.playedSounds);
        Assert.Equal("...", Lines(b)[0]);
        Assert.Equal((1, 900, 0), (Save(p).SSaiThrowOuts, b.dehabilitateTime, b.oracle.stun));
        b.dialogBox.messages.Clear();
        // A second pain adds no line but still counts a throw-out.
        b.Pain();
        Assert.Empty(Lines(b));
        Assert.Equal(2, Save(p).SSaiThrowOuts);
    }

    [Fact]
    public void EmbalmersPebblesReactsToHitsAndHasItsOwnTalk()
    {
        var b = Behavior<SSOracleBehavior>("Embalmer", "SS_AI", out var p);
        // A hit with no conversation running plays one sound, shows one line and sets no action.
        b.oracle.HitByWeapon(null);
        Assert.Single(p.room.playedSounds);
        Assert.Single(Lines(b));
        Assert.Null(b.action);
        // Embalmer's Pebbles_White conversation has 27 events and opens with the ellipsis line.
        b.conversation = new SSOracleBehavior.PebblesConversation(b, null, ID.Pebbles_White, b.dialogBox);
        Assert.Equal(".  .  .", Texts(b.conversation)[0]);
        Assert.Equal(27, b.conversation.events.Count);
        // A hit during the conversation pauses it, marks it to restart after the current dialogue,
        // and starts the polite throw-out.
        b.oracle.HitByWeapon(null);
        Assert.True(b.conversation.paused && b.restartConversationAfterCurrentDialoge);
        Assert.Same(SSOracleBehavior.Action.ThrowOut_Polite_ThrowOut, b.action);

        // White's Pebbles plays no sound when hit, and its conversation has a single event.
        var white = Behavior<SSOracleBehavior>("White", "SS_AI", out p);
        white.oracle.HitByWeapon(null);
        Assert.Empty(p.room.playedSounds);
        Assert.Single(new SSOracleBehavior.PebblesConversation(white, null, ID.Pebbles_White, white.dialogBox).events);
    }

    /// <summary>
    /// A new save of the Oracle or Viper campaign starts Moon with seven neurons, and White keeps
    /// five.
    /// </summary>
    [Theory]
    [InlineData("Oracle", 7)]
    [InlineData("Viper", 7)]
    [InlineData("White", 5)]
    public void MoonKeepsSevenNeuronsForDesertSaves(string cat, int neurons)
        => Assert.Equal(neurons, new MiscWorldSaveData(new SlugcatStats.Name(cat)).SLOracleState.neuronsLeft);
}
