// Stand-in for the sign-in/billing SDK: HIVEUnityPlugin, the bridge its C# classes call natively through.
using System.Collections.Generic;

namespace hive
{
    /// <summary>
    /// The native side is a small in-process store. A call is a JSONObject naming a class and a
    /// method (createParam); a setter ("setX" or "setIsX") keeps the value the caller put under
    /// its own method name, and the matching getter ("getX" or "isX") answers it under the
    /// getter's name; any other call (Logger.log) does nothing and answers an empty object.
    /// Answers travel as JSON text and are parsed back, as a native bridge would hand them over.
    /// </summary>
    public static class HIVEUnityPlugin
    {
        private static readonly Dictionary<string, JSONObject> stored = new Dictionary<string, JSONObject>();

        public static void InitPlugin()
        {
        }

        /// <summary>
        /// The call's parameters; the caller adds its arguments with AddField. A handler, when
        /// given, is only recorded by name.
        /// </summary>
        public static JSONObject createParam(string className, string methodName, object handler)
        {
            JSONObject param = new JSONObject();
            param.AddField("class", className);
            param.AddField("method", methodName);
            if (handler != null)
            {
                param.AddField("handler", handler.ToString());
            }
            return param;
        }

        public static JSONObject callNative(JSONObject nativeParam)
        {
            string className = null;
            string methodName = null;
            nativeParam.GetField(ref className, "class");
            nativeParam.GetField(ref methodName, "method");

            JSONObject answer = new JSONObject();
            answer.AddField("class", className);
            answer.AddField("method", methodName);

            string getter = getterOf(methodName);
            if (getter != null)
            {
                JSONObject value = nativeParam.GetField(methodName);
                if (value != null)
                {
                    stored[className + "." + getter] = value;
                }
            }
            else if (methodName != null)
            {
                JSONObject value;
                if (stored.TryGetValue(className + "." + methodName, out value))
                {
                    answer.AddField(methodName, value);
                }
            }

            return new JSONObject(answer.ToString());
        }

        /// <summary>
        /// The getter a setter's value is read back by: setIsToast → isToast,
        /// setLogUserId → getLogUserId; null for a method that is not a setter.
        /// </summary>
        private static string getterOf(string methodName)
        {
            if (methodName == null || methodName.Length < 4 || !methodName.StartsWith("set") || !char.IsUpper(methodName[3]))
            {
                return null;
            }
            if (methodName.StartsWith("setIs") && methodName.Length > 5 && char.IsUpper(methodName[5]))
            {
                return "is" + methodName.Substring(5);
            }
            return "get" + methodName.Substring(3);
        }
    }
}
