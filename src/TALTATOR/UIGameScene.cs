/*
 * Two small components. UIGameSceneEvent loads the UIGameOver scene when its back action runs.
 * UIGameScenePanelEvent receives pointer-down and drag events and holds helpers that cast rays
 * from a screen point through the battle camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TALTATOR
{
    public class UIGameSceneEvent : MonoBehaviour
    {
        public void DoBack(Button bt)
        {
            SceneManager.LoadScene("UIGameOver");
        }

    }

    public class UIGameScenePanelEvent : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Returns the enemy for the first hit, or null when nothing is hit or the hit object is
        /// inactive in the hierarchy. RaycastAll does not sort hits by distance, so hits[0] is not
        /// necessarily the nearest.
        /// </summary>
        private Enemy GetSelectEnemy(Vector3 inputPosition)
        {
            Enemy enemy = null;
            Ray inputRay = GameBattle.Instance.GetCamera().ScreenPointToRay(inputPosition);

            // Casts 20 units against the enemy input layer only; the hit collider's parent is taken
            // to be the enemy root.
            RaycastHit[] hits = Physics.RaycastAll(inputRay, 20.0f, GameLayer.BitEnemyInputCollider);

            if (hits.Length >= 1)
            {
                GameObject go = hits[0].collider.transform.parent.gameObject;
                if (go.activeInHierarchy)
                {
                    enemy = OMH2ObjectStub.GetObject<Enemy>(go);
                }
            }

            return enemy;
        }

        private bool TargetPointInSquadBound(Vector3 inputPosition)
        {
            Ray inputRay = GameBattle.Instance.GetCamera().ScreenPointToRay(inputPosition);

            return false;
        }
    }

}
