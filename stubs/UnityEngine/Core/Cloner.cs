// Stand-in for the Unity engine: Instantiate. Clones a whole GameObject tree; each component clone is
// a new instance of its type whose serialized fields get the original's values, with references to
// objects inside the tree pointed at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal enum CloneMode { KeepWorld, KeepLocal, Placed }

    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_Cloned = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(ScriptableObject) || t == typeof(object);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // Fields the engine would serialize on a script class: public or [SerializeField], not static,
        // [NonSerialized], readonly or const, of a type it can store.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] found;
            if (s_Serialized.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = type; k != null && !IsEngineBase(k); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Declared))
                    if (IsSerialized(f) && IsStorable(f.FieldType, 0)) list.Add(f);
            found = list.ToArray();
            s_Serialized[type] = found;
            return found;
        }

        // Fields copied by Instantiate: serialized fields of script classes, and every instance field
        // of engine types (whose state the real engine keeps natively).
        internal static FieldInfo[] ClonedFields(Type type)
        {
            FieldInfo[] found;
            if (s_Cloned.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = type; k != null && !IsEngineBase(k); k = k.BaseType)
            {
                bool engine = k.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in k.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (engine || (IsSerialized(f) && IsStorable(f.FieldType, 0))) list.Add(f);
                }
            }
            found = list.ToArray();
            s_Cloned[type] = found;
            return found;
        }

        internal static bool IsUserClass(Type t)
        {
            if (!t.IsClass || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
            string ns = t.Namespace ?? "";
            return t.Assembly != typeof(object).Assembly && !ns.StartsWith("System", StringComparison.Ordinal);
        }

        internal static bool IsStorable(Type t, int depth)
        {
            if (depth > 8) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                return t.GetArrayRank() == 1 && !e.IsArray && !IsList(e) && IsStorable(e, depth + 1);
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && !IsList(e) && IsStorable(e, depth + 1);
            }
            if (t.IsValueType)
                return t.Assembly == typeof(Object).Assembly || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
            return IsUserClass(t);
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // A copy of a field value: engine objects remapped into the clone, arrays, lists and
        // [Serializable] classes copied deeply, everything else as it is.
        internal static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field value stays null in the clone. Unity's serializer instead gives a
            // serialized field that holds a null array, list or [Serializable] class a new empty
            // value when it copies the object.
            if (value == null) return null;
            Object uo = value as Object;
            if (uo != null || value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return value;
            if (depth > 8) return value;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), map, depth + 1), i);
                return dst;
            }
            if (IsList(t))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(t, src.Count);
                foreach (object item in src) dst.Add(Copy(item, map, depth + 1));
                return dst;
            }
            // The copy is made from the value's runtime type, so a subclass instance stays a
            // subclass with all its serialized fields. Unity's serializer stores a [Serializable]
            // class field by its declared type, so the subclass and its extra fields are lost in
            // the clone.
            if (IsUserClass(t))
            {
                object dst;
                try { dst = Activator.CreateInstance(t, true); }
                catch (Exception) { dst = RuntimeHelpers.GetUninitializedObject(t); }
                foreach (FieldInfo f in SerializedFields(t)) f.SetValue(dst, Copy(f.GetValue(value), map, depth + 1));
                return dst;
            }
            return value;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, CloneMode mode, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp != null) go = comp.m_GameObject;
            if (go == null) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BuildContext outer = Engine.Current;
            BuildContext ctx = Engine.Open(outer != null && outer.m_Template);
            GameObject root;
            try
            {
                root = CloneTree(go, map);
                Transform rt = root.m_Transform;
                Transform ot = go.m_Transform;
                switch (mode)
                {
                    case CloneMode.KeepWorld:
                        rt.localScale = ot.localScale;
                        rt.position = ot.position;
                        rt.rotation = ot.rotation;
                        if (parent != null) rt.SetParent(parent, true);
                        break;
                    case CloneMode.KeepLocal:
                        if (parent != null) rt.SetParent(parent, false);
                        break;
                    case CloneMode.Placed:
                        if (parent != null) rt.SetParent(parent, false);
                        rt.position = position;
                        rt.rotation = rotation;
                        break;
                }
            }
            finally { Engine.Close(ctx); }
            if (comp != null)
            {
                Object mapped;
                return map.TryGetValue(comp, out mapped) ? mapped : null;
            }
            return root;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneNode(original, null, map, pairs);
            root.m_Name = original.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                foreach (FieldInfo f in Serialization.ClonedFields(p.Key.GetType()))
                    f.SetValue(p.Value, Serialization.Copy(f.GetValue(p.Key), map, 0));
            }
            return root;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.m_Name, parent, false);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_IsPlaceholder = src.m_IsPlaceholder;
            dst.m_PlaceholderDepth = src.m_PlaceholderDepth;
            if (src.m_AutoAdded != null) dst.m_AutoAdded = new HashSet<Type>(src.m_AutoAdded);
            Transform st = src.m_Transform, dt = dst.m_Transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component copy = Engine.Create(c.GetType());
                Behaviour sb = c as Behaviour;
                if (sb != null) ((Behaviour)copy).m_Enabled = sb.m_Enabled;
                Engine.Attach(dst, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroyed) CloneNode(child.m_GameObject, dt, map, pairs);
            return dst;
        }

        // Instantiate of an asset that is not a GameObject or component (texture, material, ...).
        static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            Object copy;
            try { copy = (Object)Activator.CreateInstance(t, true); }
            catch (Exception) { copy = (Object)RuntimeHelpers.GetUninitializedObject(t); }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            foreach (FieldInfo f in Serialization.ClonedFields(t))
                f.SetValue(copy, Serialization.Copy(f.GetValue(original), map, 0));
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
