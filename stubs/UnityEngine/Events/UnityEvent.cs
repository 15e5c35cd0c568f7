// Stand-in for UnityEngine.Events: UnityEvent with persistent calls (the inspector's, added by the
// host with AddPersistentListener, copied by Instantiate) and runtime listeners (not copied).
// Unity does not run here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2,
    }

    /// <summary>A listener set in the inspector: a method of a target object, called by name.</summary>
    [Serializable]
    class PersistentCall
    {
        [SerializeField] Object m_Target;
        [SerializeField] string m_MethodName;
        [SerializeField] UnityEventCallState m_CallState = UnityEventCallState.RuntimeOnly;

        public Object target { get { return m_Target; } }
        public string methodName { get { return m_MethodName; } }
        public UnityEventCallState callState { get { return m_CallState; } set { m_CallState = value; } }

        public PersistentCall()
        {
        }

        public PersistentCall(Object target, string methodName)
        {
            m_Target = target;
            m_MethodName = methodName;
        }
    }

    /// <summary>The persistent and runtime listeners of an event.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_RuntimeCalls;

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            m_PersistentCalls[index].callState = state;
        }

        /// <summary>Host side (not a Unity API): adds an inspector listener; the delegate's target must be a UnityEngine.Object.</summary>
        protected void AddPersistent(Delegate call)
        {
            m_PersistentCalls.Add(new PersistentCall((Object)call.Target, call.Method.Name));
        }

        protected void AddRuntime(Delegate call)
        {
            if (m_RuntimeCalls == null)
            {
                m_RuntimeCalls = new List<Delegate>();
            }
            m_RuntimeCalls.Add(call);
        }

        protected void RemoveRuntime(Delegate call)
        {
            if (m_RuntimeCalls != null)
            {
                m_RuntimeCalls.RemoveAll(d => d.Equals(call));
            }
        }

        /// <summary>Calls the live persistent calls that are not Off, then the runtime listeners of live (or non-engine) targets, as Unity skips destroyed ones; a listener's exception goes to Host.Errors.</summary>
        protected void InvokeAll(object[] args, Type[] types)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.callState != UnityEventCallState.Off && call.target != null)
                {
                    Report(() => FindMethod(call.target.GetType(), call.methodName, types).Invoke(call.target, args));
                }
            }
            if (m_RuntimeCalls != null)
            {
                foreach (Delegate d in m_RuntimeCalls.ToArray())
                {
                    if (!(d.Target is Object target) || target != null)
                    {
                        Report(() => d.DynamicInvoke(args));
                    }
                }
            }
        }

        static MethodInfo FindMethod(Type type, string name, Type[] types)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (method != null)
                {
                    return method;
                }
            }
            throw new MissingMethodException(name);
        }

        static void Report(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Host.Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }
    }

    /// <summary>An event without arguments.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddRuntime(call); }
        public void RemoveListener(UnityAction call) { RemoveRuntime(call); }
        public void AddPersistentListener(UnityAction call) { AddPersistent(call); }

        public void Invoke()
        {
            InvokeAll(new object[0], Type.EmptyTypes);
        }
    }

    /// <summary>An event with one argument.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddRuntime(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveRuntime(call); }
        public void AddPersistentListener(UnityAction<T0> call) { AddPersistent(call); }

        public void Invoke(T0 arg0)
        {
            InvokeAll(new object[] { arg0 }, new Type[] { typeof(T0) });
        }
    }
}
