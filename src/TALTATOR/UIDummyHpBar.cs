/*
 * Keeps a name label pinned over bindObject by projecting its hpBarPoint to screen space every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIDummyHpBar : MonoBehaviour
    {

        #region Public Variables

        public OMH2ActiveObject bindObject;
        #endregion


        #region Private Variables

        private Transform m_transform;
        private Text m_heroName;
        #endregion

        #region Mono Function

        void Awake()
        {
            m_transform = transform;
            Transform tran = transform.Find("heroName");

            if (tran != null)
            {
                m_heroName = tran.gameObject.GetComponent<Text>();
            }
        }

        /// <summary>
        /// Setting the name does nothing when Awake found no "heroName" child.
        /// </summary>
        public string heroName
        {
            set
            {
                if(m_heroName !=null)
                m_heroName.text = value;
            }
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the label uses the object's position after this
        /// frame's movement.
        /// </summary>
        void LateUpdate()
        {
            Vector3 pos = GameLogic.Instance.GetCamera().WorldToScreenPoint(bindObject.hpBarPoint.position);
            m_transform.position = pos;
        }

        #endregion
    }
}
