/*
 * Last phase of a skill cast. It plays the skill's end animation, then calls SkillEnd and returns
 * to the default state once the animation has stopped and the skill's OnEndUpdate returns true.
 * With no end animation or no skill data, it goes to the default state at once. OnExit also calls
 * SkillEnd and the skill's OnEndExit.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateSkillEnd : AIState {
        Character m_character;
        bool m_bAnimLoop;
        public AIStateSkillEnd(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            base.OnEnter();
            DataConf.Conf_SkillData skillData = m_character.heroSkillManager.GetCurrentSkillData();
            if (skillData != null) {
                animName = skillData.animNameEnd;
            } else {
                animName = string.Empty;
            }
            // On the empty-animation path OnEndEnter is not called, yet OnExit still calls
            // OnEndExit.
            if (animName == string.Empty) {
                m_character.ChangeToDefaultAIState();
            } else {
                m_bAnimLoop = m_character.heroSkillManager.GetCurrentSkill().OnEndEnter();
                m_character.AnimationPlayDirect(animName, m_bAnimLoop);
            }
            m_character.skillAttack = true;
        }
        protected override void OnExit() {
            base.OnExit();
            m_character.SkillEnd();
            m_character.heroSkillManager.GetCurrentSkill().OnEndExit();
        }
        protected override void OnUpdate(float deltaTime) {
            bool endFlag = m_character.heroSkillManager.GetCurrentSkill().OnEndUpdate(deltaTime);
            base.OnUpdate(deltaTime);
            if (!(m_character.AnimationPlaying(animName)) && endFlag) {
                m_character.SkillEnd();
                m_character.ChangeToDefaultAIState();
            }
        }
    }
}
