using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Debug text holder on a unit's model; the decoy removes it from its copy.
    /// </summary>
    public class DebugInfos : MonoBehaviour
    {
    }
}
