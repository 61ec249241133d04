// Stands in for the Unity engine: fills a built object's empty serialized references, as a scene file would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Wiring
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 12;

        // Each null serialized field of an object type gets a blank child named after the field holding
        // that type, unless the object or an ancestor already has a component of the type; other null
        // serialized fields get what Unity's serializer would give them.
        internal static void Wire(GameObject root)
        {
            var queue = new Queue<(GameObject, int)>();
            Enqueue(root, 0, queue);
            Engine.Suspended++;
            try
            {
                while (queue.Count > 0)
                {
                    var (go, depth) = queue.Dequeue();
                    foreach (var c in go._components.ToArray())
                        for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                            foreach (var f in t.GetFields(Flags))
                                if (Engine.IsSerialized(f) && ReferenceEquals(f.GetValue(c), null))
                                {
                                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(c, Blank(f.FieldType, 0));
                                    else if (f.FieldType != typeof(Object)) f.SetValue(c, Make(go, f, depth, queue));
                                }
                }
            }
            finally { Engine.Suspended--; }
        }

        static void Enqueue(GameObject go, int depth, Queue<(GameObject, int)> queue)
        {
            queue.Enqueue((go, depth));
            foreach (var t in go.transform._children) Enqueue(t.gameObject, depth, queue);
        }

        /// <summary>
        /// An unset reference here becomes the nearest component of its type on this object or an
        /// ancestor, a new child named after the field (with the component added), or a new asset
        /// named after the field; a type that is abstract, past MaxDepth, or lacks a usable
        /// constructor gives null. In Unity an unassigned reference field simply stays null.
        /// </summary>
        static Object Make(GameObject go, FieldInfo f, int depth, Queue<(GameObject, int)> queue)
        {
            var type = f.FieldType;
            if (type == typeof(GameObject)) return Child(go, f.Name);
            if (typeof(Transform).IsAssignableFrom(type)) return Child(go, f.Name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                for (var t = go.transform; t != null; t = t._parent)
                    if (t.gameObject.GetComponent(type) is Component found) return found;
                if (type.IsAbstract || depth >= MaxDepth) return null;
                var child = Child(go, f.Name);
                var c = child.AddComponent(type);
                queue.Enqueue((child, depth + 1));
                return c;
            }
            if (type.IsAbstract) return null;
            Object asset;
            try { asset = type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return null; }
            asset.name = f.Name;
            return asset;
        }

        // What Unity's serializer gives an unset field: "" for a string, an empty array or list, a new serializable object.
        static object Blank(Type type, int depth)
        {
            if (!Engine.Copyable(type) || type.IsValueType || depth > 7) return null;
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            object o;
            try { o = Activator.CreateInstance(type, true); } catch (MissingMethodException) { return null; }
            if (!type.IsGenericType)
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Flags))
                        if (Engine.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && ReferenceEquals(f.GetValue(o), null))
                            f.SetValue(o, Blank(f.FieldType, depth + 1));
            return o;
        }

        static GameObject Child(GameObject parent, string name)
        {
            bool was = Engine.BuildingAsset;
            Engine.BuildingAsset = parent._asset;
            try
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent.transform, false);
                return go;
            }
            finally { Engine.BuildingAsset = was; }
        }
    }
}
