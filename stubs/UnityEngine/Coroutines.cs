// Stand-in for the Unity engine (UnityEngine): the coroutine handle and the yield instructions that the
// frame loop in Engine understands. Not the real engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            Frame,
            Seconds,
            EndOfFrame,
            Custom
        }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool finished;
        internal Wait wait;
        internal object waitObject;
        internal int resumeFrame;
        internal double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }
    }

    /// <summary>Waits this many scaled seconds: it does not count while Time.timeScale is 0.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the frame, after the other coroutines and frame callbacks.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A wait that lasts while keepWaiting is true; polled once a frame.</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>Waits this many unscaled seconds.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                    until = Time.unscaledTimeD + waitTime;
                if (Time.unscaledTimeD >= until - 1e-6)
                {
                    until = -1;
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>Waits until the condition is true.</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }
}
