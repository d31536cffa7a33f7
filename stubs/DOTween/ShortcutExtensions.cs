// Replacement for DOTween, written from this game's calls: the shortcut extensions on Transform,
// the UI types and Slider, and the settings and control extensions on tweens.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localScale,
                p => target.localScale = Lerp(start, endValue, p)));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.position,
                p => target.position = Lerp(start, endValue, p)));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localPosition,
                p => target.localPosition = Lerp(start, endValue, p)));
        }

        // The one-axis moves change only that axis and leave the others as they are at each step.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localPosition.x,
                p =>
                {
                    Vector3 v = target.localPosition;
                    v.x = start + (endValue - start) * p;
                    target.localPosition = v;
                }));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.localPosition.y,
                p =>
                {
                    Vector3 v = target.localPosition;
                    v.y = start + (endValue - start) * p;
                    target.localPosition = v;
                }));
        }

        /// <summary>Shakes the local position around where it starts and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            Tweener t = new Tweener(target, duration,
                () =>
                {
                    start = target.localPosition;
                    // randomness is ignored here and each offset is drawn uniformly on every axis,
                    // unlike DOTween, where randomness (0 to 180) sets how random the shake is.
                    points = ShakePoints(duration, strength, vibrato, fadeOut);
                },
                p =>
                {
                    Vector3 v = Shake(points, p);
                    Vector3 pos = new Vector3(start.x + v.x, start.y + v.y, start.z + v.z);
                    if (snapping)
                        pos = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
                    target.localPosition = pos;
                });
            t.ease = Ease.Linear;
            return TweenManager.Add(t);
        }

        // Offsets from the start: one per shake, shrinking when fadeOut is set, the last one zero.
        internal static Vector3[] ShakePoints(float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            int count = Mathf.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[count + 1];
            for (int i = 0; i < count; i++)
            {
                float scale = fadeOut ? 1f - (float)i / count : 1f;
                points[i] = new Vector3(
                    UnityEngine.Random.Range(-1f, 1f) * strength.x * scale,
                    UnityEngine.Random.Range(-1f, 1f) * strength.y * scale,
                    UnityEngine.Random.Range(-1f, 1f) * strength.z * scale);
            }
            points[count] = Vector3.zero;
            return points;
        }

        // Position along the shake: from zero to the first offset, then from offset to offset.
        internal static Vector3 Shake(Vector3[] points, float p)
        {
            int segments = points.Length;
            float f = Mathf.Clamp01(p) * segments;
            int i = Mathf.Min((int)f, segments - 1);
            Vector3 from = i == 0 ? Vector3.zero : points[i - 1];
            return Lerp(from, points[i], f - i);
        }

        /// <summary>Kills the tweens made on this component; with complete, they jump to their end first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }
    }

    /// <summary>
    /// Only the UI shortcuts this game calls are here; DOTween's UI module also has others such as
    /// DOAnchorPos, DOSizeDelta and DOFillAmount.
    /// </summary>
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.alpha,
                p => target.alpha = start + (endValue - start) * p));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.color.a,
                p =>
                {
                    Color c = target.color;
                    c.a = start + (endValue - start) * p;
                    target.color = c;
                }));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = endValue;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.color,
                p => target.color = new Color(
                    start.r + (endValue.r - start.r) * p,
                    start.g + (endValue.g - start.g) * p,
                    start.b + (endValue.b - start.b) * p,
                    start.a + (endValue.a - start.a) * p)));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.anchoredPosition.y,
                p =>
                {
                    Vector2 v = target.anchoredPosition;
                    v.y = start + (endValue - start) * p;
                    target.anchoredPosition = v;
                }));
        }

        /// <summary>Shakes the anchored position around where it starts and ends back there.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector2 start = Vector2.zero;
            Vector3[] points = null;
            Tweener t = new Tweener(target, duration,
                () =>
                {
                    start = target.anchoredPosition;
                    // Here too randomness goes unused, unlike DOTween's DOShakeAnchorPos; the z
                    // strength is zero, so every offset stays in the anchored plane.
                    points = ShortcutExtensions.ShakePoints(duration, new Vector3(strength.x, strength.y, 0f), vibrato, fadeOut);
                },
                p =>
                {
                    Vector3 v = ShortcutExtensions.Shake(points, p);
                    Vector2 pos = new Vector2(start.x + v.x, start.y + v.y);
                    if (snapping)
                        pos = new Vector2(Mathf.Round(pos.x), Mathf.Round(pos.y));
                    target.anchoredPosition = pos;
                });
            t.ease = Ease.Linear;
            return TweenManager.Add(t);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return TweenManager.Add(new Tweener(target, duration,
                () => start = target.value,
                p =>
                {
                    float v = start + (endValue - start) * p;
                    target.value = snapping ? Mathf.Round(v) : v;
                }));
        }
    }

    /// <summary>
    /// Only OnComplete, SetLoops and SetEase are here; DOTween also has SetDelay, SetUpdate, SetId,
    /// SetAutoKill and other settings.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        /// <summary>loops -1 repeats forever; Yoyo plays every other loop backwards.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
                t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Only Kill and IsPlaying are here; DOTween's Play, Pause, Restart, Complete and other
        /// controls are not.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.KillTween(complete);
        }

        /// <summary>True while the tween runs; false once it is complete or killed.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
