/*
 * Death state. On entry it stops firing and aiming, clears the upper-body animation and plays
 * Death on the lower body. Once that clip stops, OnUpdate calls OnDeathOver, and in offline mode
 * also resets the character.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace TALTATOR {
    // 启动复活进入NetAIStateIdle没有时延
	internal class NetAIStateDeath : AIState
	{

		private Character m_character;
		private float m_timer;
        private float m_resTime;
        /// <summary>
        /// Makes the end-of-death handling run only once per entry; OnEnter clears it.
        /// </summary>
        private bool m_bWaitingRes= false;
        private bool m_bHasRes = false;

        public NetAIStateDeath(Character character, string name):base(character, name) {
            m_character = character;
        }

		protected override void OnEnter()
		{
            m_character.isFire = false;
            m_character.isAiming = false;
			
			//关闭开火动画的特效(特效只检查isFire清理,Fire的动画的开启关闭写在isShootOnce里面)
			m_character.SetFire(false);  
			
			m_bHasRes = false;
            
            m_timer = 0f;

			m_bWaitingRes = false;
			
            // The upper body is emptied so that only the Death clip shows.
            m_character.SkeletonAnimUp.SetEmptyAnimation();

            m_character.SkeletonAnimDown.AnimationPlay("Death");

		}

		protected override void OnExit()
		{
            
		}

		protected override void OnUpdate(float deltaTime) {
            // Once the clip ends, this runs once and calls OnDeathOver;
            // offline, Reset then brings the character back.
            if (!m_bWaitingRes && !m_character.SkeletonAnimDown.AnimationPlaying("Death")) 
			{	
                m_bWaitingRes = true;
                //清人
                m_character.OnDeathOver();
                if (Util.s_offlineMode)
                {
                    m_character.Reset();
                }
            }
		}
	}
}
