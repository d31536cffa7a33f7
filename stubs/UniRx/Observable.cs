// Replacement for UniRx, written from this game's calls: Observable.Timer and Interval on game time
// (Time.deltaTime, counted after each frame's Updates) and the Where operator.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>Pushes 0 once dueTime of game time has passed after Subscribe, then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
                GameTimeScheduler.Schedule(dueTime.TotalSeconds, -1, observer));
        }

        /// <summary>Pushes 0, 1, 2, ... each period of game time after Subscribe, until disposed.</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return new AnonymousObservable<long>(observer =>
                GameTimeScheduler.Schedule(period.TotalSeconds, period.TotalSeconds, observer));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(observer =>
                source.Subscribe(new ActionObserver<T>(
                    x => { if (predicate(x)) observer.OnNext(x); },
                    observer.OnError,
                    observer.OnCompleted)));
        }
    }

    /// <summary>The timers, counted down after each frame's Updates by Time.deltaTime.</summary>
    internal static class GameTimeScheduler
    {
        class Entry
        {
            public double due;
            public double period;   // below 0: fires once
            public double elapsed;
            public long count;
            public bool disposed;
            public IObserver<long> observer;
        }

        static readonly List<Entry> entries = new List<Entry>();

        static GameTimeScheduler()
        {
            EngineLoop.AfterUpdate += Update;
        }

        internal static IDisposable Schedule(double due, double period, IObserver<long> observer)
        {
            Entry e = new Entry { due = due, period = period, observer = observer };
            entries.Add(e);
            return new Disposable(() => e.disposed = true);
        }

        static void Update()
        {
            double dt = Time.deltaTime;
            foreach (Entry e in entries.ToArray())
            {
                if (e.disposed)
                    continue;
                e.elapsed += dt;
                if (e.elapsed + 1e-5 < e.due)
                    continue;
                try
                {
                    if (e.period < 0)
                    {
                        e.disposed = true;
                        e.observer.OnNext(e.count);
                        e.observer.OnCompleted();
                    }
                    else
                    {
                        e.elapsed -= e.due;
                        e.due = e.period;
                        e.observer.OnNext(e.count++);
                    }
                }
                catch (Exception ex)
                {
                    // Kept and printed like a script's exception; that subscription ends.
                    e.disposed = true;
                    PlayerLoopRunner.Report(ex);
                }
            }
            entries.RemoveAll(x => x.disposed);
        }
    }
}
