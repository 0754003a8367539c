/*
 * Item-use state that plays a one-shot upper-body Skill or SkillBack clip chosen at entry, while
 * the lower body follows movement each frame. When the clip stops playing, it clears the upper
 * layer and returns to the character's default AI state.
 */
namespace TALTATOR
{
    using UnityEngine;

    internal class NetAIStateUseItem : AIState
    {
        Character m_character;

        public NetAIStateUseItem(Character character, string name)
            : base(character, name)
        {
            m_character = character;
        }


        protected override void OnEnter()
        {
            // 使用道具要播放站立技能动画
            m_character.SkeletonAnimDown.AnimationPlay("Idle", true, false);
            // The back or front choice is fixed at entry and stored in animName, which OnUpdate
            // uses to detect the end of the clip.
            bool animBack = m_character.isAnimBack();
            if (animBack)
            {
                animName = "SkillBack";
                m_character.SkeletonAnimUp.AnimationPlay("SkillBack", false, true);
            }
            else
            {
                animName = "Skill";
                m_character.SkeletonAnimUp.AnimationPlay("Skill", false, true);
            }
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate(float deltaTime)
        {
            // 是不是回到行走状态
            if (!m_character.SkeletonAnimUp.AnimationPlaying(animName))
            {
                // The upper layer is cleared before leaving so the next state starts without the
                // skill pose.
                m_character.SkeletonAnimUp.SetEmptyAnimation();

                m_character.ChangeToDefaultAIState();
            }
            else
            {
                // Only the lower-body clip follows the current facing; the upper skill clip keeps
                // its entry direction.
                bool animBack = m_character.isAnimBack();

                if (m_character.isMove)
                {
                    if (animBack)
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, false, m_character.MoveSpeed / 5f);
                    }
                    else
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                    }
                    // The step vector is scaled by MoveSpeed; with MoveSpeed 5 the vector passed
                    // in has length 5.
                    m_character.Motion.Move(m_character.MoveDirection.normalized * m_character.MoveSpeed, deltaTime);
                }
                else
                {
                    if (animBack)
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("IdleBack", true, false);
                    }
                    else
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("Idle", true, false);
                    }
                }
            }
        }
    }
}
