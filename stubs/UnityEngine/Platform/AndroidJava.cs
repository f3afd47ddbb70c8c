// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable).
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    // A Java object or class as the stand-in device knows it: its class name and, for the
    // objects that carry one (a java.lang.String, a signature), the value behind it.
    // Calls are answered by AndroidDevice; there is no Java underneath.
    public class AndroidJavaObject
    {
        internal readonly string m_ClassName;
        internal readonly object m_Value;

        internal AndroidJavaObject(string className, object value)
        {
            m_ClassName = className ?? "";
            m_Value = value;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidDevice.Call(this, methodName, args ?? new object[0]);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return AndroidDevice.Convert<ReturnType>(AndroidDevice.Call(this, methodName, args ?? new object[0]), m_ClassName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return AndroidDevice.Convert<ReturnType>(AndroidDevice.CallStatic(m_ClassName, methodName, args ?? new object[0]), m_ClassName);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return AndroidDevice.Convert<FieldType>(AndroidDevice.Get(this, fieldName), m_ClassName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return AndroidDevice.Convert<FieldType>(AndroidDevice.GetStatic(m_ClassName, fieldName), m_ClassName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null) { }
    }
}
