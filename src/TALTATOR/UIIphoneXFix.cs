/*
 * Holds a border side and a fix offset of 44, and turns its own component off in Start.
 */
using UnityEngine;

namespace TALTATOR
{
    public class UIIphoneXFix : MonoBehaviour
    {
        public enum BorderType
        {
            Left,
            Right
        }

        public BorderType borderType = BorderType.Left;

        public float fix = 44;

        private RectTransform m_rectTransform;

        private void Start()
        {
            enabled = false;
        }
    }
}
