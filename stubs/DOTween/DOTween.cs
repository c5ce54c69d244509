// Stand-in for DOTween (DG.Tweening): sequences, Transform tweens and paths that really move over
// the engine's scaled time. A hidden script, made on the first tween and kept across scene loads,
// advances every running tween in its Update; destroying it (the engine's world reset) drops them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D, TopDown2D }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        public static void Init()
        {
            EnsureDriver();
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        /// <summary>
        /// With complete, each running tween first jumps to its end and fires its OnComplete; a
        /// sequence completes its tweens but skips its callbacks. Then every tween is killed, those
        /// that the OnComplete callbacks made included (as DOTween's DespawnAll); tweens made after
        /// KillAll returns run.
        /// </summary>
        public static void KillAll(bool complete = false)
        {
            if (complete)
            {
                foreach (Tween t in new List<Tween>(tweens))
                {
                    if (!t.killed) t.Complete(false);
                }
            }
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            EnsureDriver();
            tweens.Add(tween);
            return tween;
        }

        private static void EnsureDriver()
        {
            if (driver != null) return;
            tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            driver = go.AddComponent<DOTweenComponent>();
            Object.DontDestroyOnLoad(go);
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.done || t.killed) continue;
                t.Step(deltaTime);
                if (t.done || t.killed) tweens.Remove(t);
            }
        }

        internal static void DriverDestroyed(DOTweenComponent component)
        {
            if (!ReferenceEquals(component, driver)) return;
            tweens.Clear();
            driver = null;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }

        void OnDestroy()
        {
            DOTween.DriverDestroyed(this);
        }
    }

    public class Tween
    {
        internal float delay;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool done;
        internal bool killed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;

        internal virtual bool TargetGone { get { return false; } }

        internal virtual void Begin()
        {
        }

        internal virtual void Apply(float t)
        {
        }

        /// <summary>
        /// Advances by deltaTime: returns the time left over once it has ended, else -1. A tween
        /// whose target is gone is killed silently but keeps its place in a sequence's timeline.
        /// </summary>
        internal virtual float Step(float deltaTime)
        {
            if (!ConsumeDelay(ref deltaTime)) return -1f;
            if (!killed && TargetGone) killed = true;
            if (!started && !killed)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                if (!killed) Apply(Eased(elapsed / duration));
                return -1f;
            }
            if (killed) done = true;
            else Complete(true);
            return elapsed - duration;
        }

        /// <summary>
        /// Jumps to the end value and fires OnComplete, once.
        /// </summary>
        internal virtual void Complete(bool callbacks)
        {
            if (done) return;
            done = true;
            if (killed || TargetGone)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(1f);
            if (onComplete != null) onComplete();
        }

        protected bool ConsumeDelay(ref float deltaTime)
        {
            if (delay <= 0f) return true;
            if (deltaTime < delay)
            {
                delay -= deltaTime;
                return false;
            }
            deltaTime -= delay;
            delay = 0f;
            return true;
        }

        private float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.OutQuad: return t * (2f - t);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Transform target;
        internal System.Func<Vector3> getter;
        internal System.Action<Vector3> setter;
        internal Vector3 startValue;
        internal Vector3 endValue;
        internal Vector3[] path;
        internal PathType pathType;
        internal int resolution;
        internal bool lookAt;
        private List<Vector3> points;
        private List<float> lengths;

        internal override bool TargetGone { get { return target == null; } }

        internal override void Begin()
        {
            startValue = getter();
            if (path == null) return;
            List<Vector3> nodes = new List<Vector3>();
            nodes.Add(startValue);
            nodes.AddRange(path);
            points = pathType == PathType.CatmullRom ? CatmullRom(nodes, System.Math.Max(1, resolution)) : nodes;
            lengths = new List<float>();
            float total = 0f;
            lengths.Add(0f);
            for (int i = 1; i < points.Count; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
                lengths.Add(total);
            }
        }

        internal override void Apply(float t)
        {
            if (path == null)
            {
                setter(startValue + (endValue - startValue) * t);
                return;
            }
            float total = lengths[lengths.Count - 1];
            if (total <= 0f || t >= 1f)
            {
                setter(points[points.Count - 1]);
                return;
            }
            float distance = Mathf.Max(0f, t) * total;
            int i = 1;
            while (i < points.Count - 1 && lengths[i] < distance) i++;
            float segment = lengths[i] - lengths[i - 1];
            float k = segment > 0f ? (distance - lengths[i - 1]) / segment : 1f;
            Vector3 from = points[i - 1];
            Vector3 to = points[i];
            setter(from + (to - from) * k);
            if (lookAt && segment > 0f)
            {
                target.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
            }
        }

        private static List<Vector3> CatmullRom(List<Vector3> p, int resolution)
        {
            List<Vector3> result = new List<Vector3>();
            result.Add(p[0]);
            for (int i = 0; i < p.Count - 1; i++)
            {
                Vector3 p0 = p[i > 0 ? i - 1 : i];
                Vector3 p1 = p[i];
                Vector3 p2 = p[i + 1];
                Vector3 p3 = p[i + 2 < p.Count ? i + 2 : i + 1];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = (float)s / resolution;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    result.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
                        + (3f * p1 - p0 - 3f * p2 + p3) * t3));
                }
            }
            return result;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();
        private int index;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            items.Add(new Tween { duration = interval });
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new CallbackTween { callback = callback });
            return this;
        }

        internal override float Step(float deltaTime)
        {
            if (!ConsumeDelay(ref deltaTime)) return -1f;
            while (index < items.Count)
            {
                deltaTime = items[index].Step(deltaTime);
                if (done || killed) return 0f;
                if (deltaTime < 0f) return -1f;
                index++;
            }
            Complete(true);
            return deltaTime;
        }

        internal override void Complete(bool callbacks)
        {
            if (done) return;
            done = true;
            for (; index < items.Count; index++) items[index].Complete(callbacks);
            if (onComplete != null) onComplete();
        }
    }

    internal class CallbackTween : Tween
    {
        internal TweenCallback callback;

        internal override float Step(float deltaTime)
        {
            Complete(true);
            return deltaTime;
        }

        internal override void Complete(bool callbacks)
        {
            if (done) return;
            done = true;
            if (callbacks && callback != null) callback();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// lookAhead, forwardDirection and up are ignored here, so the target only turns about z to
        /// face the current path segment; DOTween instead aims the target at a point that far ahead
        /// along the path.
        /// </summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            t.lookAt = true;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(Transform target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.Register(new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v.x;
                target.localPosition = p;
            }, new Vector3(endValue, 0f, 0f), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v.y;
                target.localPosition = p;
            }, new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// pathMode and color are ignored here; in DOTween, pathMode sets how a look-at path tween
        /// orients the target, and color tints the path gizmo drawn in the editor.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? color = null)
        {
            Tweener t = To(target, () => target.position, v => target.position = v, Vector3.zero, duration);
            t.path = path;
            t.pathType = pathType;
            t.resolution = resolution;
            return t;
        }
    }
}
