/*
 * Holds a squad member while the squad advances: on entry the local player is unflipped and plays
 * Move. Each update only checks whether the squad controller has left its Forward state, and
 * returns to the default state when it has; this state moves nothing itself.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateSquadForward : AIState {
        Character m_character;
        public AIStateSquadForward(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                m_character.FlipX = false;
                m_character.AnimationPlay("Move", true, -1);
            }
        }
        protected override void OnExit() {
        }
        protected override void OnUpdate(float deltaTime) {
            SquadController squadController = GameBattle.Instance.GetSquadController();

            if (squadController.State != SquadController.SquadControllerStateType.SquadControllerStateForward) {
                m_character.ChangeToDefaultAIState();
                return;
            }
        }
    }
}
