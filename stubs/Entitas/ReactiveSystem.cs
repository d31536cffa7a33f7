// Replacement for Entitas, written from this game's calls: ReactiveSystem<T>, which runs on the entities its trigger collected since its last run that pass its Filter.
using System.Collections.Generic;

namespace Entitas {

    /// <summary>
    /// There is no finalizer here, unlike Entitas, whose ReactiveSystem deactivates its collector
    /// when finalized.
    /// </summary>
    public abstract class ReactiveSystem<TEntity> : IReactiveSystem where TEntity : class, IEntity {

        readonly ICollector<TEntity> _collector;
        readonly List<TEntity> _buffer = new List<TEntity>();

        protected ReactiveSystem(IContext<TEntity> context) {
            _collector = GetTrigger(context);
        }

        protected ReactiveSystem(ICollector<TEntity> collector) {
            _collector = collector;
        }

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        public void Activate() {
            _collector.Activate();
        }

        public void Deactivate() {
            _collector.Deactivate();
        }

        public void Clear() {
            _collector.ClearCollectedEntities();
        }

        public void Execute() {
            if (_collector.count == 0) {
                return;
            }
            foreach (var entity in _collector.collectedEntities) {
                if (Filter(entity)) {
                    entity.Retain(this);
                    _buffer.Add(entity);
                }
            }
            _collector.ClearCollectedEntities();
            if (_buffer.Count != 0) {
                try {
                    Execute(_buffer);
                } finally {
                    for (int i = 0; i < _buffer.Count; i++) {
                        _buffer[i].Release(this);
                    }
                    _buffer.Clear();
                }
            }
        }

        public override string ToString() {
            return GetType().Name;
        }
    }
}
