// The start, launched again in the same process (the tests launch the game many times): the game's
// static state is put back as a new process has it. Every static field of the game's classes is
// cleared and their static initializers run again.
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Host
{
    static class Relaunch
    {
        const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void ResetGameStatics()
        {
            Type[] types = typeof(GameCtrl).Assembly.GetTypes();
            foreach (Type t in types)
            {
                if (t.ContainsGenericParameters) continue;
                Reset(t);
                // The singletons' instances live in their closed generic base types.
                if (t.BaseType != null && t.BaseType.IsGenericType) Reset(t.BaseType);
            }
            foreach (Type t in types)
            {
                if (t.ContainsGenericParameters || !t.IsClass) continue;
                try { Reset(typeof(Singleton<>).MakeGenericType(t)); } catch (ArgumentException) { }
            }
        }

        static void Reset(Type t)
        {
            FieldInfo[] fields = t.GetFields(Statics);
            if (fields.Length == 0) return;
            foreach (FieldInfo f in fields)
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            ConstructorInfo init = t.TypeInitializer;
            if (init == null) return;
            DynamicMethod run = new DynamicMethod("relaunch", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = run.GetILGenerator();
            il.Emit(OpCodes.Call, init);
            il.Emit(OpCodes.Ret);
            ((Action)run.CreateDelegate(typeof(Action)))();
        }
    }
}
