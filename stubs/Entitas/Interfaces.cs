// Replacement for Entitas, written from this game's calls: the component, entity, context and system interfaces and the event delegates.
using System.Collections.Generic;

namespace Entitas {

    public interface IComponent {
    }

    public delegate void EntityComponentChanged(IEntity entity, int index, IComponent component);
    public delegate void EntityComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent);
    public delegate void EntityEvent(IEntity entity);

    public delegate void GroupChanged<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent component) where TEntity : class, IEntity;
    public delegate void GroupUpdated<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent previousComponent, IComponent newComponent) where TEntity : class, IEntity;

    public interface IAERC {
        int retainCount { get; }
        void Retain(object owner);
        void Release(object owner);
    }

    /// <summary>
    /// This interface has fewer members than the IEntity of Entitas: for example, OnEntityReleased
    /// and OnDestroyEntity are not declared here.
    /// </summary>
    public interface IEntity : IAERC {
        event EntityComponentChanged OnComponentAdded;
        event EntityComponentChanged OnComponentRemoved;
        event EntityComponentReplaced OnComponentReplaced;

        int totalComponents { get; }
        int creationIndex { get; }
        bool isEnabled { get; }

        void AddComponent(int index, IComponent component);
        void RemoveComponent(int index);
        void ReplaceComponent(int index, IComponent component);
        IComponent GetComponent(int index);
        IComponent[] GetComponents();
        bool HasComponent(int index);
        bool HasComponents(int[] indices);
        void Destroy();
    }

    public interface IContext {
        int totalComponents { get; }
        int count { get; }
        ContextInfo contextInfo { get; }
        void DestroyAllEntities();
        void Reset();
    }

    /// <summary>
    /// Unlike Entitas, this interface declares no context events such as OnEntityCreated or
    /// OnGroupCreated.
    /// </summary>
    public interface IContext<TEntity> : IContext where TEntity : class, IEntity {
        TEntity CreateEntity();
        TEntity[] GetEntities();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }

    public interface IContexts {
        IContext[] allContexts { get; }
    }

    public interface IMatcher<TEntity> where TEntity : class, IEntity {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface IAllOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity {
    }

    public interface IGroup {
        int count { get; }
    }

    public interface IGroup<TEntity> : IGroup, IEnumerable<TEntity> where TEntity : class, IEntity {
        event GroupChanged<TEntity> OnEntityAdded;
        event GroupChanged<TEntity> OnEntityRemoved;
        event GroupUpdated<TEntity> OnEntityUpdated;

        IMatcher<TEntity> matcher { get; }
        TEntity[] GetEntities();
        TEntity GetSingleEntity();
    }

    public enum GroupEvent : byte {
        Added,
        Removed,
        AddedOrRemoved
    }

    public interface ICollector {
        int count { get; }
        void Activate();
        void Deactivate();
        void ClearCollectedEntities();
    }

    public interface ICollector<TEntity> : ICollector where TEntity : class, IEntity {
        HashSet<TEntity> collectedEntities { get; }
    }

    public interface ISystem {
    }

    public interface IInitializeSystem : ISystem {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem {
        void Execute();
    }

    public interface ICleanupSystem : ISystem {
        void Cleanup();
    }

    public interface ITearDownSystem : ISystem {
        void TearDown();
    }

    public interface IReactiveSystem : IExecuteSystem {
        void Activate();
        void Deactivate();
        void Clear();
    }
}
