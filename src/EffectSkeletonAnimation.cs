/*
 * Spawns skeleton-animation prefabs as children during Awake, plays each one's named animation
 * when the effect is played, and stops the effect once none of those animations reports playing.
 * Init fills animationInfos, PlayEffect starts the animations, and Update polls them every frame,
 * so Awake must run before the other two.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSkeletonAnimation : EffectControl
{
    private class EffectSkeletonAnimationInfo
    {
        public uSkeletonAnimation uSkeletonAnimation;
        public string name;
    }

    /// <summary>
    /// Holds one entry per element of effectGameObjectInfos, pairing the spawned uSkeletonAnimation
    /// with the animation name to play on it.
    /// </summary>
    List<EffectSkeletonAnimationInfo> animationInfos;

    void Awake()
    {
        if (m_root == null)
        {
            m_root = gameObject;
        }
        // Created before Init because Init appends to it; Update also reads it, even when no infos
        // are configured.
        animationInfos = new List<EffectSkeletonAnimationInfo>();

        Init();
    }

    protected override void Init()
    {
        if (effectGameObjectInfos != null && effectGameObjectInfos.Length > 0)
        {
            for (int i = 0, count = effectGameObjectInfos.Length; i < count; ++i)
            {
                // The prefab path is "Models/Effects/" plus gameObjectName, and the instance is
                // parented to this object before the local offsets are applied.
                GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Models/Effects/" + effectGameObjectInfos[i].gameObjectName));
                go.transform.SetParent(transform);
                go.transform.localPosition = effectGameObjectInfos[i].localPosition;
                go.transform.localRotation = Quaternion.Euler(effectGameObjectInfos[i].rotation);
                go.transform.localScale = effectGameObjectInfos[i].scale;

                EffectSkeletonAnimationInfo info = new EffectSkeletonAnimationInfo();
                info.uSkeletonAnimation = go.GetComponentInChildren<uSkeletonAnimation>();
                info.name = effectGameObjectInfos[i].animName;
                // The MeshRenderer is looked up on the same object that holds the
                // uSkeletonAnimation, and zOrder becomes its sorting order.
                MeshRenderer meshRenderer = info.uSkeletonAnimation.gameObject.GetComponent<MeshRenderer>();
                meshRenderer.sortingOrder = effectGameObjectInfos[i].zOrder;
                
                animationInfos.Add(info);
            }
        }
    }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void Update()
    {
        // The effect counts as ended unless at least one animation is playing; with an empty list,
        // end stays true and StopEffect runs every frame.
        bool end = true;
        for(int i = 0; i < animationInfos.Count; ++i)
        {
            if (animationInfos[i].uSkeletonAnimation.isAnimationPlaying(animationInfos[i].name))
            {
                end = false;
                break;
            }
        }
        if (end)
        {
            StopEffect();
        }
    }
    
    public override void PlayEffect()
    {
        base.PlayEffect();

        for(int i = 0; i < animationInfos.Count; ++i)
        {
            animationInfos[i].uSkeletonAnimation.Reset();
            // loop is inherited from EffectControl and is passed to every animation alike.
            animationInfos[i].uSkeletonAnimation.PlayAnimation(animationInfos[i].name, loop, true);
        }
    }

    public override void StopEffect()
    {
        base.StopEffect();
    }
}
