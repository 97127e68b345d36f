// Stands in for the game's EntityID and WorldCoordinate (plain stand-ins).
using RWCustom;

public partial struct EntityID
{
    public int spawner, number;
    public EntityID(int spawner, int number) { this.spawner = spawner; this.number = number; }
    /// <summary>
    /// The game returns altSeed here instead when one is set; this stub has no altSeed.
    /// </summary>
    public int RandomSeed => number;
    public override bool Equals(object obj) => obj is EntityID o && o.spawner == spawner && o.number == number;
    public override int GetHashCode() => spawner * 1000003 + number;
    public static bool operator ==(EntityID a, EntityID b) => a.Equals(b);
    public static bool operator !=(EntityID a, EntityID b) => !a.Equals(b);
    public override string ToString() => "ID." + spawner + "." + number;
}

public partial struct WorldCoordinate
{
    public int room, x, y, abstractNode;
    public WorldCoordinate(int room, int x, int y, int abstractNode) { this.room = room; this.x = x; this.y = y; this.abstractNode = abstractNode; }
    public IntVector2 Tile => new IntVector2(x, y);
}
