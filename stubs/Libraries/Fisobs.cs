// Stands in for Fisobs: registered custom creatures (critobs) and items (fisobs), with their icons, unlocks and properties.
using System.Collections.Generic;
using UnityEngine;
using Fisobs.Sandbox;
using DevInterface;

namespace Fisobs.Core
{
    public partial interface IContent
    {
    }

    public static partial class Content
    {
        public static List<IContent> registered = new List<IContent>();
        public static void Register(params IContent[] content)
        {
            if (registered.Count == 0) GameHooks.Apply();
            registered.AddRange(content);
        }
    }

    public abstract partial class Icon
    {
    }

    public partial class SimpleIcon : Icon
    {
        /// <summary>
        /// The stub only stores this name and color. In Fisobs, SimpleIcon returns them for every
        /// data value through the icon's sprite name and sprite color members, which this stub's
        /// Icon does not have.
        /// </summary>
        public string elementName;
        public Color color;
        public SimpleIcon(string elementName, Color color) { this.elementName = elementName; this.color = color; }
    }

    public partial class EntitySaveData
    {
        public AbstractPhysicalObject.AbstractObjectType Type;
        public EntityID ID;
        public WorldCoordinate Pos;
        public string CustomData;
    }

    // Fisobs' own hooks on the game: templates and relationships as the game inits mods, realizing
    // critob creatures, parsing fisob objects from saved text, and item properties for players.
    static class GameHooks
    {
        static Creatures.Critob Critob(CreatureTemplate.Type type) => Content.registered.Find(c => c is Creatures.Critob cr && cr.Type == type) as Creatures.Critob;
        static Items.Fisob Fisob(AbstractPhysicalObject.AbstractObjectType type) => Content.registered.Find(c => c is Items.Fisob f && f.Type == type) as Items.Fisob;
        static Properties.ItemProperties Props(PhysicalObject obj) => obj?.abstractPhysicalObject == null ? null : Fisob(obj.abstractPhysicalObject.type)?.Properties(obj);

        internal static void Apply()
        {
            On.RainWorld.OnModsInit += (orig, self) =>
            {
                orig(self);
                var critobs = Content.registered.FindAll(c => c is Creatures.Critob).ConvertAll(c => (Creatures.Critob)c);
                foreach (var critob in critobs)
                {
                    CreatureTemplate template = critob.CreateTemplate();
                    StaticWorld.creatureTemplates.RemoveAll(t => t.type == critob.Type);
                    StaticWorld.creatureTemplates.Add(template);
                }
                foreach (var critob in critobs) critob.EstablishRelationships();
            };
            On.AbstractCreature.Realize += (orig, self) =>
            {
                orig(self);
                var critob = Critob(self.creatureTemplate?.type);
                if (critob == null || self.realizedObject != null) return;
                self.state ??= critob.CreateState(self);
                self.realizedObject = critob.CreateRealizedCreature(self);
                (self.abstractAI ??= new AbstractCreatureAI(self.world, self)).RealAI = critob.CreateRealizedAI(self);
            };
            On.SaveState.AbstractPhysicalObjectFromString += (orig, world, objString) =>
            {
                string[] parts = objString.Split(new[] { "<oA>" }, System.StringSplitOptions.None);
                var fisob = parts.Length < 4 ? null : Fisob(new AbstractPhysicalObject.AbstractObjectType(parts[1]));
                if (fisob == null) return orig(world, objString);
                string[] id = parts[0].Split('.'), pos = parts[2].Split('.');
                return fisob.Parse(world, new EntitySaveData
                {
                    Type = fisob.Type,
                    ID = new EntityID(int.Parse(id[1]), int.Parse(id[2])),
                    Pos = new WorldCoordinate(int.Parse(pos[0]), int.Parse(pos[1]), int.Parse(pos[2]), int.Parse(pos[3])),
                    CustomData = string.Join("<oA>", parts, 3, parts.Length - 3)
                }, null);
            };
            On.Player.Grabability += (orig, self, obj) =>
            {
                var grabability = orig(self, obj);
                Props(obj)?.Grabability(self, ref grabability);
                return grabability;
            };
            On.Player.IsObjectThrowable += (orig, self, obj) =>
            {
                bool throwable = orig(self, obj);
                Props(obj)?.Throwable(self, ref throwable);
                return throwable;
            };
        }
    }

    public static partial class Ext
    {
        public static string SaveToString(this AbstractPhysicalObject o, string customData)
            => $"{o.ID}<oA>{o.type}<oA>{o.pos.room}.{o.pos.x}.{o.pos.y}.{o.pos.abstractNode}<oA>{customData}";
    }
}

