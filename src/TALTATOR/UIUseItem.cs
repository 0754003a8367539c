/*
 * One item slot button that handles a short tap to use the item, a long press to show its tip and
 * a drag out to drop it. Slots share GameLogic.Instance.player.currentSelectItem (-1 means none)
 * and currentItemPointerId, so only one slot and one pointer act at a time. A press records the
 * time and sets the preview sprite. Holding for m_timeToShowTip without dragging shows a localized
 * tip. A click shorter than that uses the item, and a release after the pointer has left the slot
 * drops it. In offline mode these act on the player directly; otherwise they are sent as server
 * requests.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TALTATOR
{
    public class UIUseItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private RectTransform m_rectTransform;
        [SerializeField]
        private GameObject tipsPanel;
        [SerializeField]
        private int index = 0;
        private LocalizationControl m_tip;
        private bool m_isPointerIn;
        private float m_timeToShowTip = 1f;
        private float m_timer;
        private bool m_pressed;
        private bool m_showTip;
        private float m_pressTime;
        private bool m_moved;

        void Awake()
        {
            m_rectTransform = gameObject.GetComponent<RectTransform>();
            m_tip = tipsPanel.transform.Find("Tip").gameObject.GetComponent<LocalizationControl>();
            tipsPanel.SetActive(false);
            // Starts inactive after caching its references; OnEnable resets the press state each
            // time the slot is shown again.
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            m_timer = 0;
            m_pressed = false;
            m_showTip = false;
            m_isPointerIn = false;
            m_moved = false;
        }
        // Update is called once per frame
        void Update()
        {
            // When the slot is empty, the selection is released if it belonged to this slot, the
            // button is hidden through the HUD, and the tip logic is skipped.
            if (GameLogic.Instance.player.currentItem[index]==null)
            {
                if (GameLogic.Instance.player.currentSelectItem == index)
                {
                    GameLogic.Instance.player.currentSelectItem = -1;
                }
                UISurvivalModeManager.Instance.SetItemIcon(index, null);
                return;
            }

            // The long-press timer advances only while pressed, and OnDrag clears m_pressed, so
            // dragging cancels the tip.
            if (m_pressed && !m_showTip)
            {
                m_timer += Time.deltaTime;
                if (m_timer >= m_timeToShowTip)
                {
                    m_showTip = true;
                    tipsPanel.SetActive(true);
                    DataConf.ItemData data = DataCenter.Conf().GetItemData((int)GameLogic.Instance.player.currentItem[index].type);
                    float value = data.value;
                    // Values of 1 or less are treated as fractions and shown as percentages: 0.25
                    // becomes 25 and 1 becomes 100, while 1.5 stays 1.5.
                    if (value <= 1f)
                    {
                        value *= 100;
                    }
                    m_tip.SetText(data.description, value.ToString(), data.duration.ToString());
                }
            }
        }

        public void OnButtonUseItemClick()
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press is ignored while another slot, or this one, is already selected.
            if (GameLogic.Instance.player.currentSelectItem != -1)
            {
                return;
            }
            m_moved = false;
            m_isPointerIn = true;
            m_pressed = true;
            m_timer = 0;
            m_pressTime = Time.timeSinceLevelLoad;
            GameLogic.Instance.player.currentSelectItem = index;
            GameLogic.Instance.player.currentItemPointerId = eventData.pointerId;
            // The preview sprite is set now, but it is only shown after the pointer leaves the
            // slot (see OnPointerExit).
            GameLogic.Instance.putItemPreview.sprite = GameLogic.Instance.player.currentItem[index].Sprite;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Only the pointer that started the press can end it.
            if (GameLogic.Instance.player.currentItemPointerId != eventData.pointerId)
            {
                return;
            }
            GameLogic.Instance.showItemPreview = false;
            GameLogic.Instance.player.currentSelectItem = -1;
            GameLogic.Instance.putItemPreview.gameObject.SetActive(false);
            m_pressed = false;
            m_moved = false;
            m_timer = 0;
            if (m_showTip)
            {
                m_showTip = false;
                tipsPanel.SetActive(false);
            }
            // A release after the pointer has left the slot counts as a drop.
            if (!m_isPointerIn)
            {
                if (Util.s_offlineMode)
                {
                    GameLogic.Instance.player.DropItem(index);
                }
                else
                {
                    wsProtocalManager.Instance.SendRequest(Command.Type.GameDropItem, index);
                }
            }

        }

        public void OnDrag(PointerEventData eventData)
        {
            if (GameLogic.Instance.player.currentItem == null)
            {
                return;
            }
            if (GameLogic.Instance.player.currentItemPointerId != eventData.pointerId)
            {
                return;
            }
            m_moved = true;
            // Dragging cancels the long press and resets its timer.
            m_pressed = false;
            m_timer = 0;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // These are cleared before the pointer check, so any click ends this slot's long
            // press.
            m_timer = 0;
            m_pressed = false;
            if (GameLogic.Instance.player.currentItemPointerId != eventData.pointerId)
            {
                return;
            }
            // A press held at least as long as the tip delay is not a use. For example, pressed at
            // 10.0 s and clicked at 11.2 s gives 1.2 ≥ 1, so the item is not used.
            if (GameLogic.Instance.player.currentItem == null || (Time.timeSinceLevelLoad - m_pressTime) >= m_timeToShowTip)
            {
                return;
            }
			if (Util.s_offlineMode)
			{
				GameLogic.Instance.player.UseItem(index);
			}
			else
			{		
			wsProtocalManager.Instance.SendRequest(Command.Type.GameUseItem, index);
			}

            // The selection is released after the use request so that other slots can be pressed.
            GameLogic.Instance.player.currentSelectItem = -1;

        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (GameLogic.Instance.player.currentItemPointerId != eventData.pointerId)
            {
                return;
            }
            m_isPointerIn = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (GameLogic.Instance.player.currentItemPointerId != eventData.pointerId)
            {
                return;
            }

            // The drop preview is requested only while a slot is still selected.
            if (GameLogic.Instance.player.currentSelectItem != -1)
            {
                GameLogic.Instance.showItemPreview = true;
            }
            m_timer = 0;
            // Marking the pointer as outside is what makes OnPointerUp drop the item.
            m_isPointerIn = false;

            GameLogic.Instance.changeItem = false;
        }

    }
}
