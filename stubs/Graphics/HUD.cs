// Stands in for the game's HUD, HudPart, DialogBox and TextPrompt (plain stand-ins: the boxes queue their text).
using System.Collections.Generic;

namespace HUD
{
    public partial class HUD
    {
        public RainWorld rainWorld;
        public object owner;
        public List<HudPart> parts = new List<HudPart>();
        public DialogBox dialogBox;
        public TextPrompt textPrompt;
        public HUD(RainWorld rainWorld, object owner) { this.rainWorld = rainWorld; this.owner = owner; textPrompt = new TextPrompt(this); AddPart(textPrompt); }
        public void AddPart(HudPart part) { parts.Add(part); }
        public void Update() { foreach (HudPart p in parts.ToArray()) p.Update(); parts.RemoveAll(p => p.slatedForDeletion); }
        public void Draw(float timeStacker) { foreach (HudPart p in parts.ToArray()) p.Draw(timeStacker); }
    }

    public partial class HudPart
    {
        public HUD hud;
        public bool slatedForDeletion;
        public HudPart(HUD hud) { this.hud = hud; }
        public virtual void Update() { }
        public virtual void Draw(float timeStacker) { }
    }

    public partial class DialogBox : HudPart
    {
        public List<Message> messages = new List<Message>();
        public FLabel label = new FLabel();
        public bool ShowingAMessage => messages.Count > 0;
        public Message CurrentMessage => messages.Count > 0 ? messages[0] : null;
        public DialogBox(HUD hud) : base(hud) { }
        public void NewMessage(string text, int extraLinger) { messages.Add(new Message(text, extraLinger)); }
        public void Interrupt(string text, int extraLinger) { messages.Clear(); NewMessage(text, extraLinger); }
        public override void Update()
        {
            if (messages.Count > 0 && ++messages[0].shown > messages[0].text.Length + messages[0].linger) messages.RemoveAt(0);
            if (messages.Count == 0) { slatedForDeletion = true; if (hud.dialogBox == this) hud.dialogBox = null; }
        }

        public partial class Message
        {
            public string text;
            public int linger, shown;
            public float xOrientation = 0.5f, yPos;
            public Message(string text, int linger) { this.text = text; this.linger = linger; }
        }
    }

    public partial class TextPrompt : HudPart
    {
        public List<string> messages = new List<string>();
        public TextPrompt(HUD hud) : base(hud) { }
        /// <summary>
        /// Only the text is queued in this stub; wait, time, darken and hideHud are ignored, while
        /// the game's TextPrompt uses them to time and style the prompt.
        /// </summary>
        public void AddMessage(string text, int wait, int time, bool darken, bool hideHud) { messages.Add(text); }
    }
}
