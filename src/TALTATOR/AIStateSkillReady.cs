/*
 * Middle phase of a skill cast. It calls SkillStart on entry and plays the ready animation. It
 * moves to SkillRelease once the animation has stopped and the skill's OnReadyUpdate returns true,
 * and an empty ready animation sends it there immediately. Leaving clears skillAttack.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateSkillReady : AIState {
        Character m_character;
        bool m_bAnimLoop;
        public AIStateSkillReady(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            base.OnEnter();
            DataConf.Conf_SkillData skillData = m_character.heroSkillManager.GetCurrentSkillData();
            animName = skillData.animNameReady;
            if (animName == string.Empty) {
                m_character.ChangeAIState("SkillRelease", true);
            } else {
                m_bAnimLoop = m_character.heroSkillManager.GetCurrentSkill().OnReadyEnter();
                m_character.AnimationPlayDirect(animName, m_bAnimLoop);
            }
            // SkillStart runs even when the ready animation is empty and the state is heading
            // straight to SkillRelease.
            m_character.SkillStart();
        }
        protected override void OnExit() {
            base.OnExit();
            m_character.heroSkillManager.GetCurrentSkill().OnReadyExit();
            m_character.skillAttack = false;
        }
        protected override void OnUpdate(float deltaTime) {
            base.OnUpdate(deltaTime);
            bool endFlag = m_character.heroSkillManager.GetCurrentSkill().OnReadyUpdate(deltaTime);
            if (!(m_character.AnimationPlaying(animName)) && endFlag) {
                m_character.ChangeAIState("SkillRelease", true);
            }
        }
    }
}
