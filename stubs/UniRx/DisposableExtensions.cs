// Replacement for UniRx, written from this game's calls: AddTo, which disposes a subscription when
// the component's game object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component gameComponent) where T : IDisposable
        {
            ObservableDestroyTrigger trigger = gameComponent.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
                trigger = gameComponent.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }

    /// <summary>Disposes what AddTo handed it when its game object is destroyed.</summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();

        void OnDestroy()
        {
            foreach (IDisposable d in disposables)
                d.Dispose();
            disposables.Clear();
        }
    }
}
