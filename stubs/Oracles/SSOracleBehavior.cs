// Stands in for the game's SSOracleBehavior (+Action, sub-behaviours, PebblesConversation) and its On hooks.
public partial class SSOracleBehavior : OracleBehavior
{
    public Action action;
    public PebblesConversation conversation;
    public bool restartConversationAfterCurrentDialoge, playerEnteredWithMark;

    public SSOracleBehavior(Oracle oracle) : base(oracle) { }

    /// <summary>
    /// Only stores the action; the game's version also resets the action timing and switches
    /// sub-behaviour.
    /// </summary>
    public void NewAction(Action nextAction) { action = nextAction; }

    /// <summary>
    /// Does nothing here unless a hook acts, while in the game the oracle reacts to being hit.
    /// </summary>
    public void ReactToHitWeapon() => On.SSOracleBehavior.ReactToHitWeapon_Run(this, self => { });

    public partial class Action : ExtEnum<Action>
    {
        public Action(string value, bool register = false) : base(value, register) { }
        public static readonly Action ThrowOut_Polite_ThrowOut = new Action("ThrowOut_Polite_ThrowOut", true);
    }

    public partial class SubBehavior
    {
        public SSOracleBehavior owner;
        public SubBehavior(SSOracleBehavior owner) { this.owner = owner; }
    }

    public partial class ConversationBehavior : SubBehavior
    {
        public ConversationBehavior(SSOracleBehavior owner) : base(owner) { }
    }

    public partial class PebblesConversation : Conversation
    {
        public SSOracleBehavior owner;
        public ConversationBehavior convBehav;

        public PebblesConversation(SSOracleBehavior owner, ConversationBehavior convBehav, ID id, HUD.DialogBox dialogBox) : base(id, dialogBox)
        {
            this.owner = owner; this.convBehav = convBehav; AddEvents();
        }

        /// <summary>
        /// Adds one placeholder event instead of the game's scripted conversation.
        /// </summary>
        public override void AddEvents() => On.SSOracleBehavior.PebblesConversation.AddEvents_Run(this, self => self.events.Add(new TextEvent(self, 0, "(vanilla " + self.id + ")", 0)));

        public partial class PauseAndWaitForStillEvent : DialogueEvent
        {
            public ConversationBehavior convBehav;
            public int pauseFrames;
            public PauseAndWaitForStillEvent(Conversation owner, ConversationBehavior convBehav, int pauseFrames) : base(owner, 0)
            {
                this.convBehav = convBehav; this.pauseFrames = pauseFrames;
            }
        }
    }
}

namespace On
{
    public static partial class SSOracleBehavior
    {
        public delegate void orig_ReactToHitWeapon(global::SSOracleBehavior self);
        public delegate void hook_ReactToHitWeapon(orig_ReactToHitWeapon orig, global::SSOracleBehavior self);
        public static event hook_ReactToHitWeapon ReactToHitWeapon;
        internal static void ReactToHitWeapon_Run(global::SSOracleBehavior self, orig_ReactToHitWeapon body)
            => HookChain.Build(ReactToHitWeapon, body, (h, n) => s => h(n, s))(self);

        public static partial class PebblesConversation
        {
            public delegate void orig_AddEvents(global::SSOracleBehavior.PebblesConversation self);
            public delegate void hook_AddEvents(orig_AddEvents orig, global::SSOracleBehavior.PebblesConversation self);
            public static event hook_AddEvents AddEvents;
            internal static void AddEvents_Run(global::SSOracleBehavior.PebblesConversation self, orig_AddEvents body)
                => HookChain.Build(AddEvents, body, (h, n) => s => h(n, s))(self);
        }
    }
}
