// Part of the stand-in for the Unity engine (Unity does not run here): coroutine handles, the
// yield instructions and the frame clock.
using System.Collections;

namespace UnityEngine
{
    /// <summary>The base of the objects a coroutine can yield to wait.</summary>
    public class YieldInstruction { }

    /// <summary>A running coroutine, as StartCoroutine returns it.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal double resumeAt;
        internal int lastFrame;
    }

    /// <summary>Resumes the coroutine once this much game time has passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes the coroutine at the end of the frame, after every Update.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>The frame clock the Host advances.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
