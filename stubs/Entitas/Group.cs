// Replacement for Entitas, written from this game's calls: Group<T>, the entities of a context that match a matcher, kept in step by the context.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Entitas {

    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity {

        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;
        public event GroupUpdated<TEntity> OnEntityUpdated;

        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;

        public Group(IMatcher<TEntity> matcher) {
            _matcher = matcher;
        }

        public int count { get { return _entities.Count; } }
        public IMatcher<TEntity> matcher { get { return _matcher; } }

        /// Adds or removes the entity as it now matches or not, without events.
        public void HandleEntitySilently(TEntity entity) {
            if (_matcher.Matches(entity)) {
                addEntity(entity);
            } else {
                removeEntity(entity);
            }
        }

        /// Updates membership and returns the event to raise, or null if nothing changed.
        public GroupChanged<TEntity> HandleEntity(TEntity entity) {
            if (_matcher.Matches(entity)) {
                return addEntity(entity) ? OnEntityAdded : null;
            }
            return removeEntity(entity) ? OnEntityRemoved : null;
        }

        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
            if (_entities.Contains(entity)) {
                if (OnEntityRemoved != null) {
                    OnEntityRemoved(this, entity, index, previousComponent);
                }
                if (OnEntityAdded != null) {
                    OnEntityAdded(this, entity, index, newComponent);
                }
                if (OnEntityUpdated != null) {
                    OnEntityUpdated(this, entity, index, previousComponent, newComponent);
                }
            }
        }

        bool addEntity(TEntity entity) {
            if (_entities.Add(entity)) {
                _entitiesCache = null;
                return true;
            }
            return false;
        }

        bool removeEntity(TEntity entity) {
            if (_entities.Remove(entity)) {
                _entitiesCache = null;
                return true;
            }
            return false;
        }

        public TEntity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        /// Null when no entity matches, the entity when one does; more than one is an error.
        public TEntity GetSingleEntity() {
            int c = _entities.Count;
            if (c == 0) {
                return null;
            }
            if (c > 1) {
                throw new InvalidOperationException("Group " + _matcher + " has " + c + " entities, expected a single one");
            }
            return GetEntities()[0];
        }

        public IEnumerator<TEntity> GetEnumerator() {
            return ((IEnumerable<TEntity>)GetEntities()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public override string ToString() {
            return "Group(" + _matcher + ")";
        }
    }
}
