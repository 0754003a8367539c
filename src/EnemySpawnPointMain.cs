using System.Collections.Generic;
using UnityEngine;
using TALTATOR;
/// <summary>
/// 主线敌人出生点: a story spawn point whose enemies wait, hidden, in GameBattle.s_enemyWaitToVisibleList
/// until the story shows them.
/// </summary>
public class EnemySpawnPointMain : EnemySpawnPoint
{
    /// <summary>
    /// An enemy of this point waiting to be shown.
    /// </summary>
    public class EnemyWaitSpawnInfo
    {
    }
}
