using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The other half of Player: where it (re)spawns, and where it stood when the last air strike
    /// was announced.
    /// </summary>
    public partial class Player
    {
        public Vector3 spawnPosition;
        public Vector3 lastBombingPostion;
    }
}
