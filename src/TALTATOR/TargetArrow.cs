/*
 * A screen-space arrow that points from the local player toward a target. The target is either a
 * Player or, when isActive is false, a fixed targetTransform such as a flag. Each Update projects
 * both positions to the screen and hides the arrow while the target is inside the player's guard
 * range. Otherwise it places the arrow at the clamped screen offset and rotates it toward the
 * target. TargetArrowManager creates and parents these arrows and wires OnObjectDestroyed to the
 * player's destroy event.
 */
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    class TargetArrow : MonoBehaviour
    {
        public Player target;
        [HideInInspector]
        public bool isActive = true;
        [HideInInspector]
        public bool isAllian;
        [HideInInspector]
        public Transform targetTransform;
        private Image m_image;
        private RectTransform m_rectTransform;
        /// <summary>
        /// Tracks whether alpha is currently 1, so the color is rewritten only when visibility
        /// changes.
        /// </summary>
        private bool m_visable = true;

        #region Mono Function

        void Start()
        {
            // Update reads both of these every frame, so they must be present on this object.
            m_image = gameObject.GetComponent<Image>();
            m_rectTransform = gameObject.GetComponent<RectTransform>();
        }

        void Update()
        {
            // Hides the arrow by setting alpha to zero rather than deactivating it, so Update
            // keeps running and can show it again. Flag arrows have isActive false and a
            // targetTransform set by the manager, so they skip the target checks.
            if (GameLogic.Instance.player == null || isActive && (target == null || target.Alive() == false))
            {
                m_visable = false;
                m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0.0f);
                return;
            }

            // Caches the target's transform on the first frame that gets past the hide checks.
            if (isActive && targetTransform == null)
            {
                targetTransform = target.GetTransform();
            }
            

            Vector3 playerPosition = GameLogic.Instance.player.GetTransform().position;
            Camera mainCamera = GameLogic.Instance.GetCamera();
            Vector3 playerPositionInScreen = mainCamera.WorldToScreenPoint(playerPosition);

            Rect screenArea = new Rect(20, 20, Screen.width - 40, Screen.height - 40);
            float maxWidth = 264 * 2;    // max width allow to show marker
            float maxHeight = 140 * 2;   // max height allow to show marker

            Vector3 targetPosition = targetTransform.position;
            Vector3 targetPositionInScreen = mainCamera.WorldToScreenPoint(targetPosition);
            // This squared distance is compared with guardRange squared, which avoids a square
            // root.
            float range = (targetPosition - playerPosition).sqrMagnitude;

            if (range <= GameLogic.Instance.player.guardRange * GameLogic.Instance.player.guardRange)
            {
                m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0.0f);
                m_visable = false;
                return;
            }

            float targetAngle = Mathf.Atan2(targetPositionInScreen.y - playerPositionInScreen.y, targetPositionInScreen.x - playerPositionInScreen.x);
            float magnitude = (targetPositionInScreen - playerPositionInScreen).magnitude;
            // Cos and sin of the atan2 angle, times the length, rebuild the screen delta itself: a
            // delta of (300, 400) gives an angle of 53.13° and pos (300, 400).
            Vector2 pos = new Vector2(magnitude * Mathf.Cos(targetAngle), magnitude * Mathf.Sin(targetAngle));

            // position restrin between max and min boundary
            pos.x = Mathf.Clamp(pos.x, -maxWidth, maxWidth);
            // Each axis is clamped on its own, to ±528 and ±280, so (900, 100) becomes (528, 100)
            // and the offset can leave the exact direction line.
            pos.y = Mathf.Clamp(pos.y, -maxHeight, maxHeight);

            // rotate arrow pointed to target
            float angle = targetAngle * Mathf.Rad2Deg;
            // Subtracting 90 gives 0 for a target straight above the player, 270 for one to the
            // right and 90 for one to the left.
            angle -= 90;
            if (angle < 0)
            {
                angle += 360;
            }

            m_rectTransform.localPosition = pos;
            m_rectTransform.localRotation = Quaternion.Euler(0, 0, angle);

            if (m_visable == false)
            {
                m_visable = true;
                m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 1.0f);
            }
        }

        void OnDestroy()
        {
            // Unsubscribing stops the player's event from calling this destroyed component.
            if (target != null)
            {
                    target.OnDestroyEvent -=  OnObjectDestroyed;
            }
        }

        #endregion


        public void OnObjectDestroyed()
        {
            if (gameObject)
            {
                // DestroyImmediate removes the object at once; Unity's bool check on gameObject
                // skips the call when it is already destroyed.
                GameObject.DestroyImmediate(gameObject);
            }
        }
    }
}
