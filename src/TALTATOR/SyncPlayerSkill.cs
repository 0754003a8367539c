using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Marks a networked player whose skills are synchronised; the battle code only looks it up.
    /// </summary>
    public class SyncPlayerSkill : MonoBehaviour
    {
    }
}
