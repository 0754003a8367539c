using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The other half of UIFlagModeManager: where the first flag button sits; the others line up
    /// from there.
    /// </summary>
    public partial class UIFlagModeManager
    {
        private Vector3 m_btOriginalPosition;
    }
}
