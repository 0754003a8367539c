/*
 * Creates target arrows under its own transform, in three kinds. A single arrow can be bound to a
 * Player and removed through that player's OnDestroyEvent. An allied/enemy pair can be made for
 * one player and starts hidden. Two flag arrows can be aimed at fixed flag transforms chosen by
 * the local group. Prefabs load from Resources under "UI/", and each arrow's local scale and
 * rotation are reset after parenting. Other code reaches the manager through the static Instance
 * set in Awake.
 */
using TALTATOR;
using UnityEngine;

namespace TALTATOR
{
    class TargetArrowManager : MonoBehaviour
    {
        private static TargetArrowManager s_instance = null;

        void Awake()
        {
            // Only the first instance is kept; a later one stays alive but is never returned by
            // Instance.
            if (s_instance == null)
            {
                s_instance = this;
            }
        }

        #region Public Function

        public static TargetArrowManager Instance
        {
            get
            {
                return s_instance;
            }
        }

        public void CreateTargetArrow(Player bindPlayer, bool isAllian)
        {
            GameObject go = null;

            if (isAllian)
            {
                go = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetArrowAllian"));
            }
            else
            {
                go = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetArrowEnemy"));
            }

            // The loaded prefab must carry a TargetArrow component.
            TargetArrow arrow = go.GetComponent<TargetArrow>();
            arrow.target = bindPlayer;
            arrow.isAllian = isAllian;
            bindPlayer.targetArrow = go;
            // The player's destruction then destroys this arrow too.
            bindPlayer.OnDestroyEvent += arrow.OnObjectDestroyed;
            // Assigning parent keeps the world scale and rotation, so both are reset to identity
            // values below.
            go.transform.parent = this.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Unlike CreateTargetArrow, this builds both colors for one player and stores them in
        /// separate player fields.
        /// </summary>
        public void CreateTargetArrowOline(Player bindPlayer)
        {
            GameObject arrowGoAllian = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetArrowAllian"));
            GameObject arrowGoEnemy = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetArrowEnemy"));
            TargetArrow arrow = arrowGoAllian.GetComponent<TargetArrow>();
            arrow.target = bindPlayer;
            arrow.isAllian = true;
            bindPlayer.targetArrowAllian = arrowGoAllian;
            arrowGoAllian.transform.SetParent(this.transform);
            arrowGoAllian.transform.localScale = Vector3.one;
            arrowGoAllian.transform.localRotation = Quaternion.identity;
            bindPlayer.OnDestroyEvent += arrow.OnObjectDestroyed;

            arrow = arrowGoEnemy.GetComponent<TargetArrow>();
            arrow.target = bindPlayer;
            arrow.isAllian = false;
            bindPlayer.targetArrowEnemy = arrowGoEnemy;
            arrowGoEnemy.transform.SetParent(this.transform);
            arrowGoEnemy.transform.localScale = Vector3.one;
            arrowGoEnemy.transform.localRotation = Quaternion.identity;
            bindPlayer.OnDestroyEvent += arrow.OnObjectDestroyed;

            // Both start inactive, so neither runs Update until other code activates it.
            arrowGoAllian.SetActive(false);
            arrowGoEnemy.SetActive(false);
        }

        public void CreateFlagArrow(Defined.GroupType groupType)
        {

            // These two arrows are not stored on any player and are not subscribed to a destroy
            // event.
            GameObject arrowGoAllian = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetArrowAllianFlag"));
            GameObject arrowGoEnemy = GameObject.Instantiate(Resources.Load<GameObject>("UI/TargetArrowEnemyFlag"));

            TargetArrow arrow = arrowGoAllian.GetComponent<TargetArrow>();
            // With isActive false, TargetArrow skips its Player checks and follows
            // targetTransform.
            arrow.isActive = false;
            arrow.transform.SetParent(this.transform);
            arrow.transform.localScale = Vector3.one;
            arrow.transform.localRotation = Quaternion.identity;

            TargetArrow arrow1 = arrowGoEnemy.GetComponent<TargetArrow>();
            arrow1.isActive = false;
            arrow1.transform.SetParent(this.transform);
            arrow1.transform.localScale = Vector3.one;
            arrow1.transform.localRotation = Quaternion.identity;

            // For Team1 the allied arrow points at the red flag and the enemy arrow at the blue
            // one; any other group swaps them.
            if (groupType == Defined.GroupType.Team1)
            {
                arrow.targetTransform = GameLogic.Instance.FlagRedTranform;
                arrow1.targetTransform = GameLogic.Instance.FlagBlueTranform;
            }
            else
            {
                arrow.targetTransform = GameLogic.Instance.FlagBlueTranform;
                arrow1.targetTransform = GameLogic.Instance.FlagRedTranform;
            }
        }

        #endregion
    }
}
