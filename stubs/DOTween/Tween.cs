// Replacement for DOTween, written from this game's calls: tweens, their settings and the per-frame
// update that advances them by game time and writes the real values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Only four curves are here, while DOTween's Ease has many more; Unset falls to Evaluate's
    /// OutQuad case.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutSine
    }

    /// <summary>
    /// Holds only duration, ease, loops, loop type and a completion callback; DOTween tweens also
    /// carry a delay, their own timescale, an id, a paused state and more callbacks.
    /// </summary>
    public abstract class Tween
    {
        // The object the tween was made on (its DOKill key); a destroyed target stops the tween.
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;

        internal bool active = true;
        bool started;
        float elapsed;
        int completedLoops;

        /// <summary>Takes the start values: runs on the tween's first update, as DOTween does.</summary>
        internal abstract void Startup();
        /// <summary>Writes the value at the eased position (0 = start, 1 = end).</summary>
        internal abstract void Apply(float easedPosition);

        internal bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            bool finite = loops >= 0;
            int lastLoop = loops <= 1 ? 0 : loops - 1;
            if (duration > 0f)
            {
                while (elapsed >= duration && (!finite || completedLoops < lastLoop))
                {
                    elapsed -= duration;
                    completedLoops++;
                }
            }
            bool finished = finite && completedLoops >= lastLoop && (duration <= 0f || elapsed >= duration - 1e-5f);
            float position = finished || duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
                position = 1f - position;
            Apply(Evaluate(ease, position));
            if (finished)
            {
                active = false;
                if (onComplete != null)
                    onComplete();
            }
        }

        internal void KillTween(bool complete)
        {
            if (!active)
                return;
            active = false;
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                // An infinite or yoyo-ing tween ends where its last loop would end.
                bool back = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
                Apply(back ? 0f : 1f);
                if (onComplete != null)
                    onComplete();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI * 0.5);
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() { if (startup != null) startup(); }
        internal override void Apply(float easedPosition) { apply(easedPosition); }
    }

    /// <summary>The running tweens, advanced after each frame's Updates by Time.deltaTime.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.AfterUpdate += Update;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal static List<Tween> All { get { return tweens; } }

        static void Update()
        {
            float dt = Time.deltaTime;
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (!t.active)
                    continue;
                // Safe mode: a tween whose target was destroyed is killed quietly.
                if (t.TargetGone())
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Advance(dt);
                }
                catch (Exception e)
                {
                    // Kept and printed like a script's exception; that tween ends.
                    t.active = false;
                    PlayerLoopRunner.Report(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    /// <summary>
    /// Offers only To for float and Vector2, plus KillAll. Killing by target is internal here and
    /// reached through DOKill, whereas DOTween's Kill(target) is public.
    /// </summary>
    public static class DOTween
    {
        public static Tweener To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(null, duration,
                () => start = getter(),
                p => setter(start + (endValue - start) * p)));
        }

        public static Tweener To(Core.DOGetter<Vector2> getter, Core.DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 start = Vector2.zero;
            return TweenManager.Add(new Tweener(null, duration,
                () => start = getter(),
                p => setter(new Vector2(start.x + (endValue.x - start.x) * p, start.y + (endValue.y - start.y) * p))));
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.All.ToArray())
            {
                if (!t.active)
                    continue;
                t.KillTween(complete);
                n++;
            }
            return n;
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in TweenManager.All.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target))
                    continue;
                t.KillTween(complete);
                n++;
            }
            return n;
        }
    }
}
