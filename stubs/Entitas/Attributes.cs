// Replacement for Entitas, written from this game's calls: the code-generator attributes (they only mark classes here; the generated code is in src/Generated).
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, AllowMultiple = true)]
    public class ContextAttribute : Attribute {

        public readonly string contextName;

        public ContextAttribute(string contextName) {
            this.contextName = contextName;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class UniqueAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructorAttribute : Attribute {
    }
}

// Imported by a few files of the game; nothing in it is used.
namespace Entitas.CodeGeneration {
}
