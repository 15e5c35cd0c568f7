// Part of the stand-in for the Unity engine (Unity does not run here): components, behaviours and
// the MonoBehaviour scripts derive from.
using System.Collections;

namespace UnityEngine
{
    /// <summary>A part attached to a game object.</summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    /// <summary>The base of every script: gets Awake, Start, Update and OnDestroy from the Host, runs Invoke and coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool hostAwoken;
        internal bool hostStarted;

        /// <summary>Calls the named method after `time` seconds, even while the object is inactive.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.AddTimer(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.AddTimer(this, methodName, time, repeatRate);
        }

        /// <summary>Runs the routine to its first yield now, and on from there each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }
}
