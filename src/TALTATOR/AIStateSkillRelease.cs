/*
 * The phase in which the skill is released. It plays the release animation and moves to SkillEnd
 * when the skill's OnReleaseUpdate reports it is done. For a looping animation that report alone
 * is enough; a one-shot animation must also have stopped. Movement input can cancel the release
 * into Move once animInterruptTime seconds have passed, calling SkillEnd directly.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateSkillRelease : AIState {
        Character m_character;
        float m_timer;
        float m_duration;
        float m_animInterruptTime;
        bool m_bAnimLoop;
        public AIStateSkillRelease(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            base.OnEnter();
            m_timer = 0.0f;
            m_bAnimLoop = m_character.heroSkillManager.GetCurrentSkill().OnReleaseEnter();
            DataConf.Conf_SkillData skillData = m_character.heroSkillManager.GetCurrentSkillData();
            if (skillData != null) {
                // Without skill data, the inherited animName and m_animInterruptTime keep whatever
                // values they held before.
                m_animInterruptTime = skillData.animInterruptTime;
                animName = skillData.animNameRelease;
            }
            if (string.IsNullOrEmpty(animName)) {
                m_character.ChangeAIState("SkillEnd", true);
            } else {
                m_character.AnimationPlayDirect(animName, m_bAnimLoop);
            }
            m_character.skillAttack = true;
        }
        protected override void OnExit() {
            base.OnExit();
            m_character.skillAttack = false;
            m_character.heroSkillManager.GetCurrentSkill().OnReleaseExit();
        }
        protected override void OnUpdate(float deltaTime) {
            base.OnUpdate(deltaTime);
            bool endFlag = m_character.heroSkillManager.GetCurrentSkill().OnReleaseUpdate(deltaTime);
            m_timer += deltaTime;
            // For a looping release, endFlag alone decides when to move on; a one-shot release
            // also waits for its animation to stop.
            if (m_bAnimLoop && endFlag) {
                m_character.ChangeAIState("SkillEnd", true);
            } else {
                if (!(m_character.AnimationPlaying(animName)) && endFlag) {
                    m_character.ChangeAIState("SkillEnd", true);
                } else {
                    // Example: with animInterruptTime 0.4, move input at 0.3 s is ignored, while
                    // at 0.4 s or later it ends the skill and switches to Move.
                    if (m_character.isMove && (m_timer >= m_animInterruptTime)) {
                        m_character.SkillEnd();
                        m_character.ChangeAIState("Move", true);
                        return;
                    }
                }
            }
        }
    }
}
