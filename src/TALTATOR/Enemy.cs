/*
 * Computer-side enemy character. Initialize sets its layer, seven named AI states with Idle as the
 * default, and fixed base stats. Spawn points place the enemy and call Reset. On death it clears
 * the squad's locked target. When the death sequence ends, Destroy hands the enemy back to its
 * spawn point, queues it for removal from GameBattle's computer list and lowers the shared enemy
 * count, hiding it instead of destroying its object.
 */
using Spine;
using UnityEngine;
using Spine.Unity;
using Spine.Unity.Modules;
using TALTATOR;

namespace TALTATOR
{
    public class Enemy : Character
    {
        public bool isBoss { get; set; }
        public enum EnemyType
        {
            Slime,          //史莱姆
            SlimeKing,      //史莱姆王
            Wolf,           //狼人    
            Orc,            //兽人
            Bat,            //蝙蝠
            Boar,           //野猪
            BigOrc,         //兽人巨人
            Goblin,         //地精
        }

        /// <summary>
        /// Records where and in which wave this enemy came from. spawnWave is passed to the spawn
        /// point's KillEnemy or Disable, where 0 means a single spawn point.
        /// </summary>
        public class SpawnInfo
        {
            public EnemySpawnPoint spawnPoint;    //出生点
            public int spawnWave;                 //出生波数
            public int triggerID;
        }

        public SpawnInfo spawnInfo { get; set; }
        public EnemyType enemyType { get; set; }

        public string enemyName { get; set; }

        private float m_skillTimer = 0;//技能CD计时器
        private float skillUseDuaration = 5f;

        /// <summary>
        /// Sets the side and object type before any Initialize call.
        /// </summary>
        public Enemy()
        {
            clique = OMH2ActiveObject.Clique.Computer;
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY;
        }

        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);

            //设置层
            Layer = GameLayer.Enemy;

            //添加状态机
            AIStateMove ai_move = new AIStateMove(this, "Move");
            ai_move.speed = MoveSpeed;
            AIStateIdle ai_idle = new AIStateIdle(this, "Idle");
            AIStateHurt ai_hurt = new AIStateHurt(this, "Hurt");
            ai_hurt.enterOnly = true;
            AIStateDeath ai_death = new AIStateDeath(this, "Death");
            AIStateChase ai_chase = new AIStateChase(this, "Chase");
            AIStateAttack ai_attack = new AIStateAttack(this, "Attack");
            AIStateReturn ai_return = new AIStateReturn(this, "Return");
            // States are stored by name, so each name must be unique. Idle is both the starting
            // state and the default that Reset returns to.
            AddAIState(ai_move.name, ai_move);
            AddAIState(ai_idle.name, ai_idle);
            AddAIState(ai_hurt.name, ai_hurt);
            AddAIState(ai_death.name, ai_death);
            AddAIState(ai_chase.name, ai_chase);
            AddAIState(ai_attack.name, ai_attack);
            AddAIState(ai_return.name, ai_return);
            SetDefaultAIState(ai_idle);
            SwitchFSM(ai_idle);


            //设置角色属性
            hp = hpMax = 100;
            hitInfo.damage = 10;
            hitInfo.frequency = 0.5f;
            guardRange = 3f;
            chaseRange = 6f;
            MoveSpeed = 1f;

            // A fresh SpawnInfo has no spawn point and a wave of 0, so Destroy skips the
            // spawn-point callback until a spawner fills it in.
            spawnInfo = new SpawnInfo();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        public override void OnDeath()
        {
            base.OnDeath();

            // Drop the squad's lock on this enemy and hide the attack indicator, so neither points
            // at a dead target.
            if (GameBattle.Instance.GetSquadController().lockedTarget == this)
            {
                GameBattle.Instance.GetSquadController().lockedTarget = null;
                GameBattle.Instance.HideAttackIndicate();
            }
        }

        public override void OnDeathOver()
        {
            Destroy();
        }
        public override void Destroy(bool destroy = false)
        {
            base.Destroy(destroy);
            // Only this branch notifies the spawn point and updates GameBattle; the hide at the
            // end runs either way.
            if (!destroy)
            {
                //回收生成点->从计算机列表中删除
                if (spawnInfo != null && spawnInfo.spawnPoint != null)
                {
                    spawnInfo.spawnPoint.KillEnemy(spawnInfo.spawnWave);
                }
                GameBattle.Instance.AddToComputerNeedDeleteList(this);
                GameBattle.s_enemyCount--;
                // The clamp keeps the shared count from going negative. If the count is 0, one
                // more recycle gives -1, which is reset to 0.
                if (GameBattle.s_enemyCount <= 0)
                {
                    GameBattle.s_enemyCount = 0;
                }
            }
            //假的删除，先回调死亡动画播放完成
            SetVisible(false, true);
        }


        /// <summary>
        /// Works like Destroy but calls the spawn point's Disable instead of KillEnemy. With
        /// destroy true it returns early, so the enemy is not hidden.
        /// </summary>
        public virtual void Disable(bool destroy = false)
        {
            base.Destroy(destroy);
            if (destroy)
            {
                return;
            }
            //回收生成点->从计算机列表中删除
            if (spawnInfo != null && spawnInfo.spawnPoint != null)
            {
                spawnInfo.spawnPoint.Disable(spawnInfo.spawnWave);
            }
            GameBattle.Instance.AddToComputerNeedDeleteList(this);
            GameBattle.s_enemyCount--;
            if (GameBattle.s_enemyCount <= 0)
            {
                GameBattle.s_enemyCount = 0;
            }
            //假的删除，先回调死亡动画播放完成
            SetVisible(false, true);
        }

        public override HitInfo GetHitInfo()
        {
            // During a skill attack the stored skill hit info is returned as is; otherwise the
            // base result is wrapped in a new HitInfo.
            if (skillAttack)
            {
                return skillHitInfo;
            }
            return new HitInfo(base.GetHitInfo());
        }

        public override void Reset()
        {
            base.Reset();

            isRage = false;
            SetVisible(true);
            // ReturnPosition is taken from wherever the spawner just placed the enemy.
            ReturnPosition = GetTransform().position;
            SwitchFSM(GetDefaultAIState());
        }

        public override void SetGameData(DataConf.Conf_RoleData data)
        {
        }
    }
}
