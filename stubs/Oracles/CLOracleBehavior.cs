// Stands in for the game's MoreSlugcats.CLOracleBehavior (plain stand-in) and its On hooks.
using System.Collections.Generic;

namespace MoreSlugcats
{
    public partial class CLOracleBehavior : OracleBehavior
    {
        public HalcyonPearl halcyon;
        public Conversation currentConversation;
        public List<SoundID> painLines = new List<SoundID>();
        public bool initiated, hasNoticedPlayer, saidHello, rainInterrupt, deadTalk, InSitPosition;
        public int dontHoldKnees, dehabilitateTime, helloDelay, noConversationTime, timeOutOfSitZone;

        public CLOracleBehavior(Oracle oracle) : base(oracle) { }

        public bool FocusedOnHalcyon => halcyon != null && halcyon.room == oracle.room;

        public override void Update(bool eu) => On.MoreSlugcats.CLOracleBehavior.Update_Run(this, eu, (self, e) => { self.dehabilitateTime--; self.UpdateNormal(e); });
        /// <summary>
        /// The body is empty in this stub, unlike the game's CLOracleBehavior, whose normal
        /// per-frame behaviour runs here.
        /// </summary>
        public void UpdateNormal(bool eu) { }
        public void Pain() => On.MoreSlugcats.CLOracleBehavior.Pain_Run(this, self => { self.dehabilitateTime = 900; });
        public void InterruptRain() => On.MoreSlugcats.CLOracleBehavior.InterruptRain_Run(this, self => { self.rainInterrupt = true; });
        public void TalkToDeadPlayer() => On.MoreSlugcats.CLOracleBehavior.TalkToDeadPlayer_Run(this, self => { self.deadTalk = true; });
        public void AirVoice(SoundID line) { oracle.room.PlaySound(line, oracle.firstChunk); }
    }
}

namespace On.MoreSlugcats
{
    public static partial class CLOracleBehavior
    {
        public delegate void orig_Update(global::MoreSlugcats.CLOracleBehavior self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::MoreSlugcats.CLOracleBehavior self, bool eu);
        public static event hook_Update Update;
        internal static void Update_Run(global::MoreSlugcats.CLOracleBehavior self, bool eu, orig_Update body)
            => HookChain.Build(Update, body, (h, n) => (s, e) => h(n, s, e))(self, eu);

        public delegate void orig_Pain(global::MoreSlugcats.CLOracleBehavior self);
        public delegate void hook_Pain(orig_Pain orig, global::MoreSlugcats.CLOracleBehavior self);
        public static event hook_Pain Pain;
        internal static void Pain_Run(global::MoreSlugcats.CLOracleBehavior self, orig_Pain body)
            => HookChain.Build(Pain, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_InterruptRain(global::MoreSlugcats.CLOracleBehavior self);
        public delegate void hook_InterruptRain(orig_InterruptRain orig, global::MoreSlugcats.CLOracleBehavior self);
        public static event hook_InterruptRain InterruptRain;
        internal static void InterruptRain_Run(global::MoreSlugcats.CLOracleBehavior self, orig_InterruptRain body)
            => HookChain.Build(InterruptRain, body, (h, n) => s => h(n, s))(self);

        public delegate void orig_TalkToDeadPlayer(global::MoreSlugcats.CLOracleBehavior self);
        public delegate void hook_TalkToDeadPlayer(orig_TalkToDeadPlayer orig, global::MoreSlugcats.CLOracleBehavior self);
        public static event hook_TalkToDeadPlayer TalkToDeadPlayer;
        internal static void TalkToDeadPlayer_Run(global::MoreSlugcats.CLOracleBehavior self, orig_TalkToDeadPlayer body)
            => HookChain.Build(TalkToDeadPlayer, body, (h, n) => s => h(n, s))(self);
    }
}
