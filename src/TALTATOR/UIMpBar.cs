/*
 * Each LateUpdate moves the bar to six pixels below the bound character's hpBarPoint on screen. It
 * fills the bar with shieldValue over defMax in Survival mode, and with mp over mpMax in other
 * modes. The bar destroys its own object on the character's destroy event and unsubscribes from
 * that event when it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIMpBar : MonoBehaviour
    {
        public Character bindPlayer;

        private Slider slider;

        private void Start()
        {
            slider = this.gameObject.GetComponent<Slider>();
        }

        private void LateUpdate()
        {
            Vector3 pos = GameLogic.Instance.GetCamera().WorldToScreenPoint(bindPlayer.hpBarPoint.position);
            Vector3 newPos = new Vector3(pos.x, pos.y - 6, pos.z);
            this.transform.position = newPos;

            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                slider.value = bindPlayer.shieldValue / bindPlayer.defMax;
            }
            else
            {
                slider.value = bindPlayer.mp / (float)bindPlayer.mpMax;
            }
            
        }

        private void OnDestroy()
        {
            bindPlayer.OnDestroyEvent -= OnPlayerObjectDestroyed;
        }

        public void OnPlayerObjectDestroyed()
        {
            DestroyObject(this.gameObject);
        }
    }
}
