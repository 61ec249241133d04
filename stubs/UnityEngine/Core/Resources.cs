// Stands in for the Unity engine: Resources, serving what the host registered and blank art for other paths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<Object>> Factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        static readonly Type[] ArtTypes = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material) };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/');
            if (_loaded.TryGetValue(path, out var o) && o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (Factories.TryGetValue(path, out var make))
            {
                bool was = Engine.BuildingAsset;
                Engine.BuildingAsset = true;
                try { o = make(); }
                finally { Engine.BuildingAsset = was; }
                if (o is GameObject go) Wiring.Wire(go);
                _loaded[path] = o;
                return systemTypeInstance.IsInstanceOfType(o) ? o : null;
            }
            var key = path + "|" + systemTypeInstance.Name;
            if (_loaded.TryGetValue(key, out o) && o != null) return o;
            if (Array.IndexOf(ArtTypes, systemTypeInstance) < 0) { Debug.LogWarning("Resources.Load: nothing registered at '" + path + "'"); return null; }
            // A path with nothing registered still yields a new blank Sprite, Texture2D (2 by 2
            // for either texture type), AudioClip or Material, named after the last part of the
            // path, where Unity returns null for a missing asset.
            o = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance, systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D) ? new object[] { 2, 2 } : new object[0]);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return _loaded[key] = o;
        }

        internal static void Reset() { Factories.Clear(); _loaded.Clear(); }
    }
}
