/*
 * Player subclass whose Update only calls Player.Update, while its Initialize and LoadResources
 * overrides have empty bodies in place of the base versions.
 */
using UnityEngine;

namespace TALTATOR
{
    public class PlayerHunter : Player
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
        private float m_petLifeTime;
        private int m_petCount = 3;

        private Wolf[] m_wolfs;
        #endregion

        public PlayerHunter()
        {
        }

        /// <summary>
        /// This override does not call Player.Initialize, so the Casting state, timer manager,
        /// fightingList and mode objects that method creates are not set up through this call.
        /// </summary>
        public override void Initialize(GameObject prefab)
        {
            
        }

        /// <summary>
        /// 特殊技能资源载入（播放动作所需的资源）
        /// </summary>
        protected override void LoadResources()
        {
        }

        public override void Update(float deltaTime)
        {
            // Player.Update advances m_timerManager and reads fightingList, both of which
            // Player.Initialize creates.
            base.Update(deltaTime);
        }

        void OnSkillRelease(AIState.AIPhase phase)
        {
        }
    }
}
