// Stand-in for DOTween (DG.Tweening), the tweening plug-in: tweens that really run each frame, in
// scaled time, and DOTweenAnimation, the scene-side animation that the scenes (stubs/Scenes.cs) hold
// with its start and end events. Only the members that the scripts and the scenes use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { CatmullRom }

    public enum PathMode { Full3D }

    /// <summary>
    /// Only these two eases exist in this stub; DOTween offers many more.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public class Tween
    {
        internal readonly Object target;
        internal readonly float duration;
        internal float elapsed;
        internal bool relative, started, done;
        internal Ease ease = Ease.OutQuad;
        internal System.Action begin, complete;
        internal System.Action<float> apply;

        internal Tween(Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T tween) where T : Tween
        {
            tween.relative = true;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves along the waypoints at an even speed; the stand-in draws straight lines between them.</summary>
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // pathMode and resolution go unused in this stub; DOTween uses resolution to sample
            // its curved path.
            Vector3[] points = null;
            Tween tween = new Tween(target, duration);
            tween.begin = () =>
            {
                Vector3 start = target.position;
                points = new[] { start }.Concat(path.Select(p => tween.relative ? start + p : p)).ToArray();
            };
            tween.apply = progress => target.position = PointAt(points, progress);
            return DOTween.Add(tween);
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0;
            Tween tween = new Tween(target, duration);
            tween.begin = () => from = target.color.a;
            tween.apply = progress =>
            {
                Color color = target.color;
                color.a = from + (endValue - from) * progress;
                target.color = color;
            };
            return DOTween.Add(tween);
        }

        static Vector3 PointAt(Vector3[] points, float progress)
        {
            float along = 0;
            for (int i = 1; i < points.Length; i++)
            {
                along += Vector3.Distance(points[i - 1], points[i]);
            }
            along *= progress;
            for (int i = 1; i < points.Length; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (along <= length || i == points.Length - 1)
                {
                    return Vector3.Lerp(points[i - 1], points[i], length > 0 ? System.Math.Min(1, along / length) : 1);
                }
                along -= length;
            }
            return points[0];
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static Tween Add(Tween tween)
        {
            running.Add(tween);
            return tween;
        }

        /// <summary>Plays the scene animations on the target object that have not played yet.</summary>
        public static int Play(object target)
        {
            return Play(target, null);
        }

        public static int Play(object target, object id)
        {
            List<DOTweenAnimation> animations = Animations(target).Where(a => id == null || a.id == id.ToString()).ToList();
            animations.ForEach(a => a.Play(false));
            // The count also includes animations that have already played, which Play(false)
            // leaves alone; DOTween's Play counts only the tweens it actually starts.
            return animations.Count;
        }

        /// <summary>Plays the target object's scene animations again from their start.</summary>
        public static int Restart(object target, bool includeDelay)
        {
            // includeDelay is ignored because these animations have no delay; DOTween's Restart
            // uses it to decide whether a tween's delay is replayed.
            List<DOTweenAnimation> animations = Animations(target).ToList();
            animations.ForEach(a => a.Play(true));
            return animations.Count;
        }

        static IEnumerable<DOTweenAnimation> Animations(object target)
        {
            GameObject go = target as GameObject;
            return go == null ? Enumerable.Empty<DOTweenAnimation>() : go.components.OfType<DOTweenAnimation>().Where(a => !a.destroyed);
        }

        /// <summary>One frame: a tween whose target is gone is killed.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in running.ToList())
            {
                if (tween.done || tween.target == null)
                {
                    tween.done = true;
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.begin?.Invoke();
                }
                tween.elapsed += deltaTime;
                float progress = tween.duration > 0 ? System.Math.Min(1, tween.elapsed / tween.duration) : 1;
                tween.apply?.Invoke(tween.ease == Ease.OutQuad ? 1 - (1 - progress) * (1 - progress) : progress);
                if (progress >= 1)
                {
                    tween.done = true;
                    tween.complete?.Invoke();
                }
            }
            running.RemoveAll(t => t.done);
        }
    }

    /// <summary>
    /// An animation set up in the scene: moves its object to endValue over duration, calling onStart
    /// and onComplete; autoPlay plays it when the scene starts, else DOTween.Play does.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1;
        public bool autoPlay = true;
        public Vector3 endValue;
        public System.Action onStart, onComplete;
        Vector3? from;
        Tween tween;

        void Start()
        {
            if (autoPlay)
            {
                Play(false);
            }
        }

        internal void Play(bool restart)
        {
            if (tween != null && !restart)
            {
                return;
            }
            if (tween != null)
            {
                tween.done = true;
            }
            Vector3 start = (from = from ?? transform.position).Value;
            tween = DOTween.Add(new Tween(this, duration));
            tween.begin = () =>
            {
                transform.position = start;
                onStart?.Invoke();
            };
            tween.apply = progress => transform.position = Vector3.Lerp(start, endValue, progress);
            tween.complete = () => onComplete?.Invoke();
        }
    }
}
