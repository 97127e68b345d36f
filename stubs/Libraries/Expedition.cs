// Stands in for the game's Expedition mode (playable characters, the neuron delivery challenge) and DevInterface room attraction categories.
using System.Collections.Generic;

namespace Expedition
{
    public static partial class ExpeditionGame
    {
        public static List<SlugcatStats.Name> playableCharacters = new List<SlugcatStats.Name>();
    }

    public partial class NeuronDeliveryChallenge
    {
        /// <summary>
        /// Before any hook runs, this stub accepts every slugcat; the game's own body rules some
        /// slugcats out.
        /// </summary>
        public bool ValidForThisSlugcat(SlugcatStats.Name slugcat) => On.Expedition.NeuronDeliveryChallenge.ValidForThisSlugcat_Run(this, slugcat, (self, s) => true);
    }
}

namespace DevInterface
{
    public partial class RoomAttractivenessPanel
    {
        public partial class Category : ExtEnum<Category>
        {
            public Category(string value, bool register = false) : base(value, register) { }
            /// <summary>
            /// Only two of the game's room attraction categories are defined in this stub; the game
            /// registers more.
            /// </summary>
            public static readonly Category Lizards = new Category("Lizards", true);
            public static readonly Category LikesInside = new Category("LikesInside", true);
        }
    }
}

namespace On.Expedition
{
    public static partial class NeuronDeliveryChallenge
    {
        public delegate bool orig_ValidForThisSlugcat(global::Expedition.NeuronDeliveryChallenge self, global::SlugcatStats.Name slugcat);
        public delegate bool hook_ValidForThisSlugcat(orig_ValidForThisSlugcat orig, global::Expedition.NeuronDeliveryChallenge self, global::SlugcatStats.Name slugcat);
        public static event hook_ValidForThisSlugcat ValidForThisSlugcat;
        internal static bool ValidForThisSlugcat_Run(global::Expedition.NeuronDeliveryChallenge self, global::SlugcatStats.Name slugcat, orig_ValidForThisSlugcat body)
            => HookChain.Build(ValidForThisSlugcat, body, (h, n) => (s, x) => h(n, s, x))(self, slugcat);
    }
}
