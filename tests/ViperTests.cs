/*
 * Tests for the Viper slugcat: a single usable arm, venom from mauling bites, what may be mauled,
 * slugpups fearing or fleeing it, the dash key, replaced sprites, the Date menu button and
 * Expedition scenes. Creatures are spawned next to a story-session player with Spawn, and
 * SeedWhere fixes UnityEngine.Random so the branches under test are taken. The Random state,
 * friendly fire, the IHateFun and Date options and the held keys are captured when the fixture is
 * built and restored in Dispose, since the tests change them.
 */
using System;
using System.Collections.Generic;
using Desiccation.Extensions;
using Desiccation.Slugcats.Viper;
using MoreSlugcats;
using Xunit;
using Opt = Desiccation.Options;
using R = UnityEngine.Random;
using Rel = CreatureTemplate.Relationship.Type;

/// <summary>
/// Shares the "mod" collection so these tests never run alongside others that touch the same
/// statics.
/// </summary>
[Collection("mod")]
public class ViperTests : IDisposable
{
    readonly R.State random = R.state;
    readonly bool friendlyFire = Host.Start().options.friendlyFire, hateFun = Opt.IHateFun.Value, date = Opt.Date.Value;
    /// <summary>
    /// Copies the held keys so that swapping in a new set during the dash test can be undone.
    /// </summary>
    readonly HashSet<UnityEngine.KeyCode> keys = new(UnityEngine.Input.heldKeys);
    public void Dispose()
    {
        (R.state, Host.rainWorld.options.friendlyFire, UnityEngine.Input.heldKeys) = (random, friendlyFire, keys);
        (Opt.IHateFun.Value, Opt.Date.Value) = (hateFun, date);
    }

