/*
 * Wraps one track of a Spine SkeletonAnimation for a character and remembers which logical
 * animation is on that track. AnimationPlay maps a logical name, through the character's weapon
 * animation type, to configured clip data and cycles numbered variants when the data lists more
 * than one. AnimationPlayDirect plays a clip name as given, starting from the setup pose.
 * AnimationPlaying compares against the stored name, so it only recognises animations started
 * through this handle, and it treats looping ones as always playing. The two speed methods write
 * the clip's Duration in the skeleton data, not a setting on this track.
 */
using UnityEngine;
using Spine.Unity;
namespace TALTATOR {
    public class SkeletonAnimationHandle {
        /// <summary>
        /// Holds the logical name that was requested, not the resolved clip name; AnimationPlaying
        /// compares against it.
        /// </summary>
        private string m_crrentAnimationName;
        private string m_lastAnimationName;
        private Character m_character;
        private SkeletonAnimation m_skeletonAnimation;
        private bool m_animationIsLoop;
        /// <summary>
        /// Rotating variant index, shared by every multi-variant animation played through this
        /// handle.
        /// </summary>
        private int m_attckAnimIndex;
        private int m_trackIndex;
        public SkeletonAnimationHandle(Character character, SkeletonAnimation skeleteAnimation, int trackIndex) {
            m_character = character;
            m_skeletonAnimation = skeleteAnimation;
            m_trackIndex = trackIndex;
        }
        //===========骨骼动画=========
        public bool AnimationPlay(string animName, bool loop = false, bool cut = false, float checkPlayTime = -1) {
            if (string.IsNullOrEmpty(animName)) {
                return false;
            }

            // A looping request for the animation already on the track is ignored, so the loop is
            // not restarted every frame; cut forces a restart, and non-looping requests always
            // restart.
            if (m_crrentAnimationName == animName && loop && !cut) {
                return false;
            }

            string animType = m_character.GetAnimWeaponTypeName();

            DataConf.Conf_AnimationData animData = DataCenter.Conf().GetAnimationData(animType, animName);
            if (animData == null) {
                UnityEngine.Debug.Log("----- animData is null!! " + animType + "    " + animName);
                return false;
            }
            string animPlayName = animData.animName;
            if (animData.count > 1) {
                // Example: clip data "Attack" with count 3 plays "Attack01", "Attack02",
                // "Attack03" on successive calls, then wraps back to "Attack01".
                animPlayName = animPlayName + "0" + (m_attckAnimIndex + 1);
                m_attckAnimIndex++;
                if (m_attckAnimIndex >= animData.count) {
                    m_attckAnimIndex = 0;
                }
            }
            m_animationIsLoop = loop;
            m_lastAnimationName = m_crrentAnimationName;
            m_crrentAnimationName = animName;
            m_skeletonAnimation.state.SetAnimation(m_trackIndex, animPlayName, loop);

            // -1 leaves the playback speed alone; any other value becomes the track entry's
            // TimeScale, so 2 plays at double speed.
            if (checkPlayTime != -1) {
                m_skeletonAnimation.state.GetCurrent(m_trackIndex).TimeScale = checkPlayTime;
            }
            return true;
        }
        public void SetEmptyAnimation() {
            m_skeletonAnimation.state.SetEmptyAnimation(m_trackIndex, 0);
            // Clearing the stored name makes the next play request start fresh, even a looping
            // one, and makes AnimationPlaying return false for every name.
            m_crrentAnimationName = null;
        }
        public void AnimationPlayDirect(string animName, bool loop) {
            if (string.IsNullOrEmpty(animName)) {
                return;
            }

            if (m_crrentAnimationName == animName && loop) {
                return;
            }
            m_animationIsLoop = loop;
            m_lastAnimationName = m_crrentAnimationName;
            m_crrentAnimationName = animName;
            // Resetting bones and slots to the setup pose first drops any pose left over from the
            // previous clip.
            m_skeletonAnimation.skeleton.SetToSetupPose();
            m_skeletonAnimation.state.SetAnimation(m_trackIndex, animName, loop);
            if (loop) {
                // Looping clips start at a random point between 0 and the clip end, so characters
                // running the same loop do not move in step.
                float animTime = m_skeletonAnimation.state.GetCurrent(m_trackIndex).AnimationEnd;
                m_skeletonAnimation.state.GetCurrent(m_trackIndex).TrackTime = Random.Range(0.0f, animTime);
            }
        }
        // 判断动画是否正在播放
        public bool AnimationPlaying(string name) {
            if (string.IsNullOrEmpty(name)) {
                return false;
            }
            if (m_skeletonAnimation == null || m_skeletonAnimation.state == null) {
                return false;
            }
            if (m_crrentAnimationName != name) {
                return false;
            }
            // A looping current animation counts as playing indefinitely; a one-shot stops
            // counting once its track entry reports IsComplete.
            if (m_animationIsLoop) {
                return true;
            }
            if (m_skeletonAnimation.state.GetCurrent(m_trackIndex).IsComplete) {
                return false;
            }
            return true;
        }
        public void SetAnimationSpeed(string name, float speed) {
            if (string.IsNullOrEmpty(name)) {
                return;
            }
            // The value is written as the clip's Duration in seconds, changing that animation's
            // length in the skeleton data.
            m_skeletonAnimation.state.Data.skeletonData.FindAnimation(name).Duration = speed;
        }
        public void CheckAnimationSpeed(string name, float speed) {
            if (string.IsNullOrEmpty(name)) {
                return;
            }
            float oldTime = m_skeletonAnimation.state.Data.skeletonData.FindAnimation(name).Duration;
            // Only shortens: with a 1.2 s clip, 0.8 sets Duration to 0.8, while 1.5 leaves it at
            // 1.2.
            if (oldTime > speed) {
                m_skeletonAnimation.state.Data.skeletonData.FindAnimation(name).Duration = speed;
            }
        }
        public SkeletonAnimation GetSkeletonAnimation() {
            return m_skeletonAnimation;
        }
    }
}