namespace Fisobs.Sandbox
{
    public partial class SandboxUnlock
    {
        public MultiplayerUnlocks.SandboxUnlockID Type, Parent;
        public KillScore KillScore;
        public int Data;
    }

    public partial struct SandboxPerformanceCost
    {
        public float Linear, Exponential;
        public SandboxPerformanceCost(float linear, float exponential) { Linear = linear; Exponential = exponential; }
    }
}

namespace Fisobs.Creatures
{
    public abstract partial class Critob : Core.IContent
    {
        public readonly CreatureTemplate.Type Type;
        public Core.Icon Icon;
        public float LoadedPerformanceCost = 10f;
        public SandboxPerformanceCost SandboxPerformanceCost = new SandboxPerformanceCost(1f, 1f);
        public List<SandboxUnlock> SandboxUnlocks = new List<SandboxUnlock>();

        protected Critob(CreatureTemplate.Type type) { Type = type; }

        public void RegisterUnlock(KillScore killScore, MultiplayerUnlocks.SandboxUnlockID type, MultiplayerUnlocks.SandboxUnlockID parent = null, int data = 0)
            => SandboxUnlocks.Add(new SandboxUnlock { Type = type, Parent = parent, KillScore = killScore, Data = data });

        public virtual int ExpeditionScore() => 0;
        public virtual Color DevtoolsMapColor(AbstractCreature acrit) => Color.white;
        public virtual string DevtoolsMapName(AbstractCreature acrit) => Type.value;
        public virtual IEnumerable<string> WorldFileAliases() => new string[0];
        public virtual IEnumerable<RoomAttractivenessPanel.Category> DevtoolsRoomAttraction() => new RoomAttractivenessPanel.Category[0];
        public abstract CreatureTemplate CreateTemplate();
        public abstract void EstablishRelationships();
        public virtual ArtificialIntelligence CreateRealizedAI(AbstractCreature acrit) => null;
        public abstract Creature CreateRealizedCreature(AbstractCreature acrit);
        public virtual CreatureState CreateState(AbstractCreature acrit) => null;
        public virtual void LoadResources(RainWorld rainWorld) { }
        public virtual CreatureTemplate.Type ArenaFallback() => null;
    }

    public partial class Relationships
    {
        public partial struct Entry { public CreatureTemplate.Type from, to; public string kind; public float intensity; }
        public static List<Entry> all = new List<Entry>();
        public readonly CreatureTemplate.Type type;
        public Relationships(CreatureTemplate.Type type) { this.type = type; }

        void Add(CreatureTemplate.Type from, CreatureTemplate.Type to, string kind, float i)
        {
            all.Add(new Entry { from = from, to = to, kind = kind, intensity = i });
            StaticWorld.GetCreatureTemplate(from).relationships[to] = new CreatureTemplate.Relationship(new CreatureTemplate.Relationship.Type(kind, true), i);
        }
        /// <summary>
        /// Fisobs' Relationships has more methods than these six, such as Ignores. Each method here
        /// writes its entry into the source template's relationships straight away, so that
        /// template must already be in StaticWorld.
        /// </summary>
        public void Eats(CreatureTemplate.Type other, float intensity) => Add(type, other, "Eats", intensity);
        public void EatenBy(CreatureTemplate.Type other, float intensity) => Add(other, type, "Eats", intensity);
        public void Fears(CreatureTemplate.Type other, float intensity) => Add(type, other, "Afraid", intensity);
        public void FearedBy(CreatureTemplate.Type other, float intensity) => Add(other, type, "Afraid", intensity);
        public void Rivals(CreatureTemplate.Type other, float intensity) => Add(type, other, "AgressiveRival", intensity);
        public void HasDynamicRelationship(CreatureTemplate.Type other, float intensity) => Add(type, other, "Dynamic", intensity);
    }
}

namespace Fisobs.Items
{
    public abstract partial class Fisob : Core.IContent
    {
        public readonly AbstractPhysicalObject.AbstractObjectType Type;
        public Core.Icon Icon;
        protected Fisob(AbstractPhysicalObject.AbstractObjectType type) { Type = type; }
        public abstract AbstractPhysicalObject Parse(World world, Core.EntitySaveData entitySaveData, SandboxUnlock unlock);
        public virtual Properties.ItemProperties Properties(PhysicalObject forObject) => null;
    }
}

namespace Fisobs.Properties
{
    public partial class ItemProperties
    {
        /// <summary>
        /// Fisobs' ItemProperties has more virtual members, such as ScavCollectScore and
        /// LethalWeapon. This stub has only Throwable and Grabability, and they are the only ones
        /// the player hooks above apply.
        /// </summary>
        public virtual void Throwable(Player player, ref bool throwable) { }
        public virtual void Grabability(Player player, ref Player.ObjectGrabability grabability) { }
    }
}
