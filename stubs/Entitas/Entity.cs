// Replacement for Entitas, written from this game's calls: Entity, a set of component slots by index that tells its context of every change.
using System;
using System.Collections.Generic;

namespace Entitas {

    public class Entity : IEntity {

        public event EntityComponentChanged OnComponentAdded;
        public event EntityComponentChanged OnComponentRemoved;
        public event EntityComponentReplaced OnComponentReplaced;
        internal event EntityEvent OnDestroyEntity;

        int _totalComponents;
        int _creationIndex;
        bool _isEnabled;
        IComponent[] _components;
        ContextInfo _contextInfo;
        IAERC _aerc;

        public int totalComponents { get { return _totalComponents; } }
        public int creationIndex { get { return _creationIndex; } }
        public bool isEnabled { get { return _isEnabled; } }
        public ContextInfo contextInfo { get { return _contextInfo; } }
        public IAERC aerc { get { return _aerc; } }

        internal void Initialize(int creationIndex, int totalComponents, ContextInfo contextInfo, IAERC aerc) {
            _creationIndex = creationIndex;
            _totalComponents = totalComponents;
            _components = new IComponent[totalComponents];
            _contextInfo = contextInfo;
            _aerc = aerc ?? new SafeAERC(this);
            _isEnabled = true;
        }

        public void AddComponent(int index, IComponent component) {
            if (!_isEnabled) {
                throw new InvalidOperationException("Cannot add component '" + ComponentName(index) + "' to " + this + ": the entity is destroyed");
            }
            if (HasComponent(index)) {
                throw new InvalidOperationException("Cannot add component '" + ComponentName(index) + "' to " + this + ": it has one already");
            }
            _components[index] = component;
            if (OnComponentAdded != null) {
                OnComponentAdded(this, index, component);
            }
        }

        public void RemoveComponent(int index) {
            if (!_isEnabled) {
                throw new InvalidOperationException("Cannot remove component '" + ComponentName(index) + "' from " + this + ": the entity is destroyed");
            }
            if (!HasComponent(index)) {
                throw new InvalidOperationException("Cannot remove component '" + ComponentName(index) + "' from " + this + ": it has none");
            }
            replaceComponent(index, null);
        }

        public void ReplaceComponent(int index, IComponent component) {
            if (!_isEnabled) {
                throw new InvalidOperationException("Cannot replace component '" + ComponentName(index) + "' on " + this + ": the entity is destroyed");
            }
            if (HasComponent(index)) {
                replaceComponent(index, component);
            } else if (component != null) {
                AddComponent(index, component);
            }
        }

        void replaceComponent(int index, IComponent replacement) {
            // The previous component is simply dropped, unlike Entitas, which pushes it back into
            // the component pool for its index.
            var previousComponent = _components[index];
            _components[index] = replacement;
            if (replacement != null) {
                if (OnComponentReplaced != null) {
                    OnComponentReplaced(this, index, previousComponent, replacement);
                }
            } else {
                if (OnComponentRemoved != null) {
                    OnComponentRemoved(this, index, previousComponent);
                }
            }
        }

        public IComponent GetComponent(int index) {
            return _components[index];
        }

        public IComponent[] GetComponents() {
            var components = new List<IComponent>();
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    components.Add(_components[i]);
                }
            }
            return components.ToArray();
        }

        public bool HasComponent(int index) {
            return _components[index] != null;
        }

        public bool HasComponents(int[] indices) {
            for (int i = 0; i < indices.Length; i++) {
                if (_components[indices[i]] == null) {
                    return false;
                }
            }
            return true;
        }

        /// The generated Add/Replace methods ask for a fresh instance here.
        public T CreateComponent<T>(int index) where T : new() {
            // This is always a new instance, unlike Entitas, which first takes one from the
            // component pool for this index.
            return new T();
        }

        public void RemoveAllComponents() {
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] != null) {
                    replaceComponent(i, null);
                }
            }
        }

        public int retainCount { get { return _aerc.retainCount; } }

        public void Retain(object owner) {
            _aerc.Retain(owner);
        }

        public void Release(object owner) {
            // Releasing the last owner raises no event here, unlike Entitas, whose entity then
            // fires OnEntityReleased.
            _aerc.Release(owner);
        }

        /// Removes every component (the groups drop the entity), then the entity leaves its context.
        public void Destroy() {
            if (!_isEnabled) {
                throw new InvalidOperationException("Cannot destroy " + this + ": it is destroyed already");
            }
            RemoveAllComponents();
            if (OnDestroyEntity != null) {
                OnDestroyEntity(this);
            }
            _isEnabled = false;
            OnComponentAdded = null;
            OnComponentRemoved = null;
            OnComponentReplaced = null;
            OnDestroyEntity = null;
        }

        string ComponentName(int index) {
            if (_contextInfo != null && _contextInfo.componentNames != null && index >= 0 && index < _contextInfo.componentNames.Length) {
                return _contextInfo.componentNames[index];
            }
            return index.ToString();
        }

        public override string ToString() {
            // This gives only the creation index, unlike Entitas, which also shows the retain
            // count and the component names.
            return "Entity_" + _creationIndex;
        }
    }
}
