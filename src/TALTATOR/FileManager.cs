/*
 * Loads sprites and prefabs from AssetBundles in StreamingAssets. Each bundle is opened on its
 * first use and cached in a static field for the rest of the run. There are five caches, one per
 * kind of asset. Effects, items and emojis use fixed bundle paths, while the two sprite loaders
 * build the path from the bundle name the caller passes. LoadAsset returns null when the name is
 * not in the bundle.
 */
using UnityEngine;

namespace TALTATOR {
public class FileManager {
    private static AssetBundle m_weaponIconsAB = null;
    private static AssetBundle m_battleEffectsAB = null;
    private static AssetBundle m_battleItemsAB = null;
    private static AssetBundle m_emojisAB = null;
    private static AssetBundle m_buffIconsAB = null;
    
    public static Sprite loadSpriteFromAB(string assetBundleName, string spriteName)
    {
        // The bundle is opened from the name given on the first call and then reused, whatever
        // name later calls pass. If LoadFromFile returns null, the field stays null and the load
        // is tried again on the next call.
        if(null == m_weaponIconsAB)
        {
            string path = Application.streamingAssetsPath + "/" + assetBundleName;
            Debug.Log("loadSpriteFromAB : " + path);
            m_weaponIconsAB = AssetBundle.LoadFromFile(path);
        }
        return m_weaponIconsAB.LoadAsset<Sprite>(spriteName);
    }

    public static Sprite loadBuffIconsSpriteFromAB(string assetBundleName, string spriteName)
    {
        // Same lazy open-and-cache pattern, with a separate cache for buff icons.
        if(null == m_buffIconsAB)
        {
            string path = Application.streamingAssetsPath + "/" + assetBundleName;
            Debug.Log("loadSpriteFromAB : " + path);
            m_buffIconsAB = AssetBundle.LoadFromFile(path);
        }
        return m_buffIconsAB.LoadAsset<Sprite>(spriteName);
    }

    public static GameObject loadBattleEffectFroemAB(string effectName)
    {
        if (null == m_battleEffectsAB)
        {
            // The effects bundle path is fixed, so every effect prefab must live in the single
            // "battle/effects" bundle.
            string path = Application.streamingAssetsPath + "/battle/effects";
            Debug.Log("load effect : " + path);
            m_battleEffectsAB = AssetBundle.LoadFromFile(path);
        }

        var effect = m_battleEffectsAB.LoadAsset<GameObject>(effectName);
        return m_battleEffectsAB.LoadAsset<GameObject>(effectName);
    }

    public static GameObject loadBattleItemFroemAB(string itemName)
    {
        if (null == m_battleItemsAB)
        {
            // Items come from their own fixed bundle, cached apart from effects.
            string path = Application.streamingAssetsPath + "/battle/items";
            Debug.Log("load item : " + path);
            m_battleItemsAB = AssetBundle.LoadFromFile(path);
        }
        return m_battleItemsAB.LoadAsset<GameObject>(itemName);
    }

    // 加载emoji
    public static Sprite loadEmojiFroemAB(string emojiName)
    {
        if (null == m_emojisAB)
        {
            // Emoji sprites are looked up in the fixed "battle/ui/emojis" bundle.
            string path = Application.streamingAssetsPath + "/battle/ui/emojis";
            Debug.Log("load emoji : " + path);
            m_emojisAB = AssetBundle.LoadFromFile(path);
        }
        return m_emojisAB.LoadAsset<Sprite>(emojiName);
    }
}
}
