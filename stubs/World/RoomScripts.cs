// Stands in for the game's room scripts: RoomSpecificScript and MoreSlugcats.MSCRoomSpecificScript (plain stand-ins).
public partial class RoomSpecificScript
{
    public partial class SB_A14KarmaIncrease : UpdatableAndDeletable
    {
        public SB_A14KarmaIncrease(Room room) { this.room = room; }
    }
}

namespace MoreSlugcats
{
    public partial class MSCRoomSpecificScript
    {
        /// <summary>
        /// The base body adds no script in this stub, unlike the game, which adds scripts by room
        /// name.
        /// </summary>
        public static void AddRoomSpecificScript(Room room) => On.MoreSlugcats.MSCRoomSpecificScript.AddRoomSpecificScript_Run(room, r => { });

        public partial class VS_E05WrapAround : UpdatableAndDeletable
        {
            public VS_E05WrapAround(Room room) { this.room = room; }
        }
    }
}

namespace On.MoreSlugcats
{
    public static partial class MSCRoomSpecificScript
    {
        public delegate void orig_AddRoomSpecificScript(global::Room room);
        public delegate void hook_AddRoomSpecificScript(orig_AddRoomSpecificScript orig, global::Room room);
        public static event hook_AddRoomSpecificScript AddRoomSpecificScript;
        internal static void AddRoomSpecificScript_Run(global::Room room, orig_AddRoomSpecificScript body)
            => HookChain.Build(AddRoomSpecificScript, body, (h, n) => r => h(n, r))(room);
    }
}
