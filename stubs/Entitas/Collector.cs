// Replacement for Entitas, written from this game's calls: Collector<T>, which gathers the entities that enter (or leave) a group until it is cleared.
using System.Collections.Generic;

namespace Entitas {

    public class Collector<TEntity> : ICollector<TEntity> where TEntity : class, IEntity {

        readonly HashSet<TEntity> _collectedEntities = new HashSet<TEntity>();
        readonly IGroup<TEntity> _group;
        readonly GroupEvent _groupEvent;
        readonly GroupChanged<TEntity> _addEntityCache;

        public Collector(IGroup<TEntity> group, GroupEvent groupEvent) {
            _group = group;
            _groupEvent = groupEvent;
            _addEntityCache = addEntity;
            Activate();
        }

        public HashSet<TEntity> collectedEntities { get { return _collectedEntities; } }
        public int count { get { return _collectedEntities.Count; } }

        public void Activate() {
            // Deactivate here also clears the collected entities, so Activate starts empty, unlike
            // Entitas, whose Activate only resubscribes and keeps what was already collected.
            Deactivate();
            if (_groupEvent == GroupEvent.Added || _groupEvent == GroupEvent.AddedOrRemoved) {
                _group.OnEntityAdded += _addEntityCache;
            }
            if (_groupEvent == GroupEvent.Removed || _groupEvent == GroupEvent.AddedOrRemoved) {
                _group.OnEntityRemoved += _addEntityCache;
            }
        }

        public void Deactivate() {
            _group.OnEntityAdded -= _addEntityCache;
            _group.OnEntityRemoved -= _addEntityCache;
            ClearCollectedEntities();
        }

        public void ClearCollectedEntities() {
            foreach (var entity in _collectedEntities) {
                entity.Release(this);
            }
            _collectedEntities.Clear();
        }

        void addEntity(IGroup<TEntity> group, TEntity entity, int index, IComponent component) {
            if (_collectedEntities.Add(entity)) {
                entity.Retain(this);
            }
        }
    }

    public static class CollectorContextExtension {

        /// A collector of the entities added to (or updated in) the context's group for the matcher.
        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : class, IEntity {
            return new Collector<TEntity>(context.GetGroup(matcher), GroupEvent.Added);
        }
    }
}
