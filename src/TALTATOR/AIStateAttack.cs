/*
 * Runs a Character's attack phase inside its FSM. Entering sets move speed to zero and leaving
 * restores the original speed, so whatever state follows moves at normal pace. Each update
 * validates the locked target, measures the gap in the x-y plane, and then either hands off to
 * another state or faces the target and attacks.
 */
using UnityEngine;
namespace TALTATOR {
    /// <summary>
    /// Strikes the locked target while it stays within reach, one blow per hitInfo.frequency; when
    /// the target dies or leaves reach it goes back to chasing, or to the default state.
    /// </summary>
    public class AIStateAttack : AIState {
        Character m_character;
        public AIStateAttack(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            m_character.MoveSpeed = 0;
        }
        protected override void OnExit() {
            m_character.MoveSpeed = m_character.OriginalMoveSpeed;
        }
        protected override void OnUpdate(float deltaTime) {
            if (m_character.lockedTarget == null || !m_character.lockedTarget.Alive()) {
                m_character.lockedTarget = null;
                m_character.ChangeToDefaultAIState();
                return;
            }
            // Shooters aim at the target's position; melee fighters aim at the melee point the
            // target gives this character.
            Vector3 pos = m_character.shootAble ? m_character.lockedTarget.GetTransform().position : m_character.lockedTarget.GetMeleePoint(m_character);
            Vector3 diff = pos - m_character.GetTransform().position;
            diff = new Vector3(diff.x, diff.y, 0);
            // Squared distance is compared. For example, a melee gap of (0.3, 0.4) gives 0.25,
            // which is not above 0.5², so the character keeps attacking.
            float reach = m_character.shootAble ? m_character.shootRange : 0.5f;
            if (diff.sqrMagnitude > reach * reach) {
                m_character.ChangeAIState("Chase", true);
                return;
            }
            m_character.FaceTo(m_character.lockedTarget);
            if (m_character.attackPermit()) {
                m_character.AnimationPlay("Attack", false, m_character.hitInfo.frequency);
                m_character.doAttack();
            } else if (!m_character.AnimationPlaying("Attack")) {
                m_character.AnimationPlay("Idle", true);
            }
        }
    }
}
