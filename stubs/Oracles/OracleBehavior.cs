// Stands in for the game's OracleBehavior and OracleProjectionScreen (plain stand-ins).
using System.Linq;
using UnityEngine;

public partial class OracleBehavior
{
    public Oracle oracle;
    public Player player => oracle?.room?.physicalObjects.SelectMany(l => l).OfType<Player>().FirstOrDefault();
    public Creature safariCreature;
    public Vector2 lookPoint;
    HUD.DialogBox ownDialogBox;
    public HUD.DialogBox dialogBox
    {
        get
        {
            var cams = oracle?.room?.game?.cameras;
            var hud = cams != null && cams.Length > 0 ? cams[0]?.hud : null;
            if (hud == null) return ownDialogBox ??= new HUD.DialogBox(null);
            if (hud.dialogBox == null) hud.AddPart(hud.dialogBox = new HUD.DialogBox(hud));
            return hud.dialogBox;
        }
    }

    public OracleBehavior(Oracle oracle) { this.oracle = oracle; }

    public virtual void Update(bool eu) { }
    public virtual Vector2 OracleGetToPos => oracle.firstChunk.pos;
    public virtual Vector2 GetToDir => new Vector2(0f, 1f);
    /// <summary>
    /// Returns the text unchanged, whereas the game looks it up in its in-game translator for the
    /// current language.
    /// </summary>
    public string Translate(string s) => s;
    public CreatureTemplate.Type CheckStrayCreatureInRoom() => CreatureTemplate.Type.StandardGroundCreature;
    public bool CheckSlugpupsInRoom() => false;
}

public partial class OracleProjectionScreen
{
    public Room room;
    public OracleBehavior owner;
    public OracleProjectionScreen(Room room, OracleBehavior owner) { this.room = room; this.owner = owner; }
}
