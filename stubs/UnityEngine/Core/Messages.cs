// Stand-in for the Unity engine: finding and calling the message methods of scripts by reflection
// (lifecycle messages cached per type, SendMessage/BroadcastMessage, StartCoroutine by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageSet
    {
        internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        internal MethodInfo OnApplicationQuit, OnApplicationPause, OnApplicationFocus;
    }

    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, MessageSet> s_Sets = new Dictionary<Type, MessageSet>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Named = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        internal static MessageSet Of(Component c)
        {
            Type t = c.GetType();
            MessageSet set;
            if (s_Sets.TryGetValue(t, out set)) return set;
            set = new MessageSet();
            set.Awake = Find(t, "Awake", 0);
            set.OnEnable = Find(t, "OnEnable", 0);
            set.Start = Find(t, "Start", 0);
            set.Update = Find(t, "Update", 0);
            set.LateUpdate = Find(t, "LateUpdate", 0);
            set.FixedUpdate = Find(t, "FixedUpdate", 0);
            set.OnDisable = Find(t, "OnDisable", 0);
            set.OnDestroy = Find(t, "OnDestroy", 0);
            set.OnApplicationQuit = Find(t, "OnApplicationQuit", 0);
            set.OnApplicationPause = Find(t, "OnApplicationPause", 1) ?? Find(t, "OnApplicationPause", 0);
            set.OnApplicationFocus = Find(t, "OnApplicationFocus", 1) ?? Find(t, "OnApplicationFocus", 0);
            s_Sets[t] = set;
            return set;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        // The most derived method of that name (any access) on the class chain of a script.
        static MethodInfo Find(Type t, string name, int parameters)
        {
            for (Type k = t; k != null && !IsEngineBase(k); k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != parameters) continue;
                    if (parameters == 1 && ps[0].ParameterType != typeof(bool)) continue;
                    return m;
                }
            }
            return null;
        }

        // Calls a message; an exception is logged and does not reach the caller.
        internal static object Call(Component c, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Every method of that name with at most one parameter, most derived first.
        static MethodInfo[] Named(Type t, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name);
            MethodInfo[] found;
            if (s_Named.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            found = list.ToArray();
            s_Named[key] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue)
        {
            if (hasValue)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1) continue;
                    Type pt = ps[0].ParameterType;
                    if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return m;
                }
            }
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // direction: 0 the object only, 1 with its children (Broadcast), -1 with its parents (Upwards).
        internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options, int direction)
        {
            List<GameObject> targets = new List<GameObject>();
            if (direction > 0) targets.AddRange(Engine.Tree(go, true));
            else if (direction < 0)
            {
                for (Transform t = go.transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.activeInHierarchy) targets.Add(t.m_GameObject);
            }
            else if (go.activeInHierarchy) targets.Add(go);

            int receivers = 0;
            foreach (GameObject g in targets)
            {
                if (g.m_IsTemplate) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    MethodInfo m = Pick(Named(c.GetType(), methodName), value, hasValue);
                    if (m == null) continue;
                    receivers++;
                    Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
                }
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // StartCoroutine(string): calls the named method and returns the routine it gives.
        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
        {
            if (methodName == null) return null;
            MethodInfo m = Pick(Named(mb.GetType(), methodName), value, hasValue);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            try
            {
                return (IEnumerator)m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
