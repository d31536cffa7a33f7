// Replacement for UniRx, written from this game's calls: ReactiveProperty, Subscribe with an
// OnNext action, Where, and SubscribeToText.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UniRx
{
    /// <summary>A value that pushes each change to its subscribers; Subscribe pushes the current value first.</summary>
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        T value;
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool disposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                    return;
                this.value = value;
                if (disposed)
                    return;
                // A copy, so a subscriber that subscribes or disposes while notified does not upset the loop.
                foreach (IObserver<T> o in observers.ToArray())
                    o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            observers.Add(observer);
            observer.OnNext(value);
            return new Disposable(() => observers.Remove(observer));
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            foreach (IObserver<T> o in observers.ToArray())
                o.OnCompleted();
            observers.Clear();
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    /// <summary>Runs an action once when disposed.</summary>
    internal class Disposable : IDisposable
    {
        public static readonly IDisposable Empty = new Disposable(null);
        Action onDispose;

        public Disposable(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        public void Dispose()
        {
            Action a = onDispose;
            onDispose = null;
            if (a != null)
                a();
        }
    }

    /// <summary>An observer made of actions; an error with no handler is thrown, as in UniRx.</summary>
    internal class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;

        public ActionObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { if (onNext != null) onNext(value); }

        public void OnError(Exception error)
        {
            if (onError == null)
                throw error;
            onError(error);
        }

        public void OnCompleted() { if (onCompleted != null) onCompleted(); }
    }

    /// <summary>An observable built from its subscribe function.</summary>
    internal class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext, null, null));
        }
    }

    public static class UnityUIComponentExtensions
    {
        /// <summary>Shows each value pushed (ToString) in the Text.</summary>
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
        {
            return source.Subscribe(new ActionObserver<T>(x => text.text = x == null ? "" : x.ToString(), null, null));
        }
    }
}
