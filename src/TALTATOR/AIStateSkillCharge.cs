/*
 * First phase of a skill cast. The current skill is told that charging began, and the charge
 * animation plays. The state moves to SkillReady after the configured readyTime, or, with no ready
 * time, once the animation has stopped and the skill's OnChargeUpdate reports it is done. With no
 * charge animation it goes straight to SkillReady. skillAttack is set on entry and cleared on
 * exit.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateSkillCharge : AIState {
        Character m_character;
        float m_readyTime;
        float m_timer;
        bool m_bAnimLoop;
        public AIStateSkillCharge(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            base.OnEnter();
            m_readyTime = 0.0f;
            m_timer = 0.0f;
            m_bAnimLoop = m_character.heroSkillManager.GetCurrentSkill().OnChargeEnter();
            DataConf.Conf_SkillData skillData = m_character.heroSkillManager.GetCurrentSkillData();
            animName = skillData.animNameCharge;
            if (animName == string.Empty) {
                m_character.ChangeAIState("SkillReady", true);
            } else {
                if (skillData != null) {
                    m_character.skillBreakNeedDamage = skillData.readyBreak;
                    // A positive readyTime makes the charge time-based: the animation loops, and
                    // with readyTime 1.5 SkillReady follows after 1.5 s of updates, whatever the
                    // animation is doing.
                    if (skillData.readyTime > 0.0f) {
                        m_readyTime = skillData.readyTime;
                        m_character.AnimationPlayDirect(animName, true);
                    } else {
                        m_character.AnimationPlayDirect(animName, false);
                    }
                }
            }
            m_character.skillAttack = true;
        }
        protected override void OnExit() {
            base.OnExit();
            m_character.skillAttack = false;
            m_character.heroSkillManager.GetCurrentSkill().OnChargeExit();
        }
        protected override void OnUpdate(float deltaTime) {
            base.OnUpdate(deltaTime);
            // OnChargeUpdate is called on every update, even in timed mode, where its result is
            // not used.
            bool endFlag = m_character.heroSkillManager.GetCurrentSkill().OnChargeUpdate(deltaTime);
            if (m_readyTime > 0.0f) {
                m_timer += deltaTime;
                if (m_timer >= m_readyTime) {
                    m_character.ChangeAIState("SkillReady", true);
                }
            } else {
                if (!(m_character.AnimationPlaying(animName)) && endFlag) {
                    m_character.ChangeAIState("SkillReady", true);
                }
            }
        }
    }
}
