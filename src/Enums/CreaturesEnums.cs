/*
 * Creates and registers extensible enum entries for two creature types and one sandbox unlock when
 * each class loads. UnregisterValues undoes that. The null checks let UnregisterValues run more
 * than once without harm.
 */
using MoreSlugcats;
using System;

namespace Desiccation.Enums
{
    public static class CreatureTemplateType
    {
        /// <summary>
        /// Passing true registers the entry when the class loads, so it exists before any code
        /// reads it.
        /// </summary>
        public static CreatureTemplate.Type ClockLizard = new CreatureTemplate.Type("ClockLizard", true);
        public static CreatureTemplate.Type ScavLiz = new CreatureTemplate.Type("ScavLiz", true);

        /// <summary>
        /// Unregisters ClockLizard and ScavLiz and nulls them, so a second call does nothing.
        /// </summary>
        public static void UnregisterValues()
        {
            if (ClockLizard != null)
            {
                ClockLizard.Unregister();
                ClockLizard = null;
            }
            if (ScavLiz != null)
            {
                ScavLiz.Unregister();
                ScavLiz = null;
            }
        }
    }
    public static class SandboxUnlockID
    {
        public static MultiplayerUnlocks.SandboxUnlockID ClockLizard = new MultiplayerUnlocks.SandboxUnlockID("ClockLizard", true);
        /// <summary>
        /// Nulls the field after unregistering, so a repeated call skips the Unregister call.
        /// </summary>
        public static void UnregisterValues()
        {
            if (ClockLizard != null)
            {
                ClockLizard.Unregister();
                ClockLizard = null;
            }
        }
    }
}
