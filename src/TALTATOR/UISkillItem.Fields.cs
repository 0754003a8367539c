using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The other half of UISkillItem: where the aiming cursor is.
    /// </summary>
    public partial class UISkillItem
    {
        private Vector3 m_cursorPos;
    }
}
