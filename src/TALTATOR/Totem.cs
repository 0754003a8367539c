/*
 * A summoned totem owned by a master Player that appears, idles, attacks nearby enemies and dies
 * through four states. InitPet binds the master and prepares hidden hp bars. SetActive restores
 * hp, copies layer and group from the master, chooses the ally or enemy bar, registers the totem
 * and enters Appear. Appear plays once, then moves to Idle. Idle scans for a live, visible enemy
 * within shootRange and switches to Attack. Attack locks the nearest enemy and strikes on its
 * cooldown, falling back to Idle when the target is gone or out of range. DeActive unregisters the
 * totem.
 */
using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
    /// <summary>
    /// 图腾单位
    /// </summary>
    public class Totem : SummonObject
    {
        //出生时动画
        private string m_animAppear = "start";
        //待机
        private string m_animIdle = "sby";
        //攻击
        private string m_animAttack = "atk";
        //死亡
        private string m_animDeath = "die";
        //消失时动画
        private string m_animDisappear = "start";
        //爆炸动画
        private string m_animBomb = "hero05_skill_baozha";

        /// <summary>
        /// Set in InitPet. It is read by SetActive, GetHitInfo and each state that needs the enemy
        /// layer mask, so InitPet must run before any of them.
        /// </summary>
        private Player m_master;
        private Transform m_masterPosition;

        private SkeletonAnimation m_animation;

        /// <summary>
        /// Reset to false on entering Attack and set to true each time an attack starts.
        /// </summary>
        private bool m_bAttack;

        public Totem()
        {
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_PET;
        }

        public override void Initialize(GameObject prefab)
        {         
            base.Initialize(prefab);     
            AIState idle = new AIState(this, "Idle");
            idle.SetCustomFunc(OnStateIdel);
            AIState attack = new AIState(this, "Attack");
            attack.SetCustomFunc(OnStateAttack);
            AIState death = new AIState(this, "Death");
            death.SetCustomFunc(OnStateDeath);
            AIState appear = new AIState(this, "Appear");
            appear.SetCustomFunc(OnStateAppear);
            AddAIState(idle.name, idle);
            AddAIState(attack.name, attack);
            AddAIState(death.name, death);
            AddAIState(appear.name, appear);
            SetDefaultAIState(idle);
            // Used by every state that starts an animation on track 0.
            m_animation = m_gameObject.GetComponent<SkeletonAnimation>();
        }

        /// <summary>
        /// 初始化宠物数据
        /// </summary>
        /// <param name="master"></param>
        public void InitPet(Player master, int id)
        {            
            m_master = master;
            GetGameObject().SetActive(false);
            this.Layer = m_master.Layer;
            // For example, master uid "p1" with id 3 gives "p1_3". DeActive removes the totem from
            // the team data by this uid.
            uid = master.uid + "_" + id;        
            UIHpBarManager.Instance.CreateHpBarOnLine(this);
            hpBarAllian.SetActive(false);
            hpBarEnemy.SetActive(false);
        }

        /// <summary>
        /// 召唤宠物
        /// </summary>
        /// <param name="lifeTime"></param>
        public override void SetActive(float lifeTime,Vector3 position)
        {
            base.SetActive(lifeTime, position);
            hp = hpMax;
            // Entering Appear rather than the default Idle makes the start animation play before
            // the totem can look for enemies.
            SwitchFSM(GetAIState("Appear"));
            m_lifeTime = lifeTime;
            Layer = m_master.Layer;
            // groupType is copied before AddToTeamData below, so the totem is registered under its
            // master's group.
            this.groupType = m_master.groupType;
            // A matching layer puts the totem on the local player's side. hpBar remembers the
            // chosen bar so DeActive can hide it.
            if (m_master.Layer == GameLogic.Instance.player.Layer)
            {
                hpBarAllian.SetActive(true);
                hpBarEnemy.SetActive(false);
                hpBar = hpBarAllian;
            }
            else
            {
                hpBarAllian.SetActive(false);
                hpBarEnemy.SetActive(true);
                hpBar = hpBarEnemy;
            }
            GameLogic.Instance.AddToTeamData(groupType, uid);
            GameLogic.Instance.AddToAllPlayer(this);
        }

        public void SetBomb()
        {

        }


        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);           
        }

        public override void SetGameData(DataConf.Conf_RoleData data)
        {
            base.SetGameData(data);
            MoveSpeed = OriginalMoveSpeed = data.moveSpeed;
            hpMax = hp = data.hp;
            mpMax = mp = data.mp;
            hitInfo.damage = data.atk;
            attackRange = data.attackRange;
            shootAble = data.attackRange > 0;
            shootRange = data.attackRange;
            hitInfo.frequency = data.attackFrequency;
            guardRange = data.guardRange;
            AttackType = data.attackType;
            skillHitInfo = new HitInfo();
        }

        public override HitInfo GetHitInfo()
        {
            // Hits are attributed to the master. isServer follows whether the master is the local
            // player.
            HitInfo info = base.GetHitInfo();
            info.source = m_master;
            info.isServer = m_master.isLocalPlayer;
            return new HitInfo(info);
        }

        public override void HitResult(HitResultInfo result)
        {
            base.HitResult(result);
        }

        /// <summary>
        /// Reached from the Death state once its animation completes; DeActive then hides and
        /// unregisters the totem.
        /// </summary>
        public override void OnDeathOver()
        {
            base.OnDeathOver();
            DeActive();
        }

        public override void DeActive()
        {
            base.DeActive();
            hpBar.SetActive(false);
            //移除本队数据
            GameLogic.Instance.RemoveFromTeamData(groupType, uid);
            GameLogic.Instance.RemoveFromAllPlayer(this);
        }

        /// <summary>
        /// Returns the totem to its default Idle state.
        /// </summary>
        public void Resurgence()
        {
            SwitchFSM(GetDefaultAIState());
        }
        
        public override void OnDestroy()
        {
            // hp is zeroed and the totem deactivated rather than destroyed, so it can be summoned
            // again.
            hp = 0;
            DeActive();
        }
        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            HitResultInfo result = new HitResultInfo();
            return base.OnHit(hitInfo);
        }
        
        #region FSM

        public void OnStateIdel(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {
                        m_animation.skeleton.SetToSetupPose();
                        m_animation.state.SetAnimation(0, m_animIdle, true);
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        // The master's enemy mask is used, so the totem targets whoever its master
                        // considers an enemy.
                        int layer = m_master.GetEnemyLayerMask();
                        bool found = false;
                        // shootRange equals the configured attackRange from SetGameData.
                        Collider[] shootCollider = Physics.OverlapSphere(GetTransform().position, shootRange, layer);
                        if (shootCollider.Length > 0)
                        {
                            for (int i = 0, count = shootCollider.Length; i < count; i++)
                            {
                                OMH2BindObject posObj = shootCollider[i].gameObject.GetComponent<OMH2BindObject>();
                                if (posObj != null)
                                {
                                    Character target = posObj.GetObject() as Character;
                                    // One live, visible enemy is enough to leave Idle; break stops
                                    // the scan at the first match.
                                    if (target.Alive() && target.isVisible)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (found)
                        {                           
                            ChangeAIState("Attack", true);
                        }
                        else
                        {
                        }
                    }
                    break;
                case AIState.AIPhase.Exit:
                    {
                    }
                    break;
            }
        }

        public void OnStateAttack(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {
                        m_bAttack = false;
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        int layer =m_master. GetEnemyLayerMask();
                        Collider[] shootCollider = Physics.OverlapSphere(GetTransform().position, shootRange, layer);
                        if (shootCollider.Length > 0)
                        {
                            // Collider 0 seeds the search. If it has no bind object, no
                            // retargeting happens this update and any earlier lockedTarget is
                            // kept.
                            OMH2BindObject posObj = shootCollider[0].gameObject.GetComponent<OMH2BindObject>();
                            if (posObj != null)
                            {
                                Character target = posObj.GetObject() as Character;
                                //选择最近的敌人
                                float n_distance = (target.GetTransform().position - GetTransform().position).sqrMagnitude;
                                for (int i = 1, count = shootCollider.Length; i < count; i++)
                                {
                                    float t_distance = (shootCollider[i].transform.position - GetTransform().position).sqrMagnitude;
                                    if (t_distance < n_distance)
                                    {
                                        OMH2BindObject bindObjTemp = shootCollider[i].gameObject.GetComponent<OMH2BindObject>();
                                        if (bindObjTemp != null)
                                        {                                         
                                            target = bindObjTemp.GetObject() as Character;
                                            n_distance = t_distance;
                                        }
                                    }
                                }
                                lockedTarget = target;
                            }
                            
                        }

                        // lockedTarget can survive from earlier updates when nothing overlaps, so
                        // it is checked for null and life here.
                        if (lockedTarget != null && lockedTarget.Alive())
                        {
                            Vector3 attackPos = lockedTarget.GetMeleePoint(this);
                            Vector3 dirAttackPos = attackPos - GetTransform().position;
                            float targetDistance = dirAttackPos.sqrMagnitude;
                            // The margin is 0.5 either way. The melee point must lie within
                            // attackRange minus 0.5; for example, attackRange 3 gives a squared
                            // limit of 6.25, which is 2.5 units.
                            float range = shootAble ? 0.5f : 0.5f;
                            if (targetDistance < (attackRange - range) * (attackRange - range))
                            {
                                FaceTo(lockedTarget);
                                // attackPermit paces the attacks. Between attacks, the idle loop
                                // resumes only after the attack animation has finished.
                                if (attackPermit())
                                {
                                    //对目标进行攻击
                                    m_bAttack = true;
                                    m_animation.skeleton.SetToSetupPose();
                                    m_animation.state.SetAnimation(0, m_animAttack, false);
                                    doAttack();
                                }
                                else if (m_animation.state.GetCurrent(0).IsComplete)
                                {
                                    m_animation.skeleton.SetToSetupPose();
                                    m_animation.state.SetAnimation(0, m_animIdle, true);
                                }
                            }
                            else
                            {
                                // The totem never moves, so a target beyond reach sends it back to
                                // Idle to rescan.
                                ChangeToDefaultAIState();
                            }
                        }
                        else
                        {
                            ChangeToDefaultAIState();
                        }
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
                        m_animation.skeleton.SetToSetupPose();
                        // The death animation plays once; its completion is detected in the Update
                        // phase below.
                        m_animation.state.SetAnimation(0, m_animDeath, false);
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        if (m_skeletonAnimation.state.GetCurrent(0).IsComplete)
                        {
                            // OnDeathOver ends in DeActive, which hides and unregisters the totem.
                            OnDeathOver();
                        }
                    }
                    break;
                case AIState.AIPhase.Exit:
                    {                    }
                    break;
            }
        }
        public void OnStateAppear(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {
                        m_animation.skeleton.SetToSetupPose();
                        // The appear animation is set without looping, so the Update phase can
                        // wait for it to complete.
                        m_animation.state.SetAnimation(0, m_animAppear, false);
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        if (m_skeletonAnimation.state.GetCurrent(0).IsComplete)
                        {
                            ChangeAIState("Idle", true);
                        }

                    }
                    break;
                case AIState.AIPhase.Exit:
                    {
                        
                    }
                    break;
            }
        }

        /// <summary>
        /// 爆炸
        /// </summary>
        void DoBomb()
        {
            //播放动画
            m_animation.state.ClearTrack(0);
            // Track 0 is cleared and the pose reset, so the bomb animation replaces whatever was
            // playing.
            m_animation.skeleton.SetToSetupPose();
            m_animation.state.SetAnimation(0, m_animBomb, false);


            int layer = m_master.GetEnemyLayerMask();
            // The radius is 2 units, and only the first collider found is considered.
            Collider[] colliders = Physics.OverlapSphere(GetTransform().position, 2, layer);
            if (colliders.Length > 0)
            {
                OMH2BindObject bindObj = colliders[0].gameObject.GetComponent<OMH2BindObject>();
                if (bindObj != null)
                {
                    Character target = bindObj.GetObject() as Character;
                    if (target.Alive())
                    {
                        //伤害计算
                        DataConf.Conf_SkillData skillData = heroSkillManager.GetCurrentSkillData();
                        // The skill value is truncated to int. In offline mode it is subtracted
                        // directly from the target's hp rather than going through OnHit.
                        int damage = (int)skillData.value;
                        if (Util.s_offlineMode)
                        {
                            target.hp -= damage;
                        }
                        else if (isLocalPlayer)
                        {
                        }
                    }
                }
            }
        }       

        #endregion
    }
}
