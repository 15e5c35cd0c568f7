// Stand-in for UnityEngine.AudioSource, Animator, ParticleSystem, Camera and Canvas: plain holders
// that record what the scripts asked of them. Nothing plays or renders. Unity does not run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plays a clip; records each Play.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Mute;

        /// <summary>How many times Play was called (not a Unity member).</summary>
        [NonSerialized] public int playCount;
        /// <summary>The clip at the last Play (not a Unity member).</summary>
        [NonSerialized] public AudioClip lastPlayed;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        public void Play()
        {
            playCount++;
            lastPlayed = m_Clip;
        }
    }

    /// <summary>Runs animations; records the triggers set.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;

        /// <summary>Every trigger set, in order (not a Unity member).</summary>
        [NonSerialized] public List<string> triggers = new List<string>();

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        /// <summary>The last trigger set, or null (not a Unity member).</summary>
        public string lastTrigger { get { return triggers.Count > 0 ? triggers[triggers.Count - 1] : null; } }

        /// <summary>Calls a trigger's clip makes, as its animation events would (not a Unity member).</summary>
        [NonSerialized] public Dictionary<string, Action> events = new Dictionary<string, Action>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (events.TryGetValue(name, out Action call))
            {
                call();
            }
        }
    }

    /// <summary>A particle effect; records Stop.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] bool m_Stopped;

        public bool isStopped { get { return m_Stopped; } }

        public void Stop()
        {
            m_Stopped = true;
        }
    }

    /// <summary>A camera; holds its viewport rect.</summary>
    public class Camera : Behaviour
    {
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
    }

    /// <summary>A UI canvas; layout is not computed, so ForceUpdateCanvases does nothing.</summary>
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }
}
