using MonoMod.Cil;
using MoreSlugcats;
using Mono.Cecil.Cil;
using UnityEngine;

namespace Desiccation.TopmostDuststorms
{
    internal class OracleBuilder
    {
        public static void OnEnable()
        {
        }  
        /// <summary>
        /// IL hook for the Oracle constructor; it rewrites only the first place where the room name
        /// is compared with "Chal_AI".
        /// </summary>
        private static void Oracle_ctor(ILContext il)
        {
            var cursor = new ILCursor(il);
            cursor.GotoNext(
                x => x.MatchLdsfld<ModManager>("MSC"), //Search for x.MSC
                x => x.Match(OpCodes.Brfalse_S),//if false
                x => x.MatchLdarg(2),
                x => x.MatchCallvirt<Room>("get_abstractRoom"),
                x => x.MatchLdfld<AbstractRoom>(nameof(AbstractRoom.name)),
                x => x.MatchLdstr("Chal_AI")//Find where names are compared
                );
            // Five steps past the match start, the cursor sits just before the name string is
            // loaded; the room name already loaded is dropped, and the branch goes where the
            // MSC check's brfalse (the match's second instruction) goes.
            cursor.Index += 5;
            var destination = (ILLabel)cursor.Context.Instrs[cursor.Index - 4].Operand;
            cursor.Emit(OpCodes.Pop);
            cursor.Emit(OpCodes.Br, destination);//Branch the if check
            Debug.Log("quameren.desiccation- IL hooking for OracleCtor. Index " + cursor.Index);
        }
    }



}
