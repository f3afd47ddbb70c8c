// Replaces NGUI's EventDelegate: a callback for UI events, either a plain delegate or a method
// found by name on a MonoBehaviour with stored parameters, and the list helpers
// (Add, Set, Remove, Execute) that buttons, tweens and other widgets run their event lists through.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // One argument of a method bound by name; value is what the call passes.
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        public Type expectedType = typeof(void);

        object mValue;
        bool mHasValue;

        public Parameter() { }

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public Parameter(object val)
        {
            value = val;
        }

        // A value set directly wins; otherwise the named field or property of obj is read, or
        // obj itself when no field is named.
        public object value
        {
            get
            {
                if (mHasValue) return mValue;
                if (obj == null) return null;
                // this.field: inside an accessor a bare 'field' is the property's backing field.
                string member = this.field;
                if (string.IsNullOrEmpty(member)) return obj;
                Type t = obj.GetType();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null) return p.GetValue(obj, null);
                FieldInfo f = t.GetField(member, flags);
                if (f != null) return f.GetValue(obj);
                return null;
            }
            set
            {
                mValue = value;
                mHasValue = true;
            }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;

    // Removed from its list after it has run once (EventDelegate.Execute over a list).
    public bool oneShot = false;

    Callback mCallback;
    MethodInfo mMethod;
    bool mCached;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    // One entry per argument of the bound method, each with the argument's type as expectedType.
    public Parameter[] parameters
    {
        get
        {
            if (!mCached) Cache();
            return mParameters;
        }
    }

    bool isValid
    {
        get
        {
            if (mCallback != null) return true;
            return !ReferenceEquals(mTarget, null) && !string.IsNullOrEmpty(mMethodName);
        }
    }

    void Set(Callback call)
    {
        Clear();
        mCallback = call;
        mCached = true;
        if (call != null)
        {
            mTarget = call.Target as MonoBehaviour;
            mMethodName = call.Method.Name;
        }
    }

    void Set(MonoBehaviour target, string methodName)
    {
        Clear();
        mTarget = target;
        mMethodName = methodName;
        Cache();
    }

    void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mParameters = null;
        mCallback = null;
        mMethod = null;
        mCached = false;
    }

    void Cache()
    {
        mCached = true;
        if (mCallback != null || ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName)) return;

        mMethod = FindMethod(mTarget.GetType(), mMethodName);
        if (mMethod == null)
        {
            Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
            return;
        }

        ParameterInfo[] info = mMethod.GetParameters();
        if (info.Length == 0)
        {
            mParameters = null;
            return;
        }
        // Keeps parameters that were already filled when the same method is cached again.
        if (mParameters == null || mParameters.Length != info.Length)
        {
            mParameters = new Parameter[info.Length];
            for (int i = 0; i < info.Length; ++i) mParameters[i] = new Parameter();
        }
        for (int i = 0; i < info.Length; ++i)
        {
            if (mParameters[i] == null) mParameters[i] = new Parameter();
            mParameters[i].expectedType = info[i].ParameterType;
        }
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == name && !m.IsGenericMethodDefinition) return m;
            }
        }
        return null;
    }

    // Runs the callback; false when there is nothing to run.
    public bool Execute()
    {
        if (!mCached) Cache();

        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mMethod == null) return false;

        object[] args = null;
        if (mParameters != null)
        {
            args = new object[mParameters.Length];
            for (int i = 0; i < mParameters.Length; ++i)
            {
                Parameter p = mParameters[i];
                args[i] = ConvertArgument(p != null ? p.value : null, p != null ? p.expectedType : typeof(object));
            }
        }
        try
        {
            mMethod.Invoke(mTarget, args);
        }
        catch (TargetInvocationException ex)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
        }
        return true;
    }

    static object ConvertArgument(object value, Type type)
    {
        if (type == null || type == typeof(void) || type == typeof(object)) return value;
        if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsInstanceOfType(value)) return value;
        if (type.IsEnum) return Enum.ToObject(type, value);
        try
        {
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return value;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;

        if (obj is Callback cb)
        {
            if (mCallback != null) return mCallback.Equals(cb);
            return ReferenceEquals(mTarget, cb.Target) && mMethodName == cb.Method.Name;
        }
        if (obj is EventDelegate del)
        {
            if (ReferenceEquals(del, this)) return true;
            if (mCallback != null || del.mCallback != null)
                return mCallback != null && mCallback.Equals(del.mCallback);
            return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName != null ? mMethodName.GetHashCode() : 0;
    }

    public override string ToString()
    {
        if (mCallback != null) return mCallback.Method.DeclaringType?.Name + "/" + mCallback.Method.Name;
        if (!ReferenceEquals(mTarget, null)) return mTarget.GetType().Name + "/" + mMethodName;
        return null;
    }

    // Runs every delegate of the list in order. A delegate that changes the list (clears it,
    // removes itself) is allowed; oneShot delegates are removed after they ran. An exception in
    // one delegate is logged and the rest still run, as a UI event would in the engine.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;

        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogError("EventDelegate " + del + ": " + ex);
                }

                if (i >= list.Count) break;
                if (list[i] != del) continue;

                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    // Replaces the whole list with this one callback.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    // Adds the callback unless the list already holds it, in which case that entry is returned.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Equals(callback)) return existing;
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        Add(list, ev, ev != null && ev.oneShot);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Equals(ev)) return;
        }
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(ev))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
