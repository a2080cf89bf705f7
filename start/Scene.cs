using System;
using System.Reflection;
using UnityEngine;

namespace Start
{
    /// <summary>What a scene or prefab file would hold, made in code: objects, components and the
    /// serialized fields the inspector would set.</summary>
    public static class Scene
    {
        public static GameObject Make(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }
        public static GameObject Make(string name, GameObject parent, params Type[] components) { return Make(name, parent.transform, components); }

        /// <summary>Adds T and sets its fields, given as name, value pairs.</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T c = go.GetComponent<T>() ?? go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
            return c;
        }

        /// <summary>A mesh drawn with a material of this name.</summary>
        public static MeshRenderer Mesh(GameObject go, string material)
        {
            return Add<MeshRenderer>(go, "sharedMaterial", new Material { name = material });
        }

        /// <summary>Sets a field or property by name, private ones and base classes' included.</summary>
        public static void Set(object target, string name, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null) { f.SetValue(target, value); return; }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, value); return; }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        }
    }
}
