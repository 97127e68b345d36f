// Stands in for the game's ModManager, SoundID, MultiplayerUnlocks and the MoreSlugcats MMF/enum holders (plain stand-ins).
using Menu.Remix.MixedUI;

public partial class ModManager
{
    /// <summary>
    /// All three start false here and change only if something assigns them; in the game they
    /// follow which mods are active.
    /// </summary>
    public static bool MSC, MMF, CoopAvailable;
}

public partial class SoundID : ExtEnum<SoundID>
{
    public SoundID(string value, bool register = false) : base(value, register) { }
    public static readonly SoundID Big_Needle_Worm_Attack = new SoundID("Big_Needle_Worm_Attack", true);
    public static readonly SoundID Centipede_Shock = new SoundID("Centipede_Shock", true);
    public static readonly SoundID Drop_Bug_Grab_Creature = new SoundID("Drop_Bug_Grab_Creature", true);
    public static readonly SoundID HUD_Karma_Reinforce_Bump = new SoundID("HUD_Karma_Reinforce_Bump", true);
    public static readonly SoundID Lizard_Green_Foot_Grab = new SoundID("Lizard_Green_Foot_Grab", true);
    public static readonly SoundID Lizard_Green_Foot_Release = new SoundID("Lizard_Green_Foot_Release", true);
    public static readonly SoundID Lizard_Jaws_Bite_Do_Damage = new SoundID("Lizard_Jaws_Bite_Do_Damage", true);
    public static readonly SoundID Lizard_Voice_Pink_C = new SoundID("Lizard_Voice_Pink_C", true);
    public static readonly SoundID MENU_Switch_Page_In = new SoundID("MENU_Switch_Page_In", true);
    public static readonly SoundID None = new SoundID("None", true);
    public static readonly SoundID Player_Grab_Pole_Mimic = new SoundID("Player_Grab_Pole_Mimic", true);
    public static readonly SoundID SL_AI_Pain_1 = new SoundID("SL_AI_Pain_1", true);
    public static readonly SoundID SS_AI_Give_The_Mark_Boom = new SoundID("SS_AI_Give_The_Mark_Boom", true);
    public static readonly SoundID SS_AI_Talk_1 = new SoundID("SS_AI_Talk_1", true);
    public static readonly SoundID SS_AI_Talk_2 = new SoundID("SS_AI_Talk_2", true);
    public static readonly SoundID SS_AI_Talk_4 = new SoundID("SS_AI_Talk_4", true);
    public static readonly SoundID Slugcat_Super_Jump = new SoundID("Slugcat_Super_Jump", true);
    public static readonly SoundID Slugcat_Terrain_Impact_Hard = new SoundID("Slugcat_Terrain_Impact_Hard", true);
    public static readonly SoundID Spear_Bounce_Off_Creauture_Shell = new SoundID("Spear_Bounce_Off_Creauture_Shell", true);
    public static readonly SoundID Spear_Stick_In_Creature = new SoundID("Spear_Stick_In_Creature", true);
    public static readonly SoundID Tube_Worm_Detatch_Tongue_Creature = new SoundID("Tube_Worm_Detatch_Tongue_Creature", true);
}

public partial class MultiplayerUnlocks
{
    public partial class SandboxUnlockID : ExtEnum<SandboxUnlockID>
    {
        public SandboxUnlockID(string value, bool register = false) : base(value, register) { }
    }
}

namespace MoreSlugcats
{
    public partial class MMF
    {
        /// <summary>
        /// Here this option has a fixed default of false, while in the game its value comes from
        /// the player's Remix options.
        /// </summary>
        public static Configurable<bool> cfgOldTongue = new Configurable<bool>("cfgOldTongue", false);
    }

    public static partial class MMFEnums
    {
        public static partial class MMFSoundID
        {
            public static readonly SoundID Lizard_Love_Voice_Gen_A = new SoundID("Lizard_Love_Voice_Gen_A", true);
        }
    }

