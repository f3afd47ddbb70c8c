// Stand-in for the Unity engine: the one plain Android device that answers the Java bridge.
using System;
using System.Text;

namespace UnityEngine
{
    // Answers only the Java calls the game makes (current activity, its intent action, the
    // package name, the package signature, and the test loop's ExitScenario, which ends the
    // scenario: the app quits, as the test harness closes it); anything else is logged in one
    // line and gives the default value (a blank object where an object is asked for, so a chain
    // of calls on it goes on answering the same way).
    internal static class AndroidDevice
    {
        internal const string PackageName = "com.standin.player";

        // The package signature bytes (one signature), the same on every run. The game server
        // stand-in derives the same network key by running the game's own NetCrypt.MakeKey here.
        static readonly byte[] s_Signature = Encoding.ASCII.GetBytes("stand-in package signing certificate 1");

        const string PlayerClass = "com.unity3d.player.UnityPlayer";
        const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        const string IntentClass = "android.content.Intent";
        const string PackageManagerClass = "android.content.pm.PackageManager";
        const string PackageInfoClass = "android.content.pm.PackageInfo";
        const string SignatureClass = "android.content.pm.Signature";
        const string StringClass = "java.lang.String";
        const int GetSignatures = 64;

        // Marks a call the device does not answer.
        static readonly object s_NoAnswer = new object();

        internal static object CallStatic(string className, string methodName, object[] args)
        {
            return NoAnswer(className, methodName);
        }

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == PlayerClass && fieldName == "currentActivity")
                return new AndroidJavaObject(ActivityClass, null);
            return NoAnswer(className, fieldName);
        }

        internal static object Call(AndroidJavaObject target, string methodName, object[] args)
        {
            switch (target.m_ClassName + "." + methodName)
            {
                case ActivityClass + ".getIntent":
                    return new AndroidJavaObject(IntentClass, null);
                case ActivityClass + ".getPackageManager":
                    return new AndroidJavaObject(PackageManagerClass, null);
                case ActivityClass + ".getPackageName":
                    return PackageName;
                case ActivityClass + ".runOnUiThread":
                    if (args.Length == 1 && args[0] is AndroidJavaRunnable)
                    {
                        ((AndroidJavaRunnable)args[0])();
                        return null;
                    }
                    break;
                case ActivityClass + ".ExitScenario":
                    Application.Quit();
                    return null;
                case IntentClass + ".getAction":
                    string action = Environment.GetEnvironmentVariable("STANDIN_INTENT_ACTION");
                    return string.IsNullOrEmpty(action) ? "android.intent.action.MAIN" : action;
                case PackageManagerClass + ".getPackageInfo":
                    if (args.Length == 2 && TextOf(args[0]) == PackageName && args[1] is int)
                        return new AndroidJavaObject(PackageInfoClass, (int)args[1]);
                    break;
                case SignatureClass + ".toByteArray":
                    return (byte[])s_Signature.Clone();
                case StringClass + ".toString":
                    return target.m_Value;
            }
            return NoAnswer(target.m_ClassName, methodName);
        }

        internal static object Get(AndroidJavaObject target, string fieldName)
        {
            if (target.m_ClassName == PackageInfoClass)
            {
                if (fieldName == "packageName")
                    return PackageName;
                // Filled only when the flags asked for signatures, as on the device.
                if (fieldName == "signatures")
                    return ((int)target.m_Value & GetSignatures) != 0 ? new AndroidJavaObject[] { new AndroidJavaObject(SignatureClass, null) } : null;
            }
            return NoAnswer(target.m_ClassName, fieldName);
        }

        // Turns an answer into the type the caller asked for (a string may be asked for as a
        // java.lang.String object and the other way round).
        internal static T Convert<T>(object answer, string className)
        {
            if (answer == s_NoAnswer)
            {
                if (typeof(T) == typeof(AndroidJavaObject))
                    return (T)(object)new AndroidJavaObject(className, null);
                return default(T);
            }
            if (answer == null)
                return default(T);
            if (answer is T)
                return (T)answer;
            if (typeof(T) == typeof(AndroidJavaObject) && answer is string)
                return (T)(object)new AndroidJavaObject(StringClass, answer);
            if (typeof(T) == typeof(string))
                return (T)(object)TextOf(answer);
            return default(T);
        }

        static string TextOf(object value)
        {
            var javaObject = value as AndroidJavaObject;
            if (javaObject != null)
                return javaObject.m_ClassName == StringClass ? javaObject.m_Value as string : null;
            return value as string;
        }

        static object NoAnswer(string className, string memberName)
        {
            Debug.Log("AndroidJavaObject: the stand-in device does not answer " + className + "." + memberName);
            return s_NoAnswer;
        }
    }
}
