using System;
using UnityEngine;

internal static class Extras
{
    private static bool _initialized;

    /// <summary>
    /// This wraps the original init code to make sure init code isn't applied twice.
    /// </summary>
    public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
    {
        return (orig, self) =>
        {
            // The original init runs first and always, even when the wrapped loader has already
            // run or throws.
            orig(self);

            try
            {
                // Don't init twice
                if (!_initialized)
                {
                    // The flag is set before the loader runs, so a loader that throws is not
                    // retried on the next init.
                    _initialized = true;
                    loadResources(self);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        };
    }
}
