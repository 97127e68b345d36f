// Stands in for MonoMod.Cil: an IL cursor over a Mono.Cecil method body, with the pattern-match helpers.
using System;
using System.Collections.Generic;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Collections.Generic;

namespace MonoMod.Cil
{
    public enum MoveType { Before, AfterLabel, After }

    public partial class ILLabel
    {
        public Instruction Target;
    }

    public partial class ILContext
    {
        public MethodDefinition Method;
        public Collection<Instruction> Instrs => Method.Body.Instructions;

        public ILContext(MethodDefinition method)
        {
            Method = method;
            var labels = new Dictionary<Instruction, ILLabel>();
            foreach (var ins in Instrs)
            {
                if (ins.Operand is Instruction t)
                    ins.Operand = labels.TryGetValue(t, out var l) ? l : labels[t] = new ILLabel { Target = t };
            }
        }
    }

    public partial class ILCursor
    {
        public ILContext Context;
        public int Index;
        public ILCursor(ILContext context) { Context = context; }
        public Instruction Next => Index < Context.Instrs.Count ? Context.Instrs[Index] : null;

        public ILCursor GotoNext(params Func<Instruction, bool>[] predicates) => GotoNext(MoveType.Before, predicates);

        public ILCursor GotoNext(MoveType moveType, params Func<Instruction, bool>[] predicates)
        {
            var ins = Context.Instrs;
            for (int i = Index; i + predicates.Length <= ins.Count; i++)
            {
                int k = 0;
                while (k < predicates.Length && predicates[k](ins[i + k])) k++;
                if (k < predicates.Length) continue;
                // AfterLabel lands on the same index as Before here. In MonoMod it also retargets
                // labels that point at the matched instruction onto whatever gets emitted there,
                // so branches here still jump past emitted code.
                Index = moveType == MoveType.After ? i + predicates.Length : i;
                return this;
            }
            throw new KeyNotFoundException("ILCursor.GotoNext: no match");
        }

        public ILCursor Emit(OpCode opcode)
        {
            Context.Instrs.Insert(Index++, Instruction.Create(opcode));
            return this;
        }

        public ILCursor Emit(OpCode opcode, ILLabel label)
        {
            var ins = Instruction.Create(OpCodes.Nop);
            ins.OpCode = opcode;
            ins.Operand = label;
            Context.Instrs.Insert(Index++, ins);
            return this;
        }
    }

    public static partial class ILPatternMatchingExt
    {
        static bool Is<T>(MemberReference m, string name) => m != null && m.Name == name && m.DeclaringType.FullName == typeof(T).FullName;
        public static bool Match(this Instruction instr, OpCode opcode) => instr.OpCode == opcode;
        public static bool MatchLdsfld<T>(this Instruction instr, string name) => instr.OpCode == OpCodes.Ldsfld && Is<T>(instr.Operand as MemberReference, name);
        public static bool MatchLdfld<T>(this Instruction instr, string name) => instr.OpCode == OpCodes.Ldfld && Is<T>(instr.Operand as MemberReference, name);
        public static bool MatchCallvirt<T>(this Instruction instr, string name) => instr.OpCode == OpCodes.Callvirt && Is<T>(instr.Operand as MemberReference, name);
        public static bool MatchLdstr(this Instruction instr, string value) => instr.OpCode == OpCodes.Ldstr && (string)instr.Operand == value;

        public static bool MatchLdarg(this Instruction instr, int value)
        {
            var c = instr.OpCode.Code;
            if (c == Code.Ldarg_0 || c == Code.Ldarg_1 || c == Code.Ldarg_2 || c == Code.Ldarg_3) return c - Code.Ldarg_0 == value;
            return (c == Code.Ldarg || c == Code.Ldarg_S) && instr.Operand is ParameterDefinition p && p.Sequence == value;
        }
    }
}
