/*
 * Models a breakable box with a two-state machine. Initialize caches the Spine animation and the
 * break sound on the game object, then registers Idle, which loops the idle animation, and Death.
 * OnHit subtracts damage and, once the box is no longer alive, decides whether this client reports
 * the break before switching to Death. Death's Enter plays the break animation and sound and, if
 * that decision was true, sends a BoxBreak request with the box's x and z. Death's Update destroys
 * the box after the break animation finishes. m_sendMessage is the only link between OnHit and
 * Death, so it must be set before the switch.
 */
using System;
using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
    public class Box : OMH2ActiveObject
    {
        private SkeletonAnimation m_skeletonAnimation;
        private string m_animIdle = "xz_sby"; //待机
        private string m_animBreak = "xz_polie";   //破坏

        private int m_state;//状态

        private EffectAudioBehaviour m_audioBroken;

        /// <summary>
        /// Set in OnHit on the killing hit and read once in Death's Enter. It is true for a kill by
        /// the local player, or for a bombing hit whose source is missing or not dynamic. It is
        /// false otherwise.
        /// </summary>
        private bool m_sendMessage;

        //初始化
        public Box()
        {
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_ACTIVEOBJ;
        }
        public override void Initialize(GameObject gameObject)
        {
            base.Initialize(gameObject);
            m_skeletonAnimation = m_gameObject.GetComponent<SkeletonAnimation>();
   
            AIState idle = new AIState(this, "Idle");
            idle.SetCustomFunc(OnStateIdle);
            AIState death = new AIState(this, "Death");
            death.SetCustomFunc(OnStateDeath);
            AddAIState(idle.name, idle);            
            AddAIState(death.name, death);
            SetDefaultAIState(idle);
            // Taken from the same game object as the animation. Death's Enter calls PlaySFX on it,
            // so the prefab must carry this component before Death is entered.
            m_audioBroken = GetGameObject().GetComponent<EffectAudioBehaviour>();
        }

        //受击
        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            HitResultInfo result = new HitResultInfo();
            hp -= (int)hitInfo.damage;
            if (!Alive())
            {               
                // A dynamic source is cast straight to Player, so only a kill made by the local
                // player sets the flag. A remote player's kill leaves it false.
                if(hitInfo.source!=null && hitInfo.source.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_DYNAMIC)
                {
                    Player player = (Player)hitInfo.source;
                    if (player.isLocalPlayer) m_sendMessage = true;
                    else m_sendMessage = false;
                }
                else if(hitInfo.hurtType == Defined.HurtType.Bombing)
                {
                    m_sendMessage = true;
                }
                else m_sendMessage = false;

                  SwitchFSM(GetAIState("Death"));
            }
            result.isHit = true;           
            return result;
        }

        //销毁
        public override void OnDestroy()
        {            
            base.OnDestroy();
            Destroy(GetGameObject());
        }
        #region FSM

        public void OnStateIdle(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {                
                        m_skeletonAnimation.Skeleton.SetToSetupPose();
                        m_skeletonAnimation.state.SetAnimation(0, m_animIdle, true);
                    }
                    break;
                case AIState.AIPhase.Update:
                    {                   
                    }
                    break;
                case AIState.AIPhase.Exit:
                    {
                        
                    }
                    break;
            }
        }

        public void OnStateDeath(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {                       
                        m_skeletonAnimation.Skeleton.SetToSetupPose();
                        m_skeletonAnimation.state.SetAnimation(0, m_animBreak, false);
                        m_audioBroken.PlaySFX();

                        if (m_sendMessage)
                        {
                            wsProtocalManager.Instance.SendRequest(Command.Type.BoxBreak, GetTransform().position.x, GetTransform().position.z);
                        }
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        // The break animation was set with loop false, so IsComplete turns true
                        // only after it has played through. The object is destroyed only then.
                        if(m_skeletonAnimation.state.GetCurrent(0).IsComplete)
                        {
                            OnDestroy();
                        }
                    }
                    break;
                case AIState.AIPhase.Exit:
                    {                        
                    }
                    break;
            }
        }

        #endregion
    }
}
