// Stands in for MonoMod's HookGen (the On.<Type>.<Method> events): the one helper that builds a hook chain.
using System;

namespace On
{
    public static class HookChain
    {
        /// <summary>
        /// Builds the chain of the hooks added to an event: the hook added last runs first, each
        /// orig calls the next hook, and the innermost orig is the stand-in's own body.
        /// </summary>
        public static TOrig Build<THook, TOrig>(THook hooks, TOrig body, Func<THook, TOrig, TOrig> link)
            where THook : Delegate where TOrig : Delegate
        {
            if (hooks != null)
                foreach (THook hook in hooks.GetInvocationList())
                    body = link(hook, body);
            return body;
        }
    }
}
