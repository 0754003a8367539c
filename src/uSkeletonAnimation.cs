/*
 * Drives a Spine SkeletonAnimation on the same GameObject. It remembers the current and previous
 * animation names, so a repeated request for the playing animation is ignored unless forced.
 * isAnimationPlaying answers from that remembered name together with the state of track 0.
 */
using UnityEngine;

public class uSkeletonAnimation : MonoBehaviour
{
    Spine.Unity.SkeletonAnimation m_skeletonAnimation;
    protected string m_crrentAnimationName;
    protected string m_lastAnimationName;

    void Awake()
    {
        m_skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
    }

    void Start()
    {
    }

    /// <summary>
    /// Track 0 is returned to the setup pose before the new animation is set, so bone poses from
    /// the old one do not carry over. Looping animations start at a random time between 0 and their
    /// end; one-shots start at 0.
    /// </summary>
    public void PlayAnimation(string animName, bool loop, bool cut = false)
    {
        if (animName == null || animName == string.Empty)
            return;
        if (m_crrentAnimationName == animName && !cut)
            return;
        m_skeletonAnimation.loop = loop;
        m_lastAnimationName = m_crrentAnimationName;
        m_crrentAnimationName = animName;
        m_skeletonAnimation.skeleton.SetToSetupPose();
        m_skeletonAnimation.state.SetAnimation(0, animName, loop);
        if (loop)
        {
            float animationEnd = m_skeletonAnimation.state.GetCurrent(0).AnimationEnd;
            m_skeletonAnimation.state.GetCurrent(0).TrackTime = Random.Range(0f, animationEnd);
        }
        else
        {
            m_skeletonAnimation.state.GetCurrent(0).TrackTime = 0f;
        }
    }

    /// <summary>
    /// Restarts the current animation, with cut forced so the matching name does not stop it.
    /// </summary>
    public void PlayAnimation(bool loop)
    {
        PlayAnimation(m_crrentAnimationName, loop, true);
    }

    /// <summary>
    /// A matching looping animation counts as playing indefinitely, while a matching one-shot stops
    /// counting once track 0 completes. Any exception, such as an empty track, yields false.
    /// </summary>
    public bool isAnimationPlaying(string animName)
    {
        if (animName == null || animName == string.Empty)
            return false;
        if (m_skeletonAnimation == null || m_skeletonAnimation.state == null)
            return false;
        if (m_crrentAnimationName != animName)
            return false;
        try
        {
            if (m_skeletonAnimation.loop)
                return true;
            if (m_skeletonAnimation.state.GetCurrent(0).IsComplete)
                return false;
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    public Spine.Unity.SkeletonAnimation GetSkeletonAnimation()
    {
        return m_skeletonAnimation;
    }

    /// <summary>
    /// Write-only. It sets the name directly on the SkeletonAnimation and skips the pose reset and
    /// start-time handling of PlayAnimation.
    /// </summary>
    public string CurrentAnimationName
    {
        set
        {
            m_crrentAnimationName = value;
            if (m_skeletonAnimation != null)
            {
                m_skeletonAnimation.AnimationName = value;
            }
        }
    }

    public void Reset()
    {
    }
}
