/*
 * Tests for the Trailblazer campaign: scavenger speech shown on the camera HUD, the short tongue
 * shot, the falling body slam and belly slide, spear hits, the crouching grab counter and
 * scavengers treating the player as pack. Each test builds a fresh story session through Host and
 * spawns creatures beside the player with the static helpers. Randomness is pinned with
 * Random.InitState before any call that rolls. Shared globals (Random state, ModManager.MSC, the
 * unnerf option) are captured when the fixture is built and restored in Dispose.
 */
using System;
using System.Linq;
using Desiccation.Extensions;
using Desiccation.PlayablePebbles;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using Mode = Player.Tongue.Mode;
using Rel = CreatureTemplate.Relationship.Type;

/// <summary>
/// xUnit does not run tests of one collection in parallel, which matters because every test here
/// mutates process-wide statics.
/// </summary>
[Collection("mod")]
public class TrailblazerTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test and disposes it afterwards, so these snapshots undo
    /// each test's changes to the Random state, MSC and the option.
    /// </summary>
    readonly Random.State seed = Random.state;
    readonly bool msc = ModManager.MSC, unnerf = Desiccation.Options.UnnerfTrailblazer.Value;
    public void Dispose() { Random.state = seed; ModManager.MSC = msc; Desiccation.Options.UnnerfTrailblazer.Value = unnerf; }

    /// <summary>
    /// Test creature that keeps the total damage of every Violence call and the stun bonus of the
    /// last one, then passes the hit on to the base class so normal handling still happens.
    /// </summary>
    class Target : Creature
    {
        public float damage, stunBonus;
        /// <summary>
        /// Gives the creature a single body chunk and one grasp slot, enough for collisions and for
        /// being grabbed or grabbing.
        /// </summary>
        public Target(AbstractCreature ac) : base(ac, ac.world) { bodyChunks = new[] { new BodyChunk(this, 0, default, 10f, 1f) }; grasps = new Grasp[1]; }
        public override void Violence(BodyChunk source, Vector2? dir, BodyChunk hitChunk, PhysicalObject.Appendage.Pos app, DamageType type, float damage, float stunBonus)
        { this.damage += damage; this.stunBonus = stunBonus; base.Violence(source, dir, hitChunk, app, type, damage, stunBonus); }
    }

    /// <summary>
    /// Spawns a creature in the player's world with a HealthState, so Health() can cast it. The
    /// realized object is linked before RealizeInRoom so the room receives the instance built by
    /// make.
    /// </summary>
    static T Add<T>(Player p, CreatureTemplate template, Func<AbstractCreature, T> make) where T : Creature
    {
        var ac = new AbstractCreature(p.room.world, template, null, new WorldCoordinate(0, 12, 5, -1), p.room.game.GetNewID());
        ac.state = new HealthState(ac);
        T c = make(ac);
        ac.realizedObject = c;
        ac.RealizeInRoom();
        return c;
    }
    static Scavenger Scav(Player p) => Add(p, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Scavenger), ac => new Scavenger(ac, ac.world));
    /// <summary>
    /// Builds a fresh template on each call, so the smallCreature flag only applies to this one
    /// target.
    /// </summary>
    static Target Crit(Player p, bool small = false) => Add(p, new CreatureTemplate(CreatureTemplate.Type.GreenLizard) { smallCreature = small }, ac => new Target(ac));
    static Creature.Grasp Grasp(Creature by, PhysicalObject o) => new Creature.Grasp(by, o, 0, 0, null, 1f, false);
    static Player TB() => Host.StorySession("Trailblazer");
    static float Health(Creature c) => ((HealthState)c.State).health;
    /// <summary>
    /// thrownBy stays null unless a thrower is given, which the scavenger-sparing branch depends
    /// on.
    /// </summary>
    static Spear Spear(Player p, Player by = null) => new Spear(new AbstractSpear(p.room.world, null, p.abstractCreature.pos, p.room.game.GetNewID()), p.room.world) { thrownBy = by };
    /// <summary>
    /// Simulates a direct hit on the creature's first chunk and returns whether the spear reports
    /// that it struck.
    /// </summary>
    static bool Hit(Spear s, Creature c) => s.HitSomething(new SharedPhysics.CollisionResult(c, c.firstChunk, null, true, default), false);
    /// <summary>
    /// Installs a new HUD on camera 0, owned by the player unless another owner is passed; a
    /// non-player owner is how the "only with player HUD" case is tested.
    /// </summary>
    static HUD.HUD Hud(Player p, object owner = null) => p.room.game.cameras[0].hud = new HUD.HUD(Host.rainWorld, owner ?? p);
    /// <summary>
    /// Reads the first message of every CreatureDialog part, in the order the parts were added.
    /// </summary>
    static string[] Lines(HUD.HUD hud) => hud.parts.OfType<CreatureDialog>().Select(d => d.messages[0].text).ToArray();

    [Fact]
    public void CombatLineShowsOnCameraHudNearSpeakerUntilCameraLeaves()
    {
        var p = TB();
        var hud = Hud(p);
        var cam = p.room.game.cameras[0];
        cam.pos = new Vector2(100f, 50f);
        var s = Scav(p);
        s.abstractCreature.personality.aggression = 0.9f;
        // Seed 5 fixes which of the aggressive lines is picked.
        Random.InitState(5);
        s.MeleeGetFree(p, false);
        var box = Assert.IsType<CreatureDialog>(hud.parts.Last());
        Assert.Contains(box.messages[0].text, new[] { "Back away! Back! Back!", "Run away, animal!", "Begone, threat!" });
        // The box must appear near the speaker: up to 25 left or 59 right of it, and 15 to 34
        // above.
        Vector2 off = box.pos - s.mainBodyChunk.pos;
        Assert.InRange(off.x, -25f, 59f);
        Assert.InRange(off.y, 15f, 34f);
        hud.Draw(0f);
        // Drawing converts the box to screen space: with the camera at y 50, the message sits 50
        // below the box's world y.
        Assert.Equal(box.pos.y - 50f, box.messages[0].yPos);
        // A hundred update and draw cycles are enough for the line to expire and the box to remove
        // itself.
        for (int i = 0; i < 100; i++) { hud.Update(); hud.Draw(0f); }
        Assert.DoesNotContain(box, hud.parts);

        s.MeleeGetFree(p, false);
        box = (CreatureDialog)hud.parts.Last();
        // Moving the camera to another room must drop the box at once and clear its messages, not
        // wait for the timeout.
        cam.room = new Room(p.room.game, p.room.world, new AbstractRoom("SU_A02", 1, p.room.world));
        hud.Draw(0f);
        hud.Update();
        Assert.DoesNotContain(box, hud.parts);
        Assert.Empty(box.messages);
    }

    [Theory]
    [InlineData(0.9f, 0.9f, 0f, 0f, "Leave us, beast!|Run, I'll fight it!")]
    [InlineData(0f, 0.9f, 0.9f, 0f, "Don't hurt us!")]
    [InlineData(0f, 0f, 0.9f, 0.9f, "I'll protect us!")]
    [InlineData(0.5f, 0.5f, 0.5f, 0.5f, "Back away!|!!!|Watch out, friends!|I'll fight you!")]
    public void CombatLineFollowsFirstStrongTrait(float sympathy, float energy, float dominance, float nervous, string lines)
    {
        var p = TB();
        var hud = Hud(p);
        var s = Scav(p);
        // Personality is a struct, so the ref local writes straight into the creature's field; a
        // plain local would change only a copy.
        ref var pers = ref s.abstractCreature.personality;
        // Aggression is zeroed so the line comes from the other traits, which are checked in order
        // sympathy, energy, dominance, nervous. With everything at 0.5 no trait is strong and a
        // generic line is used.
        pers.aggression = 0f; pers.sympathy = sympathy; pers.energy = energy; pers.dominance = dominance; pers.nervous = nervous;
        s.MeleeGetFree(p, false);
        Assert.Contains(Assert.Single(Lines(hud)), lines.Split('|'));
    }

    [Fact]
    public void BumpPassAndTradeLinesOnlyInItsCampaignWithPlayerHud()
    {
        var p = TB();
        var hud = Hud(p);
        var s = Scav(p);
        s.abstractCreature.personality.energy = 0.9f;
        s.meleeSkill = 1f; s.AI.agitation = 1f;
        s.mainBodyChunk.HardSetPosition(p.mainBodyChunk.pos + new Vector2(40f, 0f));
        Random.InitState(11);
        // The first pass runs with empty hands, and every later pass runs holding a spear (set at
        // the bottom of the loop). A head offset of 30 counts as a bump and 50 does not.
        foreach (float head in new[] { 30f, 30f, 50f })
        {
            s.bodyChunks[2].HardSetPosition(p.mainBodyChunk.pos + new Vector2(head, 0f));
            // The bump line is rolled per collision, so 40000 calls with seed 11 should give
            // between 5 and 50 lines when a bump applies.
            for (int i = 0; i < 40000; i++) s.CollideWithOtherCreature(p.mainBodyChunk, null);
            bool bumps = s.grasps[0] != null && head == 30f;
            Assert.InRange(Lines(hud).Count(l => l == "Hey! Hey! Don't bump me!"), bumps ? 5 : 0, bumps ? 50 : 0);
            hud.parts.Clear();
            s.grasps[0] = Grasp(s, Spear(p));
        }

        var pass = new Scavenger.PlayerMayPassAnimation(s);
        // Two updates of the pass animation must still produce only one line.
        pass.Update(); pass.Update();
        Assert.Equal(new[] { "Go, go, go! You paid the toll!" }, Lines(hud));
        hud.parts.Clear();
        s.abstractCreature.personality.energy = 0.5f;
        // A trade with no item says nothing. A spear trade said twice is shown once, and higher
        // sympathy, then higher dominance, change the wording.
        new Scavenger.WantToTradeAnimation(s, null).Update();
        var trade = new Scavenger.WantToTradeAnimation(s, Spear(p));
        trade.Update(); trade.Update();
        s.abstractCreature.personality.sympathy = 0.8f;
        new Scavenger.WantToTradeAnimation(s, Spear(p)).Update();
        s.abstractCreature.personality.dominance = 0.8f;
        new Scavenger.WantToTradeAnimation(s, Spear(p)).Update();
        Assert.Equal(new[] { "I want your spear. Trade?", "Could we have that spear, friend?", "I want that spear!" }, Lines(hud));

        // No line is shown when the HUD belongs to something other than the player, when camera 0
        // has no HUD, or in another campaign.
        hud = Hud(p, new object());
        s.MeleeGetFree(p, false);
        p.room.game.cameras[0].hud = null;
        s.MeleeGetFree(p, false);
        Assert.Empty(Lines(hud));
        var d = Host.StorySession("Dreamer");
        hud = Hud(d);
        Scav(d).MeleeGetFree(d, false);
        Assert.Empty(Lines(hud));
    }

    [Fact]
    public void TongueShortRopeShotOnFreshJumpInAirWithCooldown()
    {
        Assert.Null(Host.StorySession("Dreamer").tongue);
        var p = TB();
        // Expected ideal, base ideal, minimum and maximum rope lengths: 70, 70, 30 and 90.
        Assert.Equal(new[] { 70f, 70f, 30f, 90f }, new[] { p.tongue.idealRopeLength, p.tongue.baseIdealRopeLength, p.tongue.minRopeLength, p.tongue.maxRopeLength });
        p.playerState.foodInStomach = 8;
        Host.Tick(p, Host.Input("jump"));
        Assert.Equal(Mode.ShootingOut, p.tongue.mode);

        p.tongue.Release();
        // Forces the tongue back to Retracted so the cooldown that follows is what is being
        // measured.
        p.tongue.mode = Mode.Retracted;
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(Mode.Retracted, p.tongue.mode);
            // Clearing the previous frame's input makes every jump a fresh press; the tongue stays
            // retracted for five updates and fires on the sixth.
            p.input[1] = default;
            p.input[0].jmp = true;
            p.UpdateMSC();
        }
        Assert.Equal(Mode.ShootingOut, p.tongue.mode);
    }

    [Theory]
    [InlineData(7, false, 0, true, false)]
    [InlineData(0, true, 0, true, true)]
    [InlineData(8, false, 5, true, false)]
    [InlineData(8, false, 0, false, false)]
    public void TongueNeedsFoodOrOptionInAir(int food, bool unnerf, int canJump, bool freshPress, bool shoots)
    {
        var p = TB();
        p.playerState.foodInStomach = food;
        Desiccation.Options.UnnerfTrailblazer.Value = unnerf;
        p.canJump = canJump;
        p.input[1].jmp = !freshPress;
        p.input[0].jmp = true;
        // SaintTongueCheck passes with more than 7 food or with the unnerf option. Firing also
        // needs the player airborne (canJump 0) and a fresh jump press, as the rows show: 7 food,
        // being grounded, or a held jump all block it.
        Assert.Equal(food > 7 || unnerf, p.SaintTongueCheck());
        p.UpdateMSC();
        Assert.Equal(shoots, p.tongue.mode == Mode.ShootingOut);
    }

    /// <summary>
    /// Builds a player falling at vy from height above its last ground, with gravity on and
    /// corridor mode long past so the slam checks can pass.
    /// </summary>
    static Player Falling(float vy, float height)
    {
        var p = TB();
        p.gravity = 0.9f;
        p.timeSinceInCorridorMode = 10;
        p.lastGroundY = p.firstChunk.pos.y + height;
        foreach (BodyChunk c in p.bodyChunks) c.vel = new Vector2(0f, vy);
        return p;
    }

    [Theory]
    [InlineData(-15f, 150f, 4f, 240f)]
    [InlineData(-11f, 50f, 2f, 120f)]
    [InlineData(-30f, 700f, 20f, 240f)]
    public void BodySlamDamagesByHeightStunsBySpeedAndRebounds(float vy, float height, float damage, float stun)
    {
        var p = Falling(vy, height);
        var t = Crit(p);
        p.Collide(t, 0, 0);
        Assert.Equal(damage, t.damage);
        Assert.Equal(stun, t.stunBonus);
        Assert.Equal(new Vector2(0f, -vy * 0.5f), p.mainBodyChunk.vel);
    }

    [Fact]
    public void BodySlamConditionsAndSlideOnSmallTarget()
    {
        var p = Falling(-5f, 150f);
        var t = Crit(p);
        // A slow fall at -5 deals no damage but still resets sleepCounter to 0.
        p.sleepCounter = 3;
        p.Collide(t, 0, 0);
        Assert.Equal(0f, t.damage);
        Assert.Equal(0, p.sleepCounter);
        // Each case blocks a slam that would otherwise hit: gourmand attack negation, zero
        // gravity, standing on ground (canJump 5) or being held.
        foreach (Action<Player, Creature> block in new Action<Player, Creature>[] {
            (pl, c) => pl.gourmandAttackNegateTime = 3, (pl, c) => pl.gravity = 0f, (pl, c) => pl.canJump = 5,
            (pl, c) => pl.grabbedBy.Add(Grasp(c, pl)) })
        {
            p = Falling(-15f, 150f);
            block(p, t = Crit(p));
            p.Collide(t, 0, 0);
            Assert.Equal(0f, t.damage);
        }
        p = Falling(-15f, 150f);
        var s = Scav(p);
        p.Collide(s, 0, 0);
        // Scavengers take no slam damage.
        Assert.Equal(1f, Health(s));

        p = Falling(0f, 0f);
        p.animation = Player.AnimationIndex.BellySlide;
        p.mainBodyChunk.vel = new Vector2(30f, 0f);
        // A belly slide at speed 30 into a small creature deals 0.25 damage and 50 stun, cuts the
        // slider's speed to 9 and sets rollCounter to 99.
        p.Collide(t = Crit(p, small: true), 0, 0);
        Assert.Equal((0.25f, 50f), (t.damage, t.stunBonus));
        Assert.Equal(new Vector2(9f, 0f), p.mainBodyChunk.vel);
        Assert.Equal(99, p.rollCounter);
    }

    [Fact]
    public void SpearsShruggedOffFifteenPercentAndSpareScavengers()
    {
        int shrugged = 0;
        var p = TB();
        for (int i = 1; i <= 200; i++)
        {
            p.stun = 0;
            // Rolling once with seed i predicts the spear's own roll; re-seeding with i makes
            // HitSomething see that same value, so a roll below 0.15 must leave the player
            // unstunned.
            Random.InitState(i);
            bool roll = Random.value < 0.15f;
            Random.InitState(i);
            Assert.True(Hit(Spear(p), p));
            Assert.Equal(roll, p.stun == 0);
            if (roll) shrugged++;
        }
        // Across 200 seeds about 30 shrugs are expected; 15 to 50 allows for spread.
        Assert.InRange(shrugged, 15, 50);

        var s = Scav(p);
        var spear = Spear(p, p);
        // A spear the Trailblazer threw does not hit a living scavenger, but it still hits other
        // creatures for 1 damage, and it still hits a dead scavenger.
        Assert.False(Hit(spear, s));
        Assert.Equal(1f, Health(s));
        var t = Crit(p);
        Hit(spear, t);
        Assert.Equal(1f, t.damage);
        s.dead = true;
        Hit(spear, s);
        Assert.Equal(0f, Health(s));
        var d = Host.StorySession("Dreamer");
        // A spear thrown by another campaign's player still hits and kills a scavenger.
        Hit(Spear(d, d), s = Scav(d));
        Assert.Equal(0f, Health(s));
    }

    [Fact]
    public void GrabbedWhileCrouchingHurtsGrabberBreaksFreeAndStunsSelf()
    {
        var p = TB();
        Target first = Crit(p), second = Crit(p);
        // A grab while not crouching triggers nothing.
        p.Grabbed(first.grasps[0] = Grasp(first, p));
        Assert.False(p.Desert().SafetyCrouching);

        p.input[0].y = -1;
        // While crouching (y -1), the new grabber takes 0.22 damage and 90 stun and loses its
        // grasp. The earlier grabber keeps its hold, and the player stuns itself for 100 and
        // spasms once.
        p.Grabbed(second.grasps[0] = new Creature.Grasp(second, p, 0, 1, null, 1f, false));
        Assert.True(p.Desert().SafetyCrouching);
        Assert.Equal((0.22f, 90f), (second.damage, second.stunBonus));
        Assert.Null(second.grasps[0]);
        Assert.Same(first, Assert.Single(p.grabbedBy).grabber);
        Assert.Equal(100, p.stun);
        Assert.Single(p.room.updateList.OfType<CreatureSpasmer>());
    }

    [Fact]
    public void ScavengersTreatTrailblazerAsPackAndCarryLight()
    {
        ModManager.MSC = true;
        var state = new ScavengerAI.ScavengerTrackState();
        // Sets the tag to Lethal before every query, so the test can see PlayerRelationship clear
        // it.
        Rel Relation(Scavenger s, Player p)
        {
            state.taggedViolenceType = new ScavengerAI.ViolenceType("Lethal");
            return s.AI.PlayerRelationship(new RelationshipTracker.DynamicRelationship(new Tracker.CreatureRepresentation(p.abstractCreature), state)).type;
        }
        var p = TB();
        var s = Scav(p);
        Assert.Equal(Rel.Pack, Relation(s, p));
        Assert.Same(ScavengerAI.ViolenceType.None, state.taggedViolenceType);
        // The scavenger does not want to lethally attack the test creature.
        Assert.False(s.WantToLethallyAttack(new Tracker.CreatureRepresentation(Crit(p).abstractCreature)));
        // While the Trailblazer carries it, a scavenger's chunk masses drop to 0.05, 0.05 and
        // 0.01, and they return to 0.5, 0.4 and 0.1 after the next update without a grabber.
        s.grabbedBy.Add(Grasp(p, s));
        s.Update(false);
        Assert.Equal(new[] { 0.05f, 0.05f, 0.01f }, s.bodyChunks.Select(c => c.mass));
        s.grabbedBy.Clear();
        s.Update(false);
        Assert.Equal(new[] { 0.5f, 0.4f, 0.1f }, s.bodyChunks.Select(c => c.mass));

        // In another campaign the scavenger is not pack, does want to attack lethally and keeps
        // its normal mass when carried.
        var d = Host.StorySession("Dreamer");
        s = Scav(d);
        Assert.NotEqual(Rel.Pack, Relation(s, d));
        Assert.True(s.WantToLethallyAttack(new Tracker.CreatureRepresentation(d.abstractCreature)));
        s.grabbedBy.Add(Grasp(d, s));
        s.Update(false);
        Assert.Equal(0.5f, s.bodyChunks[0].mass);

        // The pack relationship also needs MSC.
        ModManager.MSC = false;
        Assert.NotEqual(Rel.Pack, Relation(Scav(p), p));
    }
}
