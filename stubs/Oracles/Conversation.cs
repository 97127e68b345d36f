// Stands in for the game's Conversation and GhostConversation (plain stand-ins) and their On hooks.
using System.Collections.Generic;

public partial class Conversation
{
    public ID id;
    public HUD.DialogBox dialogBox;
    public List<DialogueEvent> events = new List<DialogueEvent>();
    public bool paused, slatedForDeletion;

    public Conversation(ID id, HUD.DialogBox dialogBox) { this.id = id; this.dialogBox = dialogBox; }

    public virtual void AddEvents() { }
    public void Destroy() { slatedForDeletion = true; events.Clear(); }
    /// <summary>
    /// Text comes back unchanged in this stub, whereas the game's Conversation passes it through
    /// the game's translator.
    /// </summary>
    public string Translate(string s) => s;

    public partial class ID : ExtEnum<ID>
    {
        public ID(string value, bool register = false) : base(value, register) { }
        public static readonly ID MoonFirstPostMarkConversation = new ID("MoonFirstPostMarkConversation", true);
        public static readonly ID MoonSecondPostMarkConversation = new ID("MoonSecondPostMarkConversation", true);
        public static readonly ID Moon_Misc_Item = new ID("Moon_Misc_Item", true);
        public static readonly ID Moon_Pebbles_Pearl = new ID("Moon_Pebbles_Pearl", true);
        public static readonly ID Moon_Pearl_Misc = new ID("Moon_Pearl_Misc", true);
        public static readonly ID Moon_Pearl_Misc2 = new ID("Moon_Pearl_Misc2", true);
        public static readonly ID Moon_Pearl_CC = new ID("Moon_Pearl_CC", true);
        public static readonly ID Moon_Pearl_DS = new ID("Moon_Pearl_DS", true);
        public static readonly ID Moon_Pearl_GW = new ID("Moon_Pearl_GW", true);
        public static readonly ID Moon_Pearl_HI = new ID("Moon_Pearl_HI", true);
        public static readonly ID Moon_Pearl_LF_bottom = new ID("Moon_Pearl_LF_bottom", true);
        public static readonly ID Moon_Pearl_LF_west = new ID("Moon_Pearl_LF_west", true);
        public static readonly ID Moon_Pearl_SB_filtration = new ID("Moon_Pearl_SB_filtration", true);
        public static readonly ID Moon_Pearl_SB_ravine = new ID("Moon_Pearl_SB_ravine", true);
        public static readonly ID Moon_Pearl_SH = new ID("Moon_Pearl_SH", true);
        public static readonly ID Moon_Pearl_SI_top = new ID("Moon_Pearl_SI_top", true);
        public static readonly ID Moon_Pearl_SI_west = new ID("Moon_Pearl_SI_west", true);
        public static readonly ID Moon_Pearl_SL_bridge = new ID("Moon_Pearl_SL_bridge", true);
        public static readonly ID Moon_Pearl_SL_chimney = new ID("Moon_Pearl_SL_chimney", true);
        public static readonly ID Moon_Pearl_SL_moon = new ID("Moon_Pearl_SL_moon", true);
        public static readonly ID Moon_Pearl_SU = new ID("Moon_Pearl_SU", true);
        public static readonly ID Moon_Pearl_UW = new ID("Moon_Pearl_UW", true);
        public static readonly ID Pebbles_White = new ID("Pebbles_White", true);
        public static readonly ID Ghost_CC = new ID("Ghost_CC", true);
        public static readonly ID Ghost_SI = new ID("Ghost_SI", true);
        public static readonly ID Ghost_LF = new ID("Ghost_LF", true);
        public static readonly ID Ghost_SB = new ID("Ghost_SB", true);
    }

    public partial class DialogueEvent
    {
        public Conversation owner;
        public int initialWait;
        public DialogueEvent(Conversation owner, int initialWait) { this.owner = owner; this.initialWait = initialWait; }
    }

    public partial class TextEvent : DialogueEvent
    {
        public string text;
        public int textLinger;
        public TextEvent(Conversation owner, int initialWait, string text, int textLinger) : base(owner, initialWait) { this.text = text; this.textLinger = textLinger; }
    }
}

public partial class GhostConversation : Conversation
{
    public Ghost ghost;

    public GhostConversation(ID id, Ghost ghost, HUD.DialogBox dialogBox) : base(id, dialogBox) { this.ghost = ghost; AddEvents(); }

    /// <summary>
    /// This stub adds one text event whose text is the ID's value, whereas the game's
    /// GhostConversation adds the ghost's dialogue lines for that ID.
    /// </summary>
    public override void AddEvents() => On.GhostConversation.AddEvents_Run(this, self => self.events.Add(new TextEvent(self, 0, self.id.value, 0)));
}

namespace On
{
    public static partial class GhostConversation
    {
        public delegate void orig_AddEvents(global::GhostConversation self);
        public delegate void hook_AddEvents(orig_AddEvents orig, global::GhostConversation self);
        public static event hook_AddEvents AddEvents;
        internal static void AddEvents_Run(global::GhostConversation self, orig_AddEvents body)
            => HookChain.Build(AddEvents, body, (h, n) => s => h(n, s))(self);
    }
}
