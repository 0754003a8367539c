/*
 * Keeps a player at its formation slot and decides when it leaves to fight. Entry and exit raise
 * and lower the squad controller's inGuardMemberCount. Each update first chases the squad's living
 * target when the squad is attacking and the target lies within guardRange. With Util.s_autoAttack
 * on, the player picks its own target in attack mode and walks right when none is found. With it
 * off, the player looks for targets while the squad moves forward, attacking if it is ranged and
 * chasing if it is melee. During Forward it also walks back to its BoundPoint, or hands over to
 * SquadReturn when it has drifted too far.
 */
using UnityEngine;
namespace TALTATOR {
    public class AIStateSquadGuard : AIState {
        Player m_character;
        public AIStateSquadGuard(Player character, string name) : base(character, name) {
            m_character = character;
        }
        float m_timer;
        float m_animPlayTime;
        protected override void OnEnter() {
            m_timer = 0.0f;
            m_animPlayTime = Random.Range(0.0f, 0.3f);
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                m_character.FlipX = false;
                m_character.hatredTarget = null;
                m_character.AnimationPlay("Idle", true, -1);
                // Local players take the squad's speed so that members march together; Chase and
                // SquadReturn restore OriginalMoveSpeed.
                m_character.MoveSpeed = GameBattle.Instance.GetSquadController().MoveSpeed;
            }
            GameBattle.Instance.GetSquadController().inGuardMemberCount++;
        }
        protected override void OnExit() {
            GameBattle.Instance.GetSquadController().inGuardMemberCount--;
        }
        protected override void OnUpdate(float deltaTime) {
            SquadController squadController = GameBattle.Instance.GetSquadController();

            if ((squadController.State == SquadController.SquadControllerStateType.SquadControllerStateAttack) && (squadController.lockedTarget != null) && (squadController.lockedTarget.Alive())) {
                float dis = (squadController.lockedTarget.GetTransform().position - m_character.GetTransform().position).sqrMagnitude;

                // Band test on the squared distance: guardRange 5 and shootRangeLimitMin 1 chase
                // when it lies between 1 and 24.5, so from 1 unit up to about 4.95 units; this
                // distance includes z.
                if (dis <= m_character.guardRange * m_character.guardRange - 0.5f && dis >= m_character.shootRangeLimitMin * m_character.shootRangeLimitMin) {
                    m_character.ChangeAIState("Chase", true);
                    return;
                }
            }
            Vector3 point = m_character.BoundPoint.position;
            if (Util.s_autoAttack) {
                if (squadController.State == SquadController.SquadControllerStateType.SquadControllerStateAttack) {
                    if ((m_character.lockedTarget == null) || (!m_character.lockedTarget.Alive())) {
                        m_character.lockedTarget = GameBattle.Instance.GetTargetByLockType(m_character);
                    }
                    if (m_character.lockedTarget != null) {
                        // A target outside the band is released so that the next update searches
                        // again instead of holding an unusable lock.
                        float dis = (m_character.lockedTarget.GetTransform().position - m_character.GetTransform().position).sqrMagnitude;
                        if (dis <= m_character.guardRange * m_character.guardRange - 0.5f && dis >= m_character.shootRangeLimitMin * m_character.shootRangeLimitMin) {
                            m_character.ChangeAIState("Chase", true);
                            return;
                        } else {
                            m_character.lockedTarget = null;
                        }
                    }
                    if (m_character.lockedTarget == null && squadController.State == SquadController.SquadControllerStateType.SquadControllerStateAttack) {
                        m_character.FlipX = false;
                        m_character.AnimationPlay("Move", true, -1);
                        // With no target in auto attack mode, the player advances right at
                        // MoveSpeed for as long as the squad keeps attacking.
                        m_character.GetTransform().Translate(Vector3.right * m_character.MoveSpeed * deltaTime);
                    }
                }
            } else {
                if (squadController.State == SquadController.SquadControllerStateType.SquadControllerStateForward) {
                    if ((m_character.lockedTarget == null) || (!m_character.lockedTarget.Alive())) {
                        // A positive minimum range asks GameBattle for a target between that
                        // minimum and shootRange; otherwise the usual lock-type lookup is used.
                        if (m_character.shootRangeLimitMin > 0) {
                            m_character.lockedTarget = GameBattle.Instance.GetObjFromInDistance(m_character, m_character.shootRangeLimitMin, m_character.shootRange);
                        } else {
                            m_character.lockedTarget = GameBattle.Instance.GetTargetByLockType(m_character);
                        }
                    }
                    if (m_character.lockedTarget != null) {
                        float dis = (m_character.lockedTarget.GetTransform().position - m_character.GetTransform().position).sqrMagnitude;
                        if (m_character.shootAble) {
                            // Uses the same 0.5 margin as Chase: shootRange 3 attacks when the
                            // squared distance is under 8.5 and at least the squared minimum.
                            if (dis < m_character.shootRange * m_character.shootRange - 0.5f && dis >= m_character.shootRangeLimitMin * m_character.shootRangeLimitMin) {
                                m_character.ChangeAIState("Attack", true);
                                return;
                            }
                        } else {
                            // Melee members only chase targets within 1 unit (squared 1); farther
                            // ones are released.
                            if (dis <= 1) {
                                m_character.ChangeAIState("Chase", true);
                                return;
                            } else {
                                m_character.lockedTarget = null;
                            }
                        }
                    }
                }
            }
            if (squadController.State == SquadController.SquadControllerStateType.SquadControllerStateForward) {
                Vector3 pos = point;
                Vector3 dir = pos - m_character.GetTransform().position;
                dir = new Vector3(dir.x, dir.y, 0f);
                float sqrtMag = dir.sqrMagnitude;
                // 2.25 is 1.5 squared: beyond 1.5 units from the slot (x and y) the player hands
                // over to SquadReturn, between 0.1 and 1.5 units it walks back here, and within
                // 0.1 units (0.01 squared) it stands idle.
                if (sqrtMag > 2.25f) {
                    m_character.ChangeAIState("SquadReturn", true);
                    return;
                }
                if (sqrtMag > 0.01f) {
                    m_character.FaceTo(pos);
                    m_timer = 0.0f;
                    m_character.AnimationPlay("Move", true, -1);
                    m_character.GetTransform().Translate(dir.normalized * m_character.MoveSpeed * deltaTime);
                    if (sqrtMag <= 0.01f) {
                        m_character.FlipX = false;
                    }
                } else {
                    if (!m_character.AnimationPlaying("Under_fire")) {
                        m_timer = 0.0f;
                    }
                    m_character.AnimationPlay("Idle", true, -1);
                }
            }
        }
    }
}
