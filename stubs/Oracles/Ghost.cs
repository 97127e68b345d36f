// Stands in for the game's Ghost, GhostWorldPresence and GhostPing (plain stand-ins).
public partial class Ghost : UpdatableAndDeletable
{
}

public partial class GhostWorldPresence
{
    public static GhostID GetGhostID(string regionName) => new GhostID(regionName);

    public partial class GhostID : ExtEnum<GhostID>
    {
        public GhostID(string value, bool register = false) : base(value, register) { }
    }
}

public partial class GhostPing : UpdatableAndDeletable
{
    public GhostPing(Room room) { this.room = room; }
}
