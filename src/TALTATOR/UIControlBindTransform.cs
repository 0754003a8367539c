/*
 * Each frame places the RectTransform at the screen position of a world Transform, projected
 * through GameLogic's camera; with no point set it falls back to the player's heal bar point.
 */
using UnityEngine;

namespace TALTATOR
{
    public class UIControlBindTransform : MonoBehaviour
    {
        public Transform point;

        private RectTransform m_rectTransform;

        private void Awake()
        {
            m_rectTransform = gameObject.GetComponent<RectTransform>();
        }

        private void Update()
        {
            if (point == null) point = GameLogic.Instance.player.healBarPoint;
            Vector3 pos = GameLogic.Instance.GetCamera().WorldToScreenPoint(point.position);
            m_rectTransform.position = pos;
        }
    }
}
