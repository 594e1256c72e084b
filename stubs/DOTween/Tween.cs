// Stand-in for the DOTween tweening package (namespace DG.Tweening): tweens that advance once a frame
// by scaled time (UnityEngine.Engine.frameUpdate), with the eases the scripts name. Not the real package.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    // The eases the scripts name. A tween that is given none uses OutQuad.
    public enum Ease
    {
        OutSine,
        OutQuad,
        OutCubic,
        OutQuart,
        OutQuint,
        OutExpo,
        OutCirc,
        OutBack
    }

    // One running tween. It takes its start value on its first step, which is the first frame after
    // the one it was made in, and ends (running OnComplete) once its duration of scaled time has passed.
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool alive = true;
        internal int createdFrame;
        private double elapsed;
        private Action<float> apply;

        // Reads the start value and returns what sets the value for an eased progress (0 start, 1 end).
        internal abstract Action<float> Begin();

        // Advances by dt seconds; at the end it leaves the list and runs OnComplete.
        internal void Step(float dt)
        {
            if (hasTarget && target == null)
            {
                // Its target was destroyed: the tween stops without completing.
                DOTween.Remove(this);
                return;
            }

            bool done;
            try
            {
                if (apply == null)
                {
                    apply = Begin();
                }

                elapsed += dt;
                done = duration <= 0f || elapsed >= duration - 1e-6;
                float t = done ? 1f : (float)(elapsed / duration);
                apply(EaseCurves.Evaluate(ease, t));
            }
            catch (Exception e)
            {
                // Safe mode: a getter or setter that throws (its object is gone) stops the tween.
                Debug.LogWarning("DOTween: a tween was stopped because its getter or setter threw: " + e.Message);
                DOTween.Remove(this);
                return;
            }

            if (done)
            {
                DOTween.Remove(this);
                if (onComplete != null)
                {
                    // As in safe mode, a callback that throws is logged and the other tweens go on.
                    try
                    {
                        onComplete();
                    }
                    catch (Exception e)
                    {
                        Engine.LogException(e);
                    }
                }
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.begin = begin;
        }

        internal override Action<float> Begin()
        {
            return begin();
        }
    }

    internal static class EaseCurves
    {
        // t runs from 0 to 1; the result is 0 at the start and 1 at the end.
        internal static float Evaluate(Ease ease, float t)
        {
            double u = 1.0 - t;
            switch (ease)
            {
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                case Ease.OutQuad:
                    return (float)(1.0 - u * u);
                case Ease.OutCubic:
                    return (float)(1.0 - u * u * u);
                case Ease.OutQuart:
                    return (float)(1.0 - u * u * u * u);
                case Ease.OutQuint:
                    return (float)(1.0 - u * u * u * u * u);
                case Ease.OutExpo:
                    return t >= 1f ? 1f : (float)(1.0 - Math.Pow(2.0, -10.0 * t));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1.0 - u * u);
                case Ease.OutBack:
                {
                    // Overshoots the end by about 10% before settling.
                    const double s = 1.70158;
                    double v = t - 1.0;
                    return (float)(v * v * ((s + 1.0) * v + s) + 1.0);
                }
                default:
                    return t;
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.frameUpdate += Update;
            Engine.reset += Clear;
        }

        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        // Tweens a rotation through its Euler angles, from the getter's angles to endValue, so an end
        // angle several turns away spins that many turns.
        public static Tweener To(Core.DOGetter<Quaternion> getter, Core.DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener(null, duration, () =>
            {
                Vector3 from = getter().eulerAngles;
                return e => setter(Quaternion.Euler(new Vector3(
                    from.x + (endValue.x - from.x) * e,
                    from.y + (endValue.y - from.y) * e,
                    from.z + (endValue.z - from.z) * e)));
            }));
        }

        internal static Tweener Add(Tweener tween)
        {
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tween.alive = false;
            tweens.Remove(tween);
        }

        // Stops (without completing) every tween on that target; returns how many.
        internal static int KillTarget(UnityEngine.Object target)
        {
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.hasTarget && ReferenceEquals(tween.target, target))
                {
                    Remove(tween);
                    killed++;
                }
            }

            return killed;
        }

        // Tweens made during this frame first move on the next one.
        private static void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.alive && tween.createdFrame != frame)
                {
                    tween.Step(dt);
                }
            }
        }

        private static void Clear()
        {
            foreach (Tween tween in tweens)
            {
                tween.alive = false;
            }

            tweens.Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
