/*
 * Hooks game loading so slugcats accepted by Plugin.DesertPlayer borrow the Dreamer's world data
 * and start with adjusted story state. For those slugcats, room settings and region full names are
 * resolved under the Dreamer name and two region acronyms are remapped. Moon and Pebbles flags are
 * preset in new save data, and region parameters are overridden once the original Region
 * constructor returns. Other slugcats pass through to the original methods unchanged.
 */
using BepInEx;
using RWCustom;

namespace Desiccation.Regions
{
    internal class SlugcatParity
    {
        /// <summary>
        /// Each call adds the handlers again, so repeated calls make them run more than once.
        /// </summary>
        public static void OnEnable()
        {
            On.RoomSettings.Load += RoomSettings_Load;
            On.DeathPersistentSaveData.ctor += DeathPersistentSaveData_ctor;
            On.Region.ctor += Region_ctor;
            On.Region.GetRegionFullName += Region_GetRegionFullName;
            On.WorldLoader.ctor_RainWorldGame_Name_bool_string_Region_SetupValues += WorldLoader_ctor_RainWorldGame_Name_bool_string_Region_SetupValues;
            On.MiscWorldSaveData.ctor += MiscWorldSaveData_ctor;
            On.Region.GetProperRegionAcronym += Region_GetProperRegionAcronym;
        }

        /// <summary>
        /// Settings files are tried in the order Dreamer, saint, rivulet, and the first that exists
        /// becomes self.filePath; a room with only a saint file uses that one, and with none
        /// filePath is left as it was. The original loader then runs with the Dreamer name in place
        /// of the real slugcat.
        /// </summary>
        public static bool RoomSettings_Load(On.RoomSettings.orig_Load orig, RoomSettings self, SlugcatStats.Name playerChar)
        {
            if (Plugin.DesertPlayer(playerChar))
            {
                playerChar = Enums.Slugcat.Dreamer;

                var names = new[] { playerChar.value, "saint", "rivulet" };

                foreach (var name in names)
                {
                    var filePath = WorldLoader.FindRoomFile(self.name, false, $"_settings-{name}.txt");
                    if (System.IO.File.Exists(filePath))
                    {
                        self.filePath = filePath;
                        break;
                    }
                }
            }
            return orig(self, playerChar);
        }

        /// <summary>
        /// The flags are assigned before the original constructor body runs.
        /// </summary>
        public static void DeathPersistentSaveData_ctor(On.DeathPersistentSaveData.orig_ctor orig, DeathPersistentSaveData self, SlugcatStats.Name slugcat)
        {
            if (Plugin.DesertPlayer(slugcat))
            {
                self.ripMoon = false;
                self.ripPebbles = false;
            }
            orig(self, slugcat);
        }

        /// <summary>
        /// Moon's heart and robe are marked as already given before the original constructor runs.
        /// </summary>
        private static void MiscWorldSaveData_ctor(On.MiscWorldSaveData.orig_ctor orig, MiscWorldSaveData self, SlugcatStats.Name saveStateNumber)
        {
            if (Plugin.DesertPlayer(saveStateNumber))
            {
                self.moonHeartRestored = true;
                self.moonGivenRobe = true;
            }
            orig(self, saveStateNumber);
        }


        /// <summary>
        /// Passes every argument through unchanged.
        /// </summary>
        private static void WorldLoader_ctor_RainWorldGame_Name_bool_string_Region_SetupValues(On.WorldLoader.orig_ctor_RainWorldGame_Name_bool_string_Region_SetupValues orig, WorldLoader self, RainWorldGame game, SlugcatStats.Name playerCharacter, bool singleRoomWorld, string worldName, Region region, RainWorldGame.SetupValues setupValues)
        {
            orig(self, game, playerCharacter, singleRoomWorld, worldName, region, setupValues);
        }

/// <summary>
/// DS is reported as UG and SH as CL; any other acronym, and every non-desert slugcat, reaches the
/// original lookup as given.
/// </summary>
public static string Region_GetProperRegionAcronym(On.Region.orig_GetProperRegionAcronym orig, SlugcatStats.Name character, string baseAcronym)
{
    if (Plugin.DesertPlayer(character))
    {
        if (baseAcronym=="DS") baseAcronym="UG";
        if (baseAcronym=="SH") baseAcronym="CL";
    }
    return orig(character, baseAcronym);
}

        public static string Region_GetRegionFullName(On.Region.orig_GetRegionFullName orig, string regionAcro, SlugcatStats.Name slugcatIndex)
        {
            if (Plugin.DesertPlayer(slugcatIndex)) slugcatIndex = Enums.Slugcat.Dreamer;
            return orig(regionAcro, slugcatIndex);
        }

        /// <summary>
        /// The overrides come after orig so they replace whatever construction set. In regions that
        /// Plugin.NSHworld rejects, black salamander chance becomes 1, albinos are off and
        /// overseers min and max are 0; outside MA, early cycles, early floods and slugpup spawns
        /// are also set to 0.
        /// </summary>
        private static void Region_ctor(On.Region.orig_ctor orig, Region self, string name, int firstRoomIndex, int regionNumber, SlugcatStats.Name storyIndex)
        {
            orig(self, name, firstRoomIndex, regionNumber, storyIndex);

            if (Plugin.DesertPlayer(storyIndex))
            {
                var parameters = self.regionParams;

                //Strictly speaking a lizard check is all this should be for.
                if (!Plugin.NSHworld(self))
                {
                    if (self.name != "MA")
                    {
                        parameters.earlyCycleChance = 0f;
                        parameters.earlyCycleFloodChance = 0f;

                        parameters.slugPupSpawnChance = 0f;
                    }

                    
                    parameters.blackSalamanderChance = 1f;
                    
                    parameters.overseersMin = 0;
                    parameters.albinos = false;
                    parameters.overseersMax = 0;
                }
            }
        }
    }

}
