// Replacement for Entitas, written from this game's calls: SafeAERC, the reference counter that knows its owners, and ContextInfo.
using System;
using System.Collections.Generic;

namespace Entitas {

    public sealed class SafeAERC : IAERC {

        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity) {
            _entity = entity;
        }

        public int retainCount { get { return _owners.Count; } }

        public void Retain(object owner) {
            // Entitas throws EntityIsAlreadyRetainedByOwnerException here, not
            // InvalidOperationException.
            if (!_owners.Add(owner)) {
                throw new InvalidOperationException("Entity " + _entity.creationIndex + " is already retained by " + owner);
            }
        }

        public void Release(object owner) {
            if (!_owners.Remove(owner)) {
                throw new InvalidOperationException("Entity " + _entity.creationIndex + " is not retained by " + owner);
            }
        }
    }

    public class ContextInfo {

        public readonly string name;
        public readonly string[] componentNames;
        public readonly Type[] componentTypes;

        public ContextInfo(string name, string[] componentNames, Type[] componentTypes) {
            this.name = name;
            this.componentNames = componentNames;
            this.componentTypes = componentTypes;
        }
    }
}
