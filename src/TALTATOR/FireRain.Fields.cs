using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The other half of FireRain: the direction the fireball flies in.
    /// </summary>
    public partial class FireRain
    {
        private Vector3 m_flyDir;
    }
}
