// Replacement for Entitas, written from this game's calls: Context<T>, which creates and destroys entities and keeps one group per matcher in step with them.
using System;
using System.Collections.Generic;

namespace Entitas {

    public class Context<TEntity> : IContext<TEntity> where TEntity : Entity, new() {

        readonly int _totalComponents;
        readonly int _startCreationIndex;
        readonly ContextInfo _contextInfo;
        readonly Func<IEntity, IAERC> _aercFactory;

        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        TEntity[] _entitiesCache;
        int _creationIndex;

        readonly Dictionary<IMatcher<TEntity>, IGroup<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, IGroup<TEntity>>();
        readonly List<Group<TEntity>>[] _groupsForIndex;

        readonly EntityComponentChanged _cachedEntityChanged;
        readonly EntityComponentReplaced _cachedComponentReplaced;
        readonly EntityEvent _cachedDestroyEntity;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory) {
            if (contextInfo != null && contextInfo.componentNames.Length != totalComponents) {
                throw new ArgumentException("Context " + contextInfo.name + " has " + totalComponents
                    + " components but its ContextInfo names " + contextInfo.componentNames.Length);
            }
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;
            _creationIndex = startCreationIndex;
            _contextInfo = contextInfo;
            _aercFactory = aercFactory;
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
            _cachedEntityChanged = updateGroupsComponentAddedOrRemoved;
            _cachedComponentReplaced = updateGroupsComponentReplaced;
            _cachedDestroyEntity = onDestroyEntity;
        }

        public int totalComponents { get { return _totalComponents; } }
        public int count { get { return _entities.Count; } }
        public ContextInfo contextInfo { get { return _contextInfo; } }

        public TEntity CreateEntity() {
            // Every call builds a new entity, and the context does not retain it, unlike Entitas,
            // which reuses destroyed entities from a pool and retains each new one with the
            // context as owner.
            var entity = new TEntity();
            entity.Initialize(_creationIndex++, _totalComponents, _contextInfo, _aercFactory != null ? _aercFactory(entity) : null);
            _entities.Add(entity);
            _entitiesCache = null;
            entity.OnComponentAdded += _cachedEntityChanged;
            entity.OnComponentRemoved += _cachedEntityChanged;
            entity.OnComponentReplaced += _cachedComponentReplaced;
            entity.OnDestroyEntity += _cachedDestroyEntity;
            return entity;
        }

        public void DestroyAllEntities() {
            var entities = GetEntities();
            for (int i = 0; i < entities.Length; i++) {
                if (entities[i].isEnabled) {
                    entities[i].Destroy();
                }
            }
            // No check follows for entities still retained by other owners, whereas Entitas throws
            // here if any remain.
            _entities.Clear();
            _entitiesCache = null;
        }

        public bool HasEntity(TEntity entity) {
            return _entities.Contains(entity);
        }

        public TEntity[] GetEntities() {
            if (_entitiesCache == null) {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }
            return _entitiesCache;
        }

        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher) {
            IGroup<TEntity> existing;
            if (_groups.TryGetValue(matcher, out existing)) {
                return existing;
            }
            var group = new Group<TEntity>(matcher);
            var entities = GetEntities();
            for (int i = 0; i < entities.Length; i++) {
                group.HandleEntitySilently(entities[i]);
            }
            _groups.Add(matcher, group);
            var indices = matcher.indices;
            for (int i = 0; i < indices.Length; i++) {
                var index = indices[i];
                if (_groupsForIndex[index] == null) {
                    _groupsForIndex[index] = new List<Group<TEntity>>();
                }
                _groupsForIndex[index].Add(group);
            }
            return group;
        }

        public void ResetCreationIndex() {
            _creationIndex = _startCreationIndex;
        }

        public void Reset() {
            DestroyAllEntities();
            ResetCreationIndex();
        }

        void updateGroupsComponentAddedOrRemoved(IEntity entity, int index, IComponent component) {
            var groups = _groupsForIndex[index];
            if (groups == null) {
                return;
            }
            var tEntity = (TEntity)entity;
            // Every group takes the change first, then the events run, so handlers see all groups in step.
            var count = groups.Count;
            var changes = new GroupChanged<TEntity>[count];
            var changed = new Group<TEntity>[count];
            for (int i = 0; i < count; i++) {
                changed[i] = groups[i];
                changes[i] = groups[i].HandleEntity(tEntity);
            }
            for (int i = 0; i < count; i++) {
                if (changes[i] != null) {
                    changes[i](changed[i], tEntity, index, component);
                }
            }
        }

        void updateGroupsComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
            var groups = _groupsForIndex[index];
            if (groups == null) {
                return;
            }
            var tEntity = (TEntity)entity;
            var snapshot = groups.ToArray();
            for (int i = 0; i < snapshot.Length; i++) {
                snapshot[i].UpdateEntity(tEntity, index, previousComponent, newComponent);
            }
        }

        void onDestroyEntity(IEntity entity) {
            // The entity is only dropped from the set, unlike Entitas, which releases the
            // context's hold and keeps the entity for reuse once no owner retains it.
            _entities.Remove((TEntity)entity);
            _entitiesCache = null;
        }

        public override string ToString() {
            return _contextInfo != null ? _contextInfo.name : GetType().Name;
        }
    }
}
