using UnityEngine;

/// <summary>
/// An effect made of pieces (effectGameObjectInfos) under a root object. PlayEffect shows the root
/// and StopEffect hides it; subclasses build the pieces in Init and play them.
/// </summary>
public class EffectControl : MonoBehaviour
{
    [System.Serializable]
    public class EffectGameObjectInfo
    {
        public string gameObjectName;
        public Vector3 localPosition;
        public Vector3 rotation;
        public Vector3 scale = Vector3.one;
        public string animName;
        public int zOrder;
    }

    public GameObject m_root;
    public EffectGameObjectInfo[] effectGameObjectInfos;
    public bool loop;

    public GameObject Root
    {
        get { return m_root != null ? m_root : gameObject; }
    }

    public bool isPlaying { get; private set; }

    protected virtual void Init()
    {
    }

    public virtual void PlayEffect()
    {
        isPlaying = true;
        Root.SetActive(true);
    }

    public virtual void StopEffect()
    {
        isPlaying = false;
        Root.SetActive(false);
    }
}
