using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Marks a networked player whose position is synchronised; the battle code only looks it up.
    /// </summary>
    public class SyncPlayerPosition : MonoBehaviour
    {
    }
}
