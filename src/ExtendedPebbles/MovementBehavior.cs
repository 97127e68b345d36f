/*
 * Defines named movement modes as an extensible enum tied to CLOracleBehavior. Each static value
 * registers itself when the class is first initialized, so the whole set exists before anything
 * compares against it.
 */
using MoreSlugcats;

namespace Desiccation.ExtendedPebbles
{
    public class MovementBehavior : ExtEnum<CLOracleBehavior>
    {
        /// <summary>
        /// With the default register of false, the new value is not added to the enum's registered
        /// list.
        /// </summary>
        public MovementBehavior(string value, bool register = false) : base(value, register)
        {
        }

        public static readonly MovementBehavior Idle = new MovementBehavior("Idle", true);
        public static readonly MovementBehavior Meditate = new MovementBehavior("Meditate", true);
        public static readonly MovementBehavior KeepDistance = new MovementBehavior("KeepDistance", true);
        public static readonly MovementBehavior Investigate = new MovementBehavior("Investigate", true);
        public static readonly MovementBehavior Talk = new  MovementBehavior("Talk", true);
        public static readonly MovementBehavior ShowMedia = new MovementBehavior("ShowMedia", true);
        public static readonly MovementBehavior InvestigateSlugcat = new MovementBehavior("InvestigateSlugcat", true);
    }
}
