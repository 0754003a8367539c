/*
 * Base enemy spawn point whose SpawnEnemy, KillEnemy and Disable are empty virtual hooks;
 * Enemy.Destroy and Enemy.Disable call the last two with the enemy's spawn wave. The editor gizmos
 * draw triggerDistance as a sphere, white when the point is selected and yellow otherwise.
 */
using UnityEngine;
using TALTATOR;
/// <summary>
/// 敌人出生点(波数刷敌人，目标达成，关卡结束)
/// </summary>
public class EnemySpawnPoint : MonoBehaviour
{
    public float triggerDistance = -1;             //自动触发距离

    void Awake()
    {
        
    }


    public virtual void Update()
    {
        // s_enemyCount is shared across the battle: each spawn raises it and each recycled enemy
        // lowers it.
        if (GameBattle.s_enemyCount >= 100)
            return;
    }

    protected virtual void SpawnEnemy()
    {
           
    }
    /// <summary>
    /// 回收敌人
    /// 0:为单个生成点spawn
    /// 其他:为多个生成点spawn 
    /// </summary>
    /// <param name="wave"></param>
    public virtual void KillEnemy(int wave = 0)
    {
        
    }

    public virtual void Disable(int wave = 0)
    {
        
    }

    protected virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 1f, 1f, 0.5f);
        Gizmos.DrawWireSphere(transform.position, triggerDistance);
    }
    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
        Gizmos.DrawWireSphere(transform.position, triggerDistance);
    }
}
