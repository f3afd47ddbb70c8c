// Stand-in for the Unity engine: placeholders for unwritten scene and prefab content. A null
// serialized GameObject/Transform/Component field of a built object gets a child object named after
// the field, and a null array, list or [Serializable] class field an empty one; on such placeholder
// objects GetComponent and transform.Find make what they are asked for.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal const int MaxDepth = 6;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool Addable(Type type)
        {
            return type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !type.ContainsGenericParameters && type != typeof(Component) && type != typeof(Behaviour)
                && type != typeof(MonoBehaviour) && type != typeof(Transform);
        }

        // Serialized fields of script classes (not of engine types) that a placeholder can fill.
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] found;
            if (s_Fields.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (FieldInfo f in Serialization.SerializedFields(type))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                Type ft = f.FieldType;
                if (ft == typeof(GameObject) || ft == typeof(Transform) || Addable(ft)) list.Add(f);
            }
            found = list.ToArray();
            s_Fields[type] = found;
            return found;
        }

        // After a scene or prefab builder ran: fill every component made in that build.
        internal static void FillBuild(BuildContext ctx)
        {
            foreach (Component c in ctx.m_Components.ToArray())
            {
                if (c.m_Destroyed || c is Transform || c.m_GameObject == null) continue;
                Fill(c, new List<Type> { c.GetType() }, c.m_GameObject.m_PlaceholderDepth);
            }
        }

        static void Fill(Component c, List<Type> path, int depth)
        {
            // A serialized array, list or [Serializable] class field is never null on a built
            // object: the engine makes an empty one.
            foreach (FieldInfo f in Serialization.SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) != null) continue;
                if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if ((Serialization.IsList(ft) || Serialization.IsUserClass(ft)) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
            if (depth >= MaxDepth) return;
            foreach (FieldInfo f in FieldsOf(c.GetType()))
            {
                if (!ReferenceEquals(f.GetValue(c), null)) continue;
                Type ft = f.FieldType;
                bool isComponent = ft != typeof(GameObject) && ft != typeof(Transform);
                if (isComponent && path.Contains(ft)) continue;
                GameObject child = NewPlaceholder(f.Name, c.transform, depth + 1);
                if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                if (ft == typeof(Transform)) { f.SetValue(c, child.transform); continue; }
                Component added;
                try { added = Engine.AddComponent(child, ft); }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                    continue;
                }
                if (added == null) continue;
                f.SetValue(c, added);
                path.Add(ft);
                foreach (Component own in child.m_Components.ToArray())
                    if (!(own is Transform)) Fill(own, path, depth + 1);
                path.RemoveAt(path.Count - 1);
            }
        }

        static GameObject NewPlaceholder(string name, Transform parent, int depth)
        {
            GameObject go = new GameObject(name, parent, parent.m_GameObject.m_IsTemplate);
            go.m_IsPlaceholder = true;
            go.m_PlaceholderDepth = depth;
            return go;
        }

        // GetComponent on a placeholder object: the component is made the first time it is asked for.
        internal static Component AddOnDemand(GameObject go, Type type)
        {
            if (go.m_Destroyed || !Addable(type)) return null;
            Component existing = go.FindOwn(type);
            if (existing != null) return existing;
            if (go.m_AutoAdded == null) go.m_AutoAdded = new HashSet<Type>();
            if (!go.m_AutoAdded.Add(type)) return null;
            BuildContext ctx = Engine.Open(go.m_IsTemplate);
            try
            {
                Component c = Engine.AddComponent(go, type);
                foreach (Component made in ctx.m_Components.ToArray())
                    if (made.m_GameObject == go && !(made is Transform))
                        Fill(made, new List<Type> { made.GetType() }, go.m_PlaceholderDepth);
                return c;
            }
            finally { Engine.Close(ctx); }
        }

        // transform.Find on a placeholder object: missing children along the path are made.
        internal static Transform MakePath(Transform from, string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Transform t = from;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.FindPath(part);
                if (next == null) next = NewPlaceholder(part, t, t.m_GameObject.m_PlaceholderDepth + 1).transform;
                t = next;
            }
            return t;
        }
    }
}
