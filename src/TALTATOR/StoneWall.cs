/*
 * A summoned wall owned by a master Player, with an Idle state that does nothing. InitPet binds
 * the master, hides the object, builds its hp bars and derives a uid from the master's. SetActive
 * shows the parent object and restores hp. It then picks the ally or enemy hp bar by comparing
 * layers with the local player, turns the parent along the master's skill direction, and registers
 * the wall in the team and player lists. DeActive undoes that registration and hides the parent
 * again; both OnDeathOver and OnDestroy route through it. InitPet must precede SetActive.
 */
using UnityEngine;


namespace TALTATOR
{
    /// <summary>
    /// 石墙单位
    /// </summary>
    public class StoneWall : SummonObject
    {
        private Player m_master;  

        public StoneWall()
        {
        }

        public override void Initialize(GameObject prefab)
        {           
            base.Initialize(prefab);
                     
            //FSM
            AIState idle = new AIState(this, "Idle");
            idle.SetCustomFunc(OnStateIdle);
            AddAIState(idle.name, idle);
            SetDefaultAIState(idle);
        }

        /// <summary>
        /// 初始化宠物数据
        /// </summary>
        /// <param name="master"></param>
        public void InitPet(Player master,int id)
        {          
            m_master = master;
            GetGameObject().SetActive(false);
            this.Layer = m_master.Layer;
            // For example, a master uid "p1" with id 2 gives "p1_2". DeActive removes team data by
            // this uid, so each summon needs a distinct id.
            uid = master.uid + "_"+id;
            UIHpBarManager.Instance.CreateHpBarOnLine(this);
            hpBarAllian.SetActive(false);
            hpBarEnemy.SetActive(false);
        }
        /// <summary>
        /// 召唤宠物
        /// </summary>
        /// <param name="lifeTime"></param>
        public override void SetActive(float lifeTime, Vector3 position)
        {
            // The parent is activated first because the base SetActive only activates this object,
            // which stays hidden under an inactive parent. The rotation below is also applied to
            // the parent.
            m_gameObject.transform.parent.gameObject.SetActive(true);
            base.SetActive(lifeTime, position);

            hp = hpMax;
            SwitchFSM(GetAIState("Idle"));
            m_lifeTime = lifeTime;
            // A matching layer means the wall is on the local player's side. hpBar keeps the
            // chosen bar so DeActive hides the right one.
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
            Layer = m_master.Layer;
            //旋转角度为两menber的角度
            Vector3 targetRotation = m_master.skillPosition - m_master.GetTransform().position;
            targetRotation = targetRotation.normalized;
            // For example, a direction of (1,0,1) normalizes to x and z of about 0.707, giving 45
            // degrees, and the parent is turned -45 about y. Atan yields only -90 to 90, so
            // (-1,0,-1) produces the same 45.
            float angle = Mathf.Atan(targetRotation.z / targetRotation.x) * Mathf.Rad2Deg;
            // The parent is reset to identity before Rotate, so angles from earlier summons do not
            // accumulate.
            m_gameObject.transform.parent.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            m_gameObject.transform.parent.transform.Rotate(new Vector3(0, -angle, 0));

            GameLogic.Instance.AddToTeamData(groupType, uid);
            GameLogic.Instance.AddToAllPlayer(this);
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
            HitInfo info = base.GetHitInfo();
            info.source = m_master;
            info.isServer = m_master.isLocalPlayer;
            return new HitInfo(info);
        }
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
            SetVisible(false, true);
            // Reverses the parent activation done in SetActive.
            m_transform.parent.gameObject.SetActive(false);
        }
        
        public override void OnDestroy()
        {
            // hp is zeroed and the wall deactivated rather than destroyed, so InitPet's object can
            // be summoned again through SetActive.
            hp = 0;
            DeActive();
        }
        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            HitResultInfo result = base.OnHit(hitInfo);
            return result;
        }


        #region FSM

        public void OnStateIdle(AIState.AIPhase phase)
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
