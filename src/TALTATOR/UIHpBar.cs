/*
 * Keeps one health bar over a bound object. Each LateUpdate moves the bar to the screen point of
 * the object's hpBarPoint and sets the slider to hp over hpMax. The bar destroys its own object
 * when the bound object's destroy event fires, and unsubscribes from that event in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIHpBar : MonoBehaviour
    {
        public OMH2ActiveObject bindObject;

        private Slider slider;

        private Text m_heroName;

        private Transform m_transform;

        private void Awake()
        {
            slider = this.gameObject.GetComponent<Slider>();
            Transform trans = this.transform.Find("heroName");
            if(trans!=null)
            {
                m_heroName = trans.gameObject.GetComponent<Text>();
            }

            m_transform = this.transform; 
        }

        /// <summary>
        /// Write-only; the value is ignored when the prefab has no heroName child.
        /// </summary>
        public string heroName
        {
            set
            {
                if (m_heroName!=null)
                {
                    m_heroName.text = value;
                }

                
            }
        }

        private void LateUpdate()
        {
            Vector3 pos = GameLogic.Instance.GetCamera().WorldToScreenPoint(bindObject.hpBarPoint.position);
            m_transform.position = pos;

            // Casting hpMax to float makes the division fractional, so 30 over 120 gives 0.25.
            slider.value = bindObject.hp / (float)bindObject.hpMax;
        }

        private void OnDestroy()
        {
            bindObject.OnDestroyEvent -= new OMH2ActiveObject.OnDestroyDelegate(OnObjectDestroyed);
        }

        public void OnObjectDestroyed()
        {
            if (this.gameObject)
            {
                DestroyObject(this.gameObject);
            }
        }
    }
}
