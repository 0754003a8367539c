/*
 * Marks a screen area that cancels a shot. While the pointer is over it, the local player's
 * shootCancel flag is true, and leaving the area sets it back to false. Pointer-up and the
 * lifecycle methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TALTATOR
{
    public class UIShootCancelItem : MonoBehaviour,IPointerUpHandler, IPointerEnterHandler,IPointerExitHandler
    {
        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnPointerUp(PointerEventData eventData)
        {

        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            
            GameLogic.Instance.player.shootCancel = true;
            Debug.Log ("--------------shootCancel = true ");
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Leaving the area always clears the flag, whatever the state of the press.
            GameLogic.Instance.player.shootCancel = false;
            Debug.Log ("--------------shootCancel = false ");
        }
    }
}
