// Stand-in for UnityEngine's AssetBundle: the battle's art bundles under StreamingAssets. Their
// assets are what the host registered as prefabs at "<bundle>/<asset>" (e.g. battle/effects/chi_hit),
// otherwise blank placeholders named after the asset.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        string m_bundle;

        public static AssetBundle LoadFromFile(string path)
        {
            string bundle = path.Replace('\\', '/');
            string root = Application.streamingAssetsPath.Replace('\\', '/').TrimEnd('/') + "/";
            if (bundle.StartsWith(root)) bundle = bundle.Substring(root.Length);
            return new AssetBundle { m_bundle = bundle, name = bundle };
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(GameObject)); }
        public Object LoadAsset(string name, Type type)
        {
            string path = m_bundle + "/" + name;
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null && (type == typeof(GameObject) || type == typeof(Object))) return prefab;
            return Resources.Placeholder(path, type);
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