    /// <summary>
    /// Spawns a creature of the given template type beside the player, defaulting to GreenLizard,
    /// with a HealthState. A single chunk of the requested mass is added only when the constructor
    /// built no chunks, so creatures like Fly keep their own chunks and ignore mass.
    /// </summary>
    static T Spawn<T>(Player near, Func<AbstractCreature, World, T> make, float mass = 1f, CreatureTemplate.Type type = null) where T : Creature
    {
        var world = near.room.world;
        var ac = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(type ?? CreatureTemplate.Type.GreenLizard), null, near.abstractCreature.pos, world.game.GetNewID());
        ac.state = new HealthState(ac);
        T crit = make(ac, world);
        ac.realizedObject = crit;
        crit.bodyChunks ??= new[] { new BodyChunk(crit, 0, default, 5f, mass) };
        near.room.AddObject(crit);
        return crit;
    }

    static Creature Crit(Player near, float mass, CreatureTemplate.Type type = null) => Spawn(near, (ac, w) => new Creature(ac, w), mass, type);

    /// <summary>
    /// Builds a slugpup: a slugpup PlayerState on the SlugNPC template, with the NPC and pup flags
    /// set on the player.
    /// </summary>
    static Player Pup(Player near) => Spawn(near, (ac, w) =>
    {
        ac.state = new PlayerState(ac, 0, MoreSlugcatsEnums.SlugcatStatsName.Slugpup, false);
        return new Player(ac, w) { isNPC = true, isSlugpup = true };
    }, type: MoreSlugcatsEnums.CreatureTemplateType.SlugNPC);

    /// <summary>
    /// Links both sides of the grasp: the player's hand slot and the object's grabbedBy list.
    /// </summary>
    static void Hold(Player p, PhysicalObject obj, int hand) => obj.grabbedBy.Add(p.grasps[hand] = new Creature.Grasp(p, obj, hand, 0, null, 1f, true));

    // Seeds UnityEngine.Random with the first seed whose rolls pass the check.
    static void SeedWhere(Func<bool> rolls)
    {
        int seed = 0;
        // The loop uses the first seed, counting up from 0, for which the check passes.
        while (true) { R.InitState(seed); if (rolls()) break; seed++; }
        // Seeds again because the check itself consumed rolls; the code under test must start from
        // the same sequence the check saw.
        R.InitState(seed);
    }

    /// <summary>
    /// Marks the prey as already bitten, with a bite count, lethality and the biter's main chunk,
    /// without going through mauling.
    /// </summary>
    static CreatureCwt.Crit Venom(Creature prey, Player by, int bites, bool lethal)
    {
        var venom = prey.PebblesCWTData();
        (venom.envenomed, venom.lethalVenom, venom.bites, venom.tagChunk) = (true, lethal, bites, by.mainBodyChunk);
        return venom;
    }

    /// <summary>
    /// The tamed flag is set on the abstract AI before SlugNPCAI is built around it.
    /// </summary>
    static SlugNPCAI PupAI(Player near, bool tamed = true)
    {
        Player pup = Pup(near);
        pup.abstractCreature.abstractAI = new SlugNPCAbstractAI(pup.room.world, pup.abstractCreature) { isTamed = tamed };
        return new SlugNPCAI(pup.abstractCreature, pup.room.world);
    }

    static CreatureTemplate.Relationship Relation(SlugNPCAI ai, Player to)
    {
        // Updates first so the AI's per-tick state is current, then queries the relationship
        // through the explicit interface method.
        ai.Update();
        return ((IUseARelationshipTracker)ai).UpdateDynamicRelationship(new RelationshipTracker.DynamicRelationship(new Tracker.CreatureRepresentation(to.abstractCreature), null));
    }

    /// <summary>
    /// Draws into the shared Host.Leaser, whose sprites Sprite() reads back by index.
    /// </summary>
    static void Draw(Player p) => p.graphicsModule.DrawSprites(Host.Leaser, p.room.game.cameras[0], 1f, default);
    static string Sprite(int i) => Host.Leaser.sprites[i].element.name;

    [Fact]
    public void ViperKeepsOneArm()
    {
        Player viper = Host.StorySession("Viper");
        Fly a = Spawn(viper, (ac, w) => new Fly(ac, w)), b = Spawn(viper, (ac, w) => new Fly(ac, w));
        Hold(viper, a, 0);
        Hold(viper, b, 1);
        // While holding something, the Viper cannot pick up a second item, and the next update
        // drops whatever is in the second hand, leaving no free hand.
        Assert.False(viper.CanIPickThisUp(b));
        viper.Update(false);
        Assert.Same(a, viper.grasps[0].grabbed);
        Assert.Null(viper.grasps[1]);
        Assert.Equal(-1, viper.FreeHand());

        viper.ReleaseGrasp(0);
        Hold(viper, b, 1);
        // An item held only in the second hand is moved into the first on update.
        viper.Update(false);
        Assert.Same(b, viper.grasps[0].grabbed);
        Assert.Null(viper.grasps[1]);

        Draw(viper);
        // Sprite 6 shows the Viper arm art and sprite 8, the other arm, is hidden.
        Assert.Equal("ViperPlayerArm0", Sprite(6));
        Assert.False(Host.Leaser.sprites[8].isVisible);

        // With IHateFun on, the Viper has no usable hand at all: it cannot pick things up, a
        // forced grasp is dropped and the normal arm sprite is used.
        Opt.IHateFun.Value = true;
        viper = Host.StorySession("Viper");
        Assert.Equal(-1, viper.FreeHand());
        Assert.False(viper.CanIPickThisUp(a));
        Hold(viper, a, 0);
        viper.Update(false);
        Assert.Null(viper.grasps[0]);
        Draw(viper);
        Assert.Equal("PlayerArm0", Sprite(6));
    }

    [Fact]
    public void ViperBiteKillsALightCreatureWithLethalVenom()
    {
        Player viper = Host.StorySession("Viper");
        Creature prey = Crit(viper, 0.5f);
        Hold(viper, prey, 1); // in the second hand, before the update moves it to the first
        // A maul timer of 36 lands a bite, and a 0.5-mass creature gets lethal venom from the
        // first bite, tagged to the Viper.
        viper.maulTimer = 36;
        viper.MaulingUpdate(1);
        var venom = prey.PebblesCWTData();
        Assert.True(venom.lethalVenom);
        Assert.Equal(1, venom.bites);
        Assert.Same(viper.abstractCreature, venom.tag);
        viper.Update(false);
        // The next update starts a 44-tick venom cooldown, during which another maul adds no bite.
        Assert.Equal(44, viper.Desert().venomCooldown);
        viper.MaulingUpdate(0);
        Assert.Equal(1, venom.bites);

        // Lethal venom kills on the 300th update and clears its lethal flag and counter.
        for (int i = 0; i < 299; i++) prey.Update(false);
        Assert.False(prey.dead);
        prey.Update(false);
        Assert.True(prey.dead);
        Assert.False(venom.lethalVenom || venom.lethalVenomCounter > 0);
    }

    [Theory]
    [InlineData(3f, 7)]
    [InlineData(5f, 4)]
    public void HeavyCreaturesTurnLethalAfterEnoughBites(float mass, int lethalBite)
    {
        Player viper = Host.StorySession("Viper");
        Creature prey = Crit(viper, mass);
        Hold(viper, prey, 0);
        var venom = prey.PebblesCWTData();
        // Each pass resets the cooldown so only the maul timer decides. A timer of 35 lands no
        // bite, and 36 lands one. Venom sets in from the second bite, and lethality comes at bite
        // 7 for mass 3 and at bite 4 for mass 5.
        for (int bite = 0; bite <= lethalBite; bite++)
        {
            Assert.Equal(bite > 1, venom.envenomed);
            Assert.False(venom.lethalVenom);
            viper.Desert().venomCooldown = 0;
            viper.maulTimer = bite == 0 ? 35 : 36;
            viper.MaulingUpdate(0);
            Assert.Equal(bite, venom.bites);
        }
        Assert.True(venom.lethalVenom);
    }

    [Fact]
    public void ViperMaulsWhatIsAliveAndNotFoodUnlessFull()
    {
        Player viper = Host.StorySession("Viper");
        Creature prey = Crit(viper, 1f);
        // Living creatures can be mauled; flies and edible creatures cannot, unless the Viper is
        // full. Another player can be mauled only with friendly fire, while pups always can. Dead
        // creatures cannot.
        Assert.True(viper.CanMaulCreature(prey));
        Assert.False(viper.CanMaulCreature(Spawn(viper, (ac, w) => new Fly(ac, w))));
        Centipede edible = Spawn(viper, (ac, w) => new Centipede(ac, w) { Edible = true });
        Assert.False(viper.CanMaulCreature(edible));
        Assert.True(viper.CanMaulCreature(Spawn(viper, (ac, w) => new Centipede(ac, w))));
        Player other = Host.StorySession("Trailblazer");
        Assert.False(viper.CanMaulCreature(other));
        Assert.True(viper.CanMaulCreature(Pup(viper)));
        Host.rainWorld.options.friendlyFire = true;
        Assert.True(viper.CanMaulCreature(other));
        viper.AddFood(viper.MaxFoodInStomach);
        Assert.True(viper.CanMaulCreature(edible));
        prey.Die();
        Assert.False(viper.CanMaulCreature(prey));
    }

    [Fact]
    public void ViperEatingAMaskedVulturesHeadKnocksTheMaskOff()
    {
        Player viper = Host.StorySession("Viper");
        var features = SlugBase.SlugBaseCharacter.registry["Viper"].features;
        var canMaul = features["can_maul"];
        bool msc = ModManager.MSC;
        ModManager.MSC = true;
        try
        {
            foreach (bool maul in new[] { true, false })
            {
                if (!maul) features.Remove("can_maul"); // a slugcat file without the feature
                Vulture vulture = Spawn(viper, (ac, w) =>
                {
                    ac.state = new Vulture.VultureState(ac);
                    // The vulture gets five chunks and no connections, so that chunk index 4
                    // exists for the grasp.
                    var v = new Vulture(ac, w) { bodyChunks = new BodyChunk[5], bodyChunkConnections = new PhysicalObject.BodyChunkConnection[0] };
                    for (int i = 0; i < 5; i++) v.bodyChunks[i] = new BodyChunk(v, i, default, 5f, 1f);
                    return v;
                }, type: CreatureTemplate.Type.Vulture);
                viper.grasps[0] = new Creature.Grasp(viper, vulture, 0, 4, null, 1f, true);
                // With the grasp on chunk 4 and eatMeat at 21, one eating update knocks the mask
                // off only when the character has the can_maul feature.
                viper.eatMeat = 21;
                viper.EatMeatUpdate(0);
                Assert.Equal(!maul, ((Vulture.VultureState)vulture.State).mask);
            }
        }
        finally { features["can_maul"] = canMaul; ModManager.MSC = msc; }
    }

    [Fact]
    public void VenomSpasmsThenKnocksOut()
    {
        Player viper = Host.StorySession("Viper");
        Creature prey = Crit(viper, 0.8f);
        var venom = Venom(prey, viper, 2, false);
        // At counter 299 the first update does not spasm, even with a roll below 0.1, but the
        // second does and costs 0.1 health.
        venom.venomCounter = 299;
        for (int i = 0; i < 2; i++)
        {
            Assert.DoesNotContain(prey.room.updateList, o => o is CreatureSpasmer);
            SeedWhere(() => R.value < 0.1f);
            prey.Update(false);
        }
        Assert.Contains(prey.room.updateList, o => o is CreatureSpasmer);
        Assert.Equal(0.9f, ((HealthState)prey.State).health, 4);

        // At counter 2100 with a roll of at least 0.1, the venom knocks the prey out for 400 stun,
        // costs 0.2 more health and clears itself without killing.
        venom.venomCounter = 2100;
        SeedWhere(() => R.value >= 0.1f);
        prey.Update(false);
        Assert.Equal(400, prey.stun);
        Assert.Equal(0.7f, ((HealthState)prey.State).health, 4);
        Assert.False(venom.envenomed || venom.venomCounter > 0 || prey.dead);
    }

    [Fact]
    public void LethalVenomSparesABigDeer()
    {
        Player viper = Host.StorySession("Viper");
        Creature prey = Crit(viper, 8f, new CreatureTemplate.Type("Deer"));
        // Eight lethal bites still leave a mass-8 Deer alive after 300 updates, the point at which
        // a light creature dies.
        Venom(prey, viper, 8, true);
        for (int i = 0; i < 300; i++) prey.Update(false);
        Assert.False(prey.dead);
    }

    [Theory]
    [InlineData("nervous", true)]
    [InlineData("aggression", true)]
    [InlineData("bravery", true)]
    [InlineData("dominance", true)]
    [InlineData("none", false)]
    public void HeldPupBreaksFreeFromViperByPersonality(string trait, bool breaksFree)
    {
        Player viper = Host.StorySession("Viper");
        var ai = PupAI(viper);
        // Personality is a struct, so it is boxed for reflection and then written back. "none"
        // matches no field, so nothing is set and the pup stays calm.
        object p = ai.creature.personality;
        typeof(AbstractCreature.Personality).GetField(trait)?.SetValue(p, 0.9f);
        ai.creature.personality = (AbstractCreature.Personality)p;
        Hold(viper, ai.cat, 0);
        ai.behaviorType = SlugNPCAI.BehaviorType.BeingHeld;
        // Each R.value call takes the next roll, so the seed gives a first roll of at least 0.05,
        // a second below 0.02 and a third of at least 0.2.
        SeedWhere(() => R.value >= 0.05f && R.value < 0.02f && R.value >= 0.2f);
        ai.Update();
        Assert.Equal(breaksFree, viper.grasps[0] == null);
        // Breaking free both empties the Viper's hand and untames the pup.
        Assert.Equal(breaksFree, !ai.abstractAI.isTamed);
    }

    [Fact]
    public void UntamedPupFearsOrAttacksALivingViper()
    {
        Player viper = Host.StorySession("Viper");
        var ai = PupAI(viper, false);
        ai.creature.personality = new AbstractCreature.Personality { nervous = 0.9f, energy = 0.4f, aggression = 0.5f, dominance = 0.5f, bravery = 0.5f };
        // A nervous untamed pup fears a living Viper with intensity 0.94, and a less nervous, more
        // dominant one attacks at 0.76.
        var r = Relation(ai, viper);
        Assert.Equal((Rel.Afraid, 0.94f), (r.type, MathF.Round(r.intensity, 4)));

        ai.creature.personality = new AbstractCreature.Personality { nervous = 0.2f, aggression = 0.4f, dominance = 0.6f };
        r = Relation(ai, viper);
        Assert.Equal((Rel.Attacks, 0.76f), (r.type, MathF.Round(r.intensity, 4)));
        // Another pup updating later must not overwrite the first pup's result, so the
        // relationship is queried again without re-running the first AI's update.
        var timid = PupAI(viper, false); // another pup updating after this one
        timid.creature.personality = new AbstractCreature.Personality { nervous = 0.9f };
        timid.Update();
        var toViper = new RelationshipTracker.DynamicRelationship(new Tracker.CreatureRepresentation(viper.abstractCreature), null);
        Assert.Equal(Rel.Attacks, ((IUseARelationshipTracker)ai).UpdateDynamicRelationship(toViper).type);
        var unrealized = new AbstractCreature(viper.room.world, StaticWorld.GetCreatureTemplate(CreatureTemplate.Type.Slugcat), null, viper.abstractCreature.pos, viper.room.game.GetNewID());
        // A creature that is not realized is ignored.
        Assert.Equal(Rel.Ignores, ((IUseARelationshipTracker)ai).UpdateDynamicRelationship(new RelationshipTracker.DynamicRelationship(new Tracker.CreatureRepresentation(unrealized), null)).type);

        // A tamed pup ignores the Viper, and an untamed one ignores a dead Viper.
        Assert.Equal(Rel.Ignores, Relation(PupAI(viper), viper).type);
        viper.Die();
        Assert.Equal(Rel.Ignores, Relation(ai, viper).type);
    }

    [Fact]
    public void PupBefriendedByAViperInItsRoomIsUntamed()
    {
        Player viper = Host.StorySession("Viper");
        var ai = PupAI(viper);
        // A Viper from a separate session leaves the pup tamed. Its own Viper as friend untames it
        // and clears the friend.
        ai.friendTracker.friend = Host.StorySession("Viper");
        ai.Update();
        Assert.True(ai.abstractAI.isTamed);
        ai.friendTracker.friend = viper;
        ai.Update();
        Assert.False(ai.abstractAI.isTamed);
        Assert.Null(ai.friendTracker.friend);
    }

    [Fact]
    public void ViperHoldsAnyCreatureUnstunnedAndItsThrowsAlwaysHit()
    {
        Player viper = Host.StorySession("Viper"), other = Host.StorySession("Trailblazer");
        Creature crit = Crit(viper, 1f);
        // Only the Viper may hold creatures without stunning them.
        Assert.True(viper.IsCreatureImmuneToPlayerGrabStun(crit) && viper.IsCreatureLegalToHoldWithoutStun(crit));
        Assert.False(other.IsCreatureImmuneToPlayerGrabStun(crit) || other.IsCreatureLegalToHoldWithoutStun(crit));
        var spear = new Spear(new AbstractPhysicalObject(viper.room.world, AbstractPhysicalObject.AbstractObjectType.Spear, null, viper.abstractCreature.pos, viper.room.game.GetNewID()), viper.room.world);
        foreach (var (thrower, hits) in new[] { (viper, true), (Pup(viper), true), (other, false) })
        {
            spear.thrownBy = thrower;
            // HitThisObject is true when the object passed in is the Viper or a pup that threw the
            // spear, and false for the Trailblazer.
            Assert.Equal(hits, spear.HitThisObject(thrower));
        }
    }

    [Theory]
    [InlineData(1, 39f)]
    [InlineData(0, 18f)]
    [InlineData(-1, -9f)]
    public void ViperDashesAlongItsFacingWithTheKeyThenWaits(int y, float lift)
    {
        Player viper = Host.StorySession("Viper");
        viper.flipDirection = -1;
        viper.input[0].y = y;
        // Without the dash key no velocity is given.
        viper.MovementUpdate(false);
        Assert.Equal(default, viper.bodyChunks[0].vel);
        UnityEngine.Input.heldKeys = new() { Opt.JumpSuper.Value };
        // With the key held, a dash fires on ticks 0 and 40 only, at 15 along the facing (-15
        // here) and with upward speed set by the vertical input: 39, 18 or -9.
        for (int t = 0; t <= 40; t++)
        {
            viper.bodyChunks[0].vel = default;
            viper.MovementUpdate(false);
            Assert.Equal(t % 40 == 0 ? new UnityEngine.Vector2(-15f, lift) : default, viper.bodyChunks[0].vel);
        }
        Assert.Equal(Player.AnimationIndex.Flip, viper.animation);
        Assert.Contains(SoundID.Slugcat_Super_Jump, viper.room.playedSounds);
        // With the dashing flag and feetStuckPos cleared, the next update gives no dash; the timer
        // reads 39.
        viper.feetStuckPos = default(UnityEngine.Vector2);
        viper.Desert().dashing = false;
        viper.bodyChunks[0].vel = default;
        viper.MovementUpdate(false);
        Assert.Equal(default, viper.bodyChunks[0].vel);
        Assert.Equal(39, viper.Desert().dashTimer);
    }

    [Fact]
    public void ViperHeadAndFaceArtReplaceTheBaseNamesOnceButNotForPups()
    {
        Player viper = Host.StorySession("Viper");
        Draw(viper);
        // Drawing twice must not prefix the names twice.
        Draw(viper);
        Assert.Equal("ViperHeadA0", Sprite(3));
        Assert.Equal("ViperFaceA0", Sprite(9));
        viper = Host.StorySession("Viper");
        ((PlayerGraphics)viper.graphicsModule).RenderAsPup = true;
        Draw(viper);
        Assert.Equal("HeadA0", Sprite(3));
        Assert.Equal("FaceA0", Sprite(9));
    }

    [Fact]
    public void DateButtonOpensTheDatingSimWithItsScript()
    {
        var manager = new ProcessManager(Host.rainWorld);
        // No main-menu button exists until the Date option is on.
        Assert.Empty(new Menu.MainMenu(manager, false).mainMenuButtons);
        Opt.Date.Value = true;
        var menu = new Menu.MainMenu(manager, false);
        var (button, open) = Assert.Single(menu.mainMenuButtons);
        Assert.Equal("DATE", button.signalText);
        open();
        Assert.Equal(MoreSlugcatsEnums.ProcessID.DatingSim, manager.requestedProcess);
        Assert.Contains(SoundID.MENU_Switch_Page_In, menu.playedSounds);
        var sim = new DatingSim(manager);
        Assert.Equal("startdrmr.txt", Assert.Single(sim.loadedFiles));
    }

    [Theory]
    [InlineData("Dreamer", "Landscape_SB")]
    [InlineData("Viper", "Landscape_CC")]
    [InlineData("Trailblazer", "Landscape_GW")]
    [InlineData("Oracle", "Landscape_CL")]
    [InlineData("Embalmer", "Dream_Pebbles")]
    public void ExpeditionShowsEachSlugcatsSceneAndNoNeuronDeliveryForTheFour(string slugcat, string scene)
    {
        var name = new SlugcatStats.Name(slugcat);
        var characters = Expedition.ExpeditionGame.playableCharacters;
        characters.Add(name);
        var page = new Menu.CharacterSelectPage(null, null);
        // The slugcat is added to the playable list only long enough to select it and is removed
        // even if selection throws.
        try { page.UpdateSelectedSlugcat(characters.Count - 1); }
        finally { characters.Remove(name); }
        Assert.Equal(scene, page.slugcatScene.value);
        // Neuron delivery is valid only for the Embalmer among these five.
        Assert.Equal(slugcat == "Embalmer", new Expedition.NeuronDeliveryChallenge().ValidForThisSlugcat(name));
    }
}
