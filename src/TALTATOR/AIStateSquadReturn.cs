/*
 * Walks a player back to its formation slot (BoundPoint) at returnMoveSpeed. It switches to
 * SquadGuard within 0.2 units (0.04 squared, x and y only), or to Chase while the squad controller
 * is attacking with a locked target. On exit MoveSpeed returns to the speed saved on entry.
 */
using UnityEngine;
namespace TALTATOR {
    public class AIStateSquadReturn : AIState {
        Player m_character;
        public AIStateSquadReturn(Player character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            // Local players first reset to OriginalMoveSpeed, so the speed restored on exit is the
            // original rather than, for example, the squad speed set by SquadGuard.
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                m_character.MoveSpeed = m_character.OriginalMoveSpeed;
            }
            m_originalMoveSpeed = m_character.MoveSpeed;
            m_character.MoveSpeed = m_character.returnMoveSpeed;
        }
        protected override void OnExit() {
            m_character.MoveSpeed = m_originalMoveSpeed;
        }
        private float m_originalMoveSpeed;
        protected override void OnUpdate(float deltaTime) {
            if ((GameBattle.Instance.GetSquadController().State == SquadController.SquadControllerStateType.SquadControllerStateAttack) &&
                (GameBattle.Instance.GetSquadController().lockedTarget != null) && (GameBattle.Instance.GetSquadController().Alive())) {
                m_character.ChangeAIState("Chase", true);
                return;
            }
            Vector3 point = m_character.BoundPoint.position;
            Vector3 pos = point;
            Vector3 dir = pos - m_character.GetTransform().position;
            dir = new Vector3(dir.x, dir.y, 0f);
            float sqrtMag = dir.sqrMagnitude;
            // Each update moves MoveSpeed times deltaTime along the normalized offset:
            // returnMoveSpeed 5 and a 0.02 s frame give a 0.1 unit step.
            if (sqrtMag > 0.04f) {
                m_character.FaceTo(pos);
                m_character.AnimationPlay("Move", true, -1);
                m_character.GetTransform().Translate(dir.normalized * m_character.MoveSpeed * deltaTime);
            } else {
                m_character.ChangeAIState("SquadGuard", true);
            }
        }
    }
}
