/*
 * Tests for the "Oracle" slugcat: the up+grab burst, spear shocks thrown during a burst, spoken
 * lines, sparks on some jumps, and the first-cycle oracle encounter, all run in a story session
 * built by Host. Helpers make a player with a set food count and an optional HUD, feed one frame
 * of input and update, place centipedes at chosen positions, and read the text of every
 * CreatureDialog on the HUD. Random is seeded by searching for a seed whose next draws pass given
 * checks, and the captured Random state is put back on Dispose so that no test leaves its seed for
 * the next.
 */
using System;
using System.Linq;
using Desiccation.Extensions;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

[Collection("mod")]
public class OracleSlugcatTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so this captures the
    /// global Random state before the test and restores it afterwards.
    /// </summary>
    readonly Random.State saved = Random.state;
    public void Dispose() => Random.state = saved;

    /// <summary>
    /// Pools of lines that the assertions accept; a spoken line has to match one entry exactly.
    /// </summary>
    static readonly string[] Throws = { "Back away...!", "Don't... come close!", "Move away! Move... away...", "Yes...!", "Learn... your lesson, creature...", "I'll... I'll kill you, creature...!" };
    static readonly string[] Deaths = { "...Moon...", "Help...", "...no... please...", "...", "...no..." };
    static readonly string[] Shocks = { "Ah--! Wait!", "Wh--", "Let go!--" };

    // Seeds Random so that its next draws pass the given checks in order.
    static void Seed(params Func<float, bool>[] draws)
    {
        // The search counts up from seed 0 and returns only when some seed passes every check.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            // TrueForAll stops at the first failing check, and the state is set again to the
            // winning seed so the code under test draws the same sequence from its first value;
            // for example, Seed(v => v < 0.2f, v => v < 0.5f) takes the lowest seed whose first
            // value is below 0.2 and whose second is below 0.5.
            if (Array.TrueForAll(draws, d => d(Random.value))) { Random.InitState(seed); return; }
        }
    }

    /// <summary>
    /// The default of two pips lets a burst spend one and still leave food; hud: false leaves
    /// camera 0 without a HUD, so Said cannot be used on such a player.
    /// </summary>
    static Player Oracle(int food = 2, bool hud = true)
    {
        Player p = Host.StorySession("Oracle");
        p.playerState.foodInStomach = food;
        if (hud) p.room.game.cameras[0].hud = new HUD.HUD(Host.rainWorld, p);
        return p;
    }

    static void Update(Player p, string input)
    {
        // Only input[0], the current frame, is set; earlier frames keep whatever the previous
        // updates left.
        p.input[0] = Host.Input(input);
        p.Update(false);
    }

    /// <summary>
    /// Builds a centipede whose only body chunk sits at pos, so any distance check sees exactly
    /// that point; with realized false the abstract creature is in the room but its realizedObject
    /// stays unset and the centipede is never added to the room's objects.
    /// </summary>
    static Creature Crit(Room room, Vector2 pos, bool realized = true)
    {
        var ac = new AbstractCreature(room.world, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Centipede), null, new WorldCoordinate(0, 1, 1, -1), room.game.GetNewID());
        ac.state = new HealthState(ac);
        room.abstractRoom.AddEntity(ac);
        var c = new Centipede(ac, room.world);
        c.bodyChunks = new[] { new BodyChunk(c, 0, pos, 5f, 0.5f) };
        if (realized) { ac.realizedObject = c; room.AddObject(c); }
        return c;
    }

    /// <summary>
    /// Returns the first message of every CreatureDialog on camera 0's HUD, in the order the parts
    /// were added.
    /// </summary>
    static string[] Said(Player p) => p.room.game.cameras[0].hud.parts.FindAll(x => x is Desiccation.PlayablePebbles.CreatureDialog).ConvertAll(d => ((HUD.DialogBox)d).messages[0].text).ToArray();

    [Fact]
    public void BurstSpendsAPipJumpsFlipsAndFadesToNormalGravity()
    {
        Player p = Oracle();
        // Standing with chunk 1 touching the floor (contact y of -1) makes this a grounded burst,
        // which flips and jumps, unlike the airborne case in the next test.
        p.standing = true;
        p.bodyChunks[1].contactPoint = new IntVector2(0, -1);
        float run = p.dynamicRunSpeed[0];
        Update(p, "up+grab");

        DesiccationData d = p.Desert();
        Assert.Equal(1, p.FoodInStomach);
        // After the first tick burn is 0.0905, and the run speed bonus and gravity follow from it:
        // gravity is Lerp(0, 0.9, 0.0905), about 0.081.
        Assert.Equal(0.0905f, d.burn, 4);
        Assert.Equal(Player.AnimationIndex.Flip, p.animation);
        Assert.True(p.bodyChunks[0].vel.y > 13f);
        Assert.Equal(run + Mathf.Lerp(15.5f, 0f, d.burn), p.dynamicRunSpeed[0], 4);
        Assert.Equal(Mathf.Lerp(0f, 0.9f, d.burn), p.customPlayerGravity, 4);
        Assert.Contains(p.room.updateList, o => o is Smoke.Smolder);
        Assert.Contains(p.room.updateList, o => o is ShockWave w && w.intensity == 0.6f);

        // Holding up+grab for as long as burn stays positive must not spend another pip, and
        // gravity has to rise on every tick until it is back to the normal 0.9.
        float last = p.customPlayerGravity;
        int ticks = 1;
        while (d.burn > 0f)
        {
            Update(p, "up+grab");
            ticks++;
            if (d.burn > 0f) { Assert.True(p.customPlayerGravity > last); last = p.customPlayerGravity; }
        }
        Assert.Equal(1, p.FoodInStomach);
        // Counting the first tick, the burst lasts between 180 and 186 updates.
        Assert.InRange(ticks, 180, 186);
        Assert.Equal(0.9f, p.customPlayerGravity);

        // Once burn has reached zero, holding the same keys starts a new burst and spends the
        // second pip.
        Update(p, "up+grab");
        Assert.Equal(0, p.FoodInStomach);
        Assert.True(d.burn > 0f);
    }

    [Theory]
    [InlineData("up+grab+right", 1, 15f)]
    [InlineData("up+grab+left", -1, -15f)]
    [InlineData("up+grab", 1, 2f)]
    public void BurstInTheAirPushesUpAndDashesOnlyWithADirection(string input, int flip, float dash)
    {
        // No contact point is set, so the player counts as airborne: chunk 0 gets 7 upward, there
        // is no flip, and a horizontal key sets chunk 1's x speed to ±15, while in the case
        // without one it is 2.
        Player p = Oracle();
        p.flipDirection = flip;
        Update(p, input);
        Assert.Equal(7f, p.bodyChunks[0].vel.y);
        Assert.Equal(dash, p.bodyChunks[1].vel.x);
        Assert.NotEqual(Player.AnimationIndex.Flip, p.animation);
        Assert.Equal(1, p.FoodInStomach);
    }

    [Fact]
    public void NoBurstWithoutFoodBothKeysOrForOtherSlugcats()
    {
        // Without food, up+grab leaves burn at 0 and gravity at 0.9.
        Player p = Oracle(food: 0);
        Update(p, "up+grab");
        Assert.Equal(0f, p.Desert().burn);
        Assert.Equal(0.9f, p.customPlayerGravity);

        p = Oracle();
        // Pressing up and grab on separate frames does not start a burst.
        Update(p, "up");
        Update(p, "grab");
        // A negative burn blocks the burst on this frame; burn comes back as 0 and no pip is
        // spent.
        p.Desert().burn = -0.5f;
        Update(p, "up+grab");
        Assert.Equal(0f, p.Desert().burn);
        Assert.Equal(2, p.FoodInStomach);

        // A different slugcat gets no burst, even with food in its stomach.
        p = Host.StorySession("Trailblazer");
        p.playerState.foodInStomach = 2;
        Update(p, "up+grab");
        Assert.Equal(2, p.FoodInStomach);
        Assert.Equal(0f, p.Desert().burn);
    }

    [Fact]
    public void SpearThrownDuringABurstShocksCreaturesTwentyToTwoHundredAway()
    {
        Player p = Oracle();
        Vector2 at = p.mainBodyChunk.pos;
        // Measured from the player's main chunk, the centipedes sit 10, 150 and 250 away, and the
        // unrealized one 50 away; only the one at 150 should be shocked.
        Creature near = Crit(p.room, at + new Vector2(10f, 0f)), hit = Crit(p.room, at + new Vector2(150f, 0f)),
            far = Crit(p.room, at + new Vector2(250f, 0f)), unreal = Crit(p.room, at + new Vector2(50f, 0f), false);
        var spear = new Spear(new AbstractSpear(p.room.world, null, new WorldCoordinate(0, 10, 5, -1), p.room.game.GetNewID()), p.room.world);
        spear.firstChunk.pos = at + new Vector2(30f, 0f);

        // With burn at 0 the throw shocks nothing.
        p.ThrownSpear(spear);
        Assert.Equal(0, hit.stun);

        // The first draw is at least 0.2, the opposite of what the speech test seeds for a throw
        // line.
        Seed(v => v >= 0.2f);
        p.Desert().burn = 0.5f;
        p.customPlayerGravity = 0.45f;
        p.ThrownSpear(spear);
        Assert.InRange(hit.stun, 4, 5);
        Assert.True(((HealthState)hit.State).health < 1f);
        Assert.Contains(p.room.updateList, o => o is CreatureSpasmer s && s.crit == hit);
        Assert.Contains(p.room.updateList, o => o is ShockWave w && w.pos == spear.firstChunk.pos);
        // A shock during a burst also pushes the player down at -4 and puts gravity back to 0.9.
        Assert.Equal(-4f, p.bodyChunks[0].vel.y);
        Assert.Equal(0.9f, p.customPlayerGravity);
        // The creatures that are too close, too far or unrealized, and the thrower itself, must
        // get no stun and no spasmer.
        foreach (Creature c in new[] { near, far, unreal, p })
        {
            Assert.Equal(0, c.stun);
            Assert.DoesNotContain(p.room.updateList, o => o is CreatureSpasmer s && s.crit == c);
        }
    }

    [Fact]
    public void LinesOnThrowDeathAndCentipedeShockWhichKills()
    {
        Player p = Oracle();
        var spear = new Spear(new AbstractSpear(p.room.world, null, new WorldCoordinate(0, 10, 5, -1), p.room.game.GetNewID()), p.room.world);
        // The first two draws are below 0.2 and 0.5, which is the seeding under which a throw
        // speaks one of the Throws lines with the talk sound.
        Seed(v => v < 0.2f, v => v < 0.5f);
        p.ThrownSpear(spear);
        Assert.Contains(Said(p), Throws.Contains);
        Assert.Contains(SoundID.SS_AI_Talk_2, p.room.playedSounds);

        // A first draw below 0.1 makes a death speak one of the Deaths lines.
        Seed(v => v < 0.1f);
        p.Die();
        Assert.True(p.dead);
        Assert.Contains(Said(p), Deaths.Contains);

        p = Oracle();
        Creature centipede = Crit(p.room, p.mainBodyChunk.pos);
        // A first draw of 0.1 or more still lets the centipede's shock kill the Oracle and draw
        // one of the Shocks lines with the pain sound.
        Seed(v => v >= 0.1f);
        ((Centipede)centipede).Shock(p);
        Assert.True(p.dead);
        Assert.Contains(Said(p), Shocks.Contains);
        Assert.Contains(SoundID.SL_AI_Pain_1, p.room.playedSounds);

        // Without a HUD, death still happens; no dialog can be read.
        p = Oracle(hud: false);
        Seed(v => v < 0.1f);
        p.Die();
        Assert.True(p.dead);

        // A Trailblazer survives the same shock and says nothing.
        p = Host.StorySession("Trailblazer");
        p.room.game.cameras[0].hud = new HUD.HUD(Host.rainWorld, p);
        ((Centipede)Crit(p.room, p.mainBodyChunk.pos)).Shock(p);
        Assert.False(p.dead);
        Assert.Empty(Said(p));
    }

    [Fact]
    public void SomeJumpsSpark()
    {
        Player p = Oracle();
        // A first draw of 0.1 or more gives no spark; a draw below 0.1 adds a Spark and the
        // centipede shock sound, and a jump never speaks.
        Seed(v => v >= 0.1f);
        p.Jump();
        Assert.DoesNotContain(p.room.updateList, o => o is Spark);
        Seed(v => v < 0.1f);
        p.Jump();
        Assert.Contains(p.room.updateList, o => o is Spark);
        Assert.Contains(SoundID.Centipede_Shock, p.room.playedSounds);
        Assert.Empty(Said(p));
    }

    [Fact]
    public void FirstCycleMovesThePlayerToTheCLOracleOnceAndRemovesIt()
    {
        Player p = Oracle();
        // Builds an oracle with the CL ID and CLOracleBehavior and adds it to the room.
        Oracle MakeOracle()
        {
            var o = new Oracle(new AbstractPhysicalObject(p.room.world, AbstractPhysicalObject.AbstractObjectType.Oracle, null, new WorldCoordinate(0, 30, 20, -1), p.room.game.GetNewID()), p.room);
            o.ID = MoreSlugcatsEnums.OracleID.CL;
            o.oracleBehavior = new CLOracleBehavior(o);
            p.room.AddObject(o);
            return o;
        }
        Oracle oracle = MakeOracle();
        // The first CL oracle update moves chunk 1 to (610, 410), counts one SSaiThrowOuts in the
        // save and marks the oracle for deletion.
        oracle.Update(false);
        Assert.Equal(new Vector2(610f, 410f), p.bodyChunks[1].pos);
        Assert.Equal(1, p.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiThrowOuts);
        Assert.True(oracle.slatedForDeletetion);

        // With the count already at one, a second CL oracle leaves the player where it is but is
        // still marked for deletion.
        p.SuperHardSetPosition(new Vector2(100f, 100f));
        oracle = MakeOracle();
        oracle.Update(false);
        Assert.Equal(new Vector2(100f, 100f), p.bodyChunks[0].pos);
        Assert.True(oracle.slatedForDeletetion);

        // After the player is removed from the room, a plain oracle without the CL setup is not
        // marked for deletion.
        p.room.RemoveObject(p);
        oracle = new Oracle(new AbstractPhysicalObject(p.room.world, AbstractPhysicalObject.AbstractObjectType.Oracle, null, new WorldCoordinate(0, 30, 20, -1), p.room.game.GetNewID()), p.room);
        oracle.Update(false);
        Assert.False(oracle.slatedForDeletetion);
    }
}
