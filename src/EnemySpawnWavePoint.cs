/*
 * Wave spawn point that places a pooled Enemy at a random spot around itself, wakes it and
 * registers it with GameBattle, raising the shared enemy count. Its gizmos add a small solid
 * marker sphere.
 */
using UnityEngine;
using TALTATOR;
/// <summary>
/// 敌人出生点(波数刷敌人，目标达成，关卡结束)
/// </summary>
public class EnemySpawnWavePoint : EnemySpawnPoint
{
    public EnemySpawnWavePoint() { }

    public void SpawnEnemy(Enemy enemy)
    {
        float left = -1 * triggerDistance;
        float right = triggerDistance;
        float down = -1 * triggerDistance;
        float up = triggerDistance;
        // Each of x and y is offset by up to triggerDistance, and z is fixed at 0. For a point at
        // (5,3) with triggerDistance 2, x falls in 3–7 and y in 1–5.
        Vector3 pos = new Vector3(transform.position.x + Random.Range(left, right), gameObject.transform.position.y + Random.Range(down, up), 0);
        if (enemy != null)
        {
            // The position must be set before Reset, which stores the current position as
            // ReturnPosition.
            enemy.GetTransform().position = pos;
            enemy.GetModelTransform().rotation = Quaternion.identity;
            enemy.GetGameObject().SetActive(true);
            enemy.Reset();
            GameBattle.Instance.AddObjToComputerList(enemy);
            GameBattle.s_enemyCount++;
        }
    }


    protected override void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0.5f, 0.8f, 0.5f, 0.8f);
        Gizmos.DrawWireSphere(transform.position, triggerDistance);
    }
    protected override void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.8f, 0.5f, 0.8f, 0.8f);
        Gizmos.DrawSphere(transform.position, 0.5f);

        Gizmos.color = new Color(0.5f, 0.8f, 0.5f, 0.2f);
        Gizmos.DrawWireSphere(transform.position, triggerDistance);
    }
}
