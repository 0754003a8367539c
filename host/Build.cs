using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Small helpers for the scene and prefab builders: objects, components and their fields.</summary>
    public static class Build
    {
        /// <summary>A new object under parent (a root when parent is null) with the given components.</summary>
        public static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A UI object (RectTransform) under parent.</summary>
        public static GameObject UI(string name, Transform parent, params Type[] components)
        {
            var all = new Type[components.Length + 1];
            all[0] = typeof(RectTransform);
            components.CopyTo(all, 1);
            return Obj(name, parent, all);
        }

        public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
        {
            T c = go.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = UI(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Button Button(string name, Transform parent, string label = null)
        {
            GameObject go = UI(name, parent);
            Button b = go.AddComponent<Button>();
            b.targetGraphic = go.AddComponent<Image>();
            if (label != null) Label("Text", go.transform, label);
            return b;
        }
    }
}