    public static partial class MoreSlugcatsEnums
    {
        public static partial class AbstractObjectType
        {
            public static readonly AbstractPhysicalObject.AbstractObjectType DandelionPeach = new AbstractPhysicalObject.AbstractObjectType("DandelionPeach", true);
            public static readonly AbstractPhysicalObject.AbstractObjectType FireEgg = new AbstractPhysicalObject.AbstractObjectType("FireEgg", true);
            public static readonly AbstractPhysicalObject.AbstractObjectType GlowWeed = new AbstractPhysicalObject.AbstractObjectType("GlowWeed", true);
            public static readonly AbstractPhysicalObject.AbstractObjectType LillyPuck = new AbstractPhysicalObject.AbstractObjectType("LillyPuck", true);
            public static readonly AbstractPhysicalObject.AbstractObjectType SingularityBomb = new AbstractPhysicalObject.AbstractObjectType("SingularityBomb", true);
        }
        public static partial class ConversationID
        {
            public static readonly Conversation.ID Ghost_CL = new Conversation.ID("Ghost_CL", true);
            public static readonly Conversation.ID Ghost_MS = new Conversation.ID("Ghost_MS", true);
            public static readonly Conversation.ID Ghost_SL = new Conversation.ID("Ghost_SL", true);
            public static readonly Conversation.ID Ghost_UG = new Conversation.ID("Ghost_UG", true);
            public static readonly Conversation.ID Moon_PearlBleaching = new Conversation.ID("Moon_PearlBleaching", true);
            public static readonly Conversation.ID Moon_Pearl_BroadcastMisc = new Conversation.ID("Moon_Pearl_BroadcastMisc", true);
            public static readonly Conversation.ID Moon_Pearl_DM = new Conversation.ID("Moon_Pearl_DM", true);
            public static readonly Conversation.ID Moon_Pearl_LC = new Conversation.ID("Moon_Pearl_LC", true);
            public static readonly Conversation.ID Moon_Pearl_LC_second = new Conversation.ID("Moon_Pearl_LC_second", true);
            public static readonly Conversation.ID Moon_Pearl_MS = new Conversation.ID("Moon_Pearl_MS", true);
            public static readonly Conversation.ID Moon_Pearl_OE = new Conversation.ID("Moon_Pearl_OE", true);
            public static readonly Conversation.ID Moon_Pearl_RM = new Conversation.ID("Moon_Pearl_RM", true);
            public static readonly Conversation.ID Moon_Pearl_SI_chat3 = new Conversation.ID("Moon_Pearl_SI_chat3", true);
            public static readonly Conversation.ID Moon_Pearl_SI_chat4 = new Conversation.ID("Moon_Pearl_SI_chat4", true);
            public static readonly Conversation.ID Moon_Pearl_SI_chat5 = new Conversation.ID("Moon_Pearl_SI_chat5", true);
            public static readonly Conversation.ID Moon_Pearl_SU_filt = new Conversation.ID("Moon_Pearl_SU_filt", true);
            public static readonly Conversation.ID Moon_Pearl_VS = new Conversation.ID("Moon_Pearl_VS", true);
            public static readonly Conversation.ID Moon_RipPebbles = new Conversation.ID("Moon_RipPebbles", true);
            public static readonly Conversation.ID Moon_RipPebbles_MeetingRiv = new Conversation.ID("Moon_RipPebbles_MeetingRiv", true);
            public static readonly Conversation.ID Moon_Rivulet_First_Conversation = new Conversation.ID("Moon_Rivulet_First_Conversation", true);
        }
        public static partial class CreatureTemplateType
        {
            public static readonly CreatureTemplate.Type MirosVulture = new CreatureTemplate.Type("MirosVulture", true);
            public static readonly CreatureTemplate.Type SlugNPC = new CreatureTemplate.Type("SlugNPC", true);
        }
        public static partial class MenuSceneID
        {
            public static readonly Menu.MenuScene.SceneID Landscape_CL = new Menu.MenuScene.SceneID("Landscape_CL", true);
        }
        public static partial class MiscItemType
        {
            public static readonly SLOracleBehaviorHasMark.MiscItemType DandelionPeach = new SLOracleBehaviorHasMark.MiscItemType("DandelionPeach", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType ElectricSpear = new SLOracleBehaviorHasMark.MiscItemType("ElectricSpear", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType EliteMask = new SLOracleBehaviorHasMark.MiscItemType("EliteMask", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType FireEgg = new SLOracleBehaviorHasMark.MiscItemType("FireEgg", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType GlowWeed = new SLOracleBehaviorHasMark.MiscItemType("GlowWeed", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType GooieDuck = new SLOracleBehaviorHasMark.MiscItemType("GooieDuck", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType InspectorEye = new SLOracleBehaviorHasMark.MiscItemType("InspectorEye", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType KingMask = new SLOracleBehaviorHasMark.MiscItemType("KingMask", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType LillyPuck = new SLOracleBehaviorHasMark.MiscItemType("LillyPuck", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType NeedleEgg = new SLOracleBehaviorHasMark.MiscItemType("NeedleEgg", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType Seed = new SLOracleBehaviorHasMark.MiscItemType("Seed", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType SingularityGrenade = new SLOracleBehaviorHasMark.MiscItemType("SingularityGrenade", true);
            public static readonly SLOracleBehaviorHasMark.MiscItemType SpearmasterSpear = new SLOracleBehaviorHasMark.MiscItemType("SpearmasterSpear", true);
        }
        public static partial class OracleID
        {
            public static readonly Oracle.OracleID CL = new Oracle.OracleID("CL", true);
            public static readonly Oracle.OracleID DM = new Oracle.OracleID("DM", true);
        }
        public static partial class ProcessID
        {
            public static readonly ProcessManager.ProcessID DatingSim = new ProcessManager.ProcessID("DatingSim", true);
        }
        public static partial class SlugcatStatsName
        {
            public static readonly SlugcatStats.Name Saint = new SlugcatStats.Name("Saint", true);
            public static readonly SlugcatStats.Name Slugpup = new SlugcatStats.Name("Slugpup", true);
        }
    }
}
