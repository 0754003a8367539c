/*
 * A pet wolf that stays near a master anchor Transform, chases and bites enemies within its
 * master's shoot range, and expires after a lifetime. InitPet stores the master and the anchor and
 * hides the wolf. SetPet shows it at the anchor, restores hp, enters Idle, plays an appear effect
 * on a child animation and starts the lifetime timer. Idle switches to Attack when a live, visible
 * enemy is near, and otherwise walks back to the anchor. Attack locks the nearest enemy, strikes
 * when close enough and walks toward it when not. Update's lifetime check and OnDeathOver both end
 * with Destroy(false).
 */
using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
    public class Wolf : Character
    {
        private float m_timer;

        /// <summary>
        /// Set in InitPet. Both states query its enemy mask and shoot range, so InitPet must
        /// precede SetPet.
        /// </summary>
        private Player m_master;
        /// <summary>
        /// The point the wolf returns to when idle. It is also where SetPet places the wolf.
        /// </summary>
        private Transform m_masterPosition;
        //出生时动画
        private SkeletonAnimation m_animAppear;

        /// <summary>
        /// Wolf derives from Character, not SummonObject, so it keeps its own lifetime and
        /// elapsed-time counter. Both are set in SetPet.
        /// </summary>
        private float m_lifeTime;
        private float m_liftTimer;

        private bool m_bAttack;

        public Wolf()
        {
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_PET;
        }

        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);
            // The pet layer is fixed for wolves whatever the master's layer.
            Layer = GameLayer.Pet;           
            //FSM

            AIState idle = new AIState(this, "Idle");
            idle.SetCustomFunc(OnStateIdel);
            AIState attack = new AIState(this, "Attack");
            attack.SetCustomFunc(OnStateAttack);
            AIState death = new AIState(this, "Death");
            death.SetCustomFunc(OnStateDeath);
            AddAIState(idle.name, idle);
            AddAIState(attack.name, attack);
            AddAIState(death.name, death);
            SetDefaultAIState(idle);
            // Transform.Find returns null when no child named animAppear exists, so the prefab
            // must have that child.
            m_animAppear = GetTransform().Find("animAppear").gameObject.GetComponent<SkeletonAnimation>();          
        }

        /// <summary>
        /// 初始化宠物数据
        /// </summary>
        /// <param name="master"></param>
        public void InitPet(Player master,Transform position)
        {
            m_master = master;
            m_masterPosition = position;
            GetGameObject().SetActive(false);
        }

        /// <summary>
        /// 召唤宠物
        /// </summary>
        /// <param name="lifeTime"></param>
        public void SetPet(float lifeTime)
        {
            GetGameObject().SetActive(true);
            // Reads the anchor stored by InitPet, so InitPet must run first.
            GetTransform().position = m_masterPosition.position;

            hp = hpMax;
            SwitchFSM(GetAIState("Idle"));

            // The appear effect plays on the child animation, separate from the wolf's own
            // animations, and runs once.
            m_animAppear.skeleton.SetToSetupPose();
            m_animAppear.state.SetAnimation(0, "hero02_skill_01_01", false);
            m_lifeTime = lifeTime;
            m_liftTimer = 0;

        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            m_liftTimer += deltaTime;
            // There is no -1 case here, so every lifetime expires. For example, lifetime 8 ends
            // the wolf once frame times add up to 8 seconds.
            if (m_liftTimer >= m_lifeTime)
            {
                //销毁
                Destroy(false);
            }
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
            // No source is set here, so hits carry whatever source the base info has.
            return new HitInfo(base.GetHitInfo());
        }

        public override void HitResult(HitResultInfo result)
        {

            base.HitResult(result);

        }

        public override void OnDeathOver()
        {
            base.OnDeathOver();
            Destroy(false);
        }
        public void Resurgence()
        {
            SwitchFSM(GetDefaultAIState());
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }


        #region FSM

        public void OnStateIdel(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        int layer = m_master.GetEnemyLayerMask();
                        bool found = false;
                        // The scan radius is the master's shootRange, not the wolf's own.
                        Collider[] shootCollider = Physics.OverlapSphere(GetTransform().position, m_master.shootRange, layer);
                        if (shootCollider.Length > 0)
                        {
                            for (int i = 0, count = shootCollider.Length; i < count; i++)
                            {
                                OMH2BindObject posObj = shootCollider[i].gameObject.GetComponent<OMH2BindObject>();
                                if (posObj != null)
                                {
                                    Character target = posObj.GetObject() as Character;
                                    // One live, visible enemy is enough to switch to Attack; break
                                    // stops at the first match.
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
                            MoveDirection = m_masterPosition.position - GetTransform().position;
                            float distance = MoveDirection.sqrMagnitude;
                            // 0.25 is 0.5 squared, so the wolf idles once within half a unit of
                            // the anchor.
                            if (distance < 0.25f)
                            {
                                AnimationPlay("Idle", true);
                            }
                            else
                            {
                                // State callbacks get no delta parameter, so movement uses
                                // Time.deltaTime.
                                GetTransform().Translate(MoveDirection.normalized * MoveSpeed * Time.deltaTime, Space.World);
                                AnimationPlay("Move", true);
                                // The angle from the x axis ignores the sign of z. For example,
                                // (-1,0,0) gives 180 and flips the sprite, while (0,0,1) gives 90
                                // and does not.
                                float angle = Vector3.Angle(Vector3.right, MoveDirection);
                                FlipX = angle > 90;
                            }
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
                        int layer = m_master.GetEnemyLayerMask();
                        Collider[] shootCollider = Physics.OverlapSphere(GetTransform().position, m_master.shootRange, layer);
                        if (shootCollider.Length > 0)
                        {
                            // Nearest-enemy selection works as in the Totem: collider 0 seeds the
                            // choice and is replaced only by a closer collider that has a bind
                            // object. If collider 0 has none, the previous lockedTarget is kept.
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

                        if (lockedTarget != null && lockedTarget.Alive())
                        {
                            Vector3 attackPos = lockedTarget.GetMeleePoint(this);
                            Vector3 dirAttackPos = attackPos - GetTransform().position;
                            float targetDistance = dirAttackPos.sqrMagnitude;
                            // The margin is 0.5 either way. For example, attackRange 2 requires a
                            // squared distance under 2.25, which is 1.5 units, to the melee point.
                            float range = shootAble ? 0.5f : 0.5f;
                            if (targetDistance < (attackRange - range) * (attackRange - range))
                            {
                                FaceTo(lockedTarget);
                                if (attackPermit() )
                                {
                                    //对目标进行攻击
                                    m_bAttack = true;
                                    AnimationPlay("Attack", false, hitInfo.frequency);
                                    doAttack();                                   
                                }
                                else if (!AnimationPlaying("Attack"))
                                {
                                    AnimationPlay("Idle", true);
                                }
                            }
                            else
                            {
                                m_bAttack = false;
                                // Chasing waits until any attack animation finishes, so a strike
                                // in progress is not cut short by a move.
                                if (!AnimationPlaying("Attack"))
                                {
                                    // The wolf walks toward the target's melee point, not the
                                    // target's centre, and flips by the same x-axis angle rule as
                                    // in Idle.
                                    MoveDirection = dirAttackPos;
                                    GetTransform().Translate(MoveDirection.normalized * MoveSpeed * Time.deltaTime, Space.World);
                                    float angle = Vector3.Angle(Vector3.right, MoveDirection);
                                    FlipX = angle > 90;
                                    AnimationPlay("Move", true);
                                }                                
                            }
                        }
                        else
                        {
                            // A lost or dead target returns the wolf to Idle, which walks it back
                            // to the anchor.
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
        #endregion
    }
}
