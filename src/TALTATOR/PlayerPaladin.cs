/*
 * Player subclass whose Update calls Player.Update and whose hp property passes reads and writes
 * straight to the base hp. Its Initialize override has an empty body in place of
 * Player.Initialize.
 */
using UnityEngine;

namespace TALTATOR
{
    public class PlayerPaladin : Player
    {
        #region variables
        private DataConf.Conf_PassiveSkillData m_passiveSkillData;
        /// <summary>
        /// 被动技能是否可以使用
        /// </summary>
        private bool m_passiveSkillEnable;
        float m_passiveSKillAddDmg;
        /// <summary>
        /// 一技能被动影响(角色点射一次提高射速)
        /// </summary>
        float m_skillChangeSpeed;
        private GameObject m_skillWhirwind;
        #endregion

        public PlayerPaladin()
        {   
        }

        /// <summary>
        /// This override does not call Player.Initialize, so the timer manager and fightingList
        /// that the inherited Update and OnHit use are not created through this call.
        /// </summary>
        public override void Initialize(GameObject prefab)
        {
            
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        public override int hp
        {
            get
            {
                return base.hp;
            }
            set
            {
                // Writes go straight to the base hp with no clamping or extra effect here, so
                // assignments such as hp = hpMax in Player behave as in the base class.
                base.hp = value;
            }
        }

        void OnSkillRelease(AIState.AIPhase phase)
        {

        }
    }
}
