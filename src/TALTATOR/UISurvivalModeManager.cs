/*
 * The survival-mode HUD. The first Awake stores the static instance. Start resets every widget to
 * hidden or empty and starts a coroutine that ticks once per second. The public methods are what
 * game code calls to update the HUD: weapon icons with clip and durability, item slots, pickup
 * previews, the health slider, the radiation cover, the emoji panel and the settings menu. The
 * settings menu is shown and hidden through its CanvasGroup instead of being deactivated. A weapon
 * switch is sent as a server request, and only when not offline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UISurvivalModeManager : MonoBehaviour
    {
        [SerializeField]
        private Text clipText;
        [SerializeField]
        private Text timeText;
        [SerializeField]
        private Text personInfoText;
        [SerializeField]
        private Text durabilityText;       // 耐久度text
        [SerializeField]
        private Image imgMeleeShow;          // 近战武器图片
        [SerializeField]
        private Image imgShootShow;          // 远程武器图片
        [SerializeField]
        private GameObject shootObject;
        [SerializeField]
        private GameObject chatForbitObject;
        [SerializeField]
        private GameObject emojiContentObject;
        [SerializeField]
        private Text spreadTimeText;
        [SerializeField]
        private GameObject raditionCover;
        [SerializeField]
        private GameObject[] itemButton;
		/// <summary>
		/// Holds one entry per item slot, indexed alongside itemButton by slot index.
		/// </summary>
		public Image[] iconItem;
        [SerializeField]
        private GameObject[] iconItemPickup;

        [SerializeField]
        private GameObject shootShow;

        [SerializeField]
        private GameObject setMenu;


        [SerializeField]
        private Slider healPointSlider;

        private static UISurvivalModeManager s_instance;
        [HideInInspector]
        public int switchWeaponId; // 拾取提示处id

        /// <summary>
        /// Real time since startup, so the elapsed-time display ignores Time.timeScale.
        /// </summary>
        private float m_gameStartTime;
        private bool m_bShowEmojiContent;
        Sprite m_defaultMeleeShowItem;
        private TextColorEffect m_clipColorEffect;
        private CanvasGroup m_canvasSet;

        [SerializeField]
        private GameObject shootPickup;
        [SerializeField]
        private GameObject meleePickup;
        [SerializeField]
        private Image meleePickupSprite;
        [SerializeField]
        private Image shootPickupSprite;
        [SerializeField]
        private Text durabilityPickupText;
        [SerializeField]
        private Text clipPickupText;

        private void Awake()
        {
            // The first instance to wake becomes Instance.
            if (s_instance == null)
            {
                s_instance = this;
            }
        }
        // Use this for initialization
        void Start()
        {
            m_gameStartTime = Time.realtimeSinceStartup;
            timeText.text = Util.TimeToText(0);
            StartCoroutine(UpdateTime());
            shootObject.SetActive(false);
            shootShow.SetActive(false);
            clipText.text = string.Empty;
            durabilityText.text = string.Empty;
            // The sprite the scene starts with is kept as the fallback for SetMeleeItem(null).
            m_defaultMeleeShowItem = imgMeleeShow.sprite;
            raditionCover.SetActive(false);
            m_clipColorEffect = clipText.GetComponent<TextColorEffect>();
            // setMenu must carry a CanvasGroup; here it starts invisible, non-interactive and
            // click-through.
            m_canvasSet = setMenu.GetComponent<CanvasGroup>();
            m_canvasSet.alpha =0f;
            m_canvasSet.interactable = false;
            m_canvasSet.blocksRaycasts = false;
            healPointSlider.gameObject.SetActive(false);
            // Needs at least two entries in iconItemPickup.
            iconItemPickup[0].SetActive(false);
            iconItemPickup[1].SetActive(false);
            meleePickup.SetActive(false);
            shootPickup.SetActive(false);
        }

        public static UISurvivalModeManager Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// 切换武器
        /// </summary>
        public void doSwitchButton()
        {
            if (switchWeaponId != -1 && !Util.s_offlineMode)
            {
                // Offline mode skips the request entirely, so this button has no effect offline.
                wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, switchWeaponId, -1);
            }
        }
        #region 武器信息
        /// <summary>
        /// 武器更新
        /// </summary>
        public void UpdateClip(int value)
        {
            // Writes the same clipText that SetShootClip fills in a "clip/max" format.
            clipText.text = "CLIP:" + value;
		}
		#endregion
		#region Timer
		IEnumerator UpdateTime()
		{
			// Runs until the component is destroyed or its object is deactivated, which stops the
			// coroutine.
			while (true) 
			{
                float time = Time.realtimeSinceStartup - m_gameStartTime;
                timeText.text = Util.TimeToText(time);
                // Each tick takes one from the shared spread countdown. With 30 left, the text
                // reaches 0 after 30 ticks and then stops changing. The ticks use scaled
                // WaitForSeconds, while the elapsed time uses real time.
                if (DataCenter.State().survivalNextSpreadTime>0)
                {
                    DataCenter.State().survivalNextSpreadTime--;
                    spreadTimeText.text = Util.TimeToText(DataCenter.State().survivalNextSpreadTime);
                }
				yield return new WaitForSeconds (1f);
			}
		}
        /// <summary>
        /// 玩家个数
        /// </summary>
        public void UpdatePersonInfo(int count,int maxCount)
        {
            // The leading empty string makes the + a string concatenation, giving for example
            // "12/50".
            personInfoText.text = string.Empty + count +"/"+ maxCount;
        }
        #endregion

        #region emoji
        public bool isEmojiContentVisiable
        {
            get
            {
                return m_bShowEmojiContent;
            }
        }

        public void doEmojiBT()
        {
            if (m_bShowEmojiContent)
            {
                emojiContentObject.SetActive(false);
            }
            else
            {
                emojiContentObject.SetActive(true);
            }
            // Flipped after the panel change so the flag matches what is now visible.
            m_bShowEmojiContent = !m_bShowEmojiContent;
        }

        public void doSetBackBT()
        {
            // Hiding through the CanvasGroup keeps the menu active but invisible and lets clicks
            // pass through it.
            m_canvasSet.alpha = 0f;
            m_canvasSet.interactable = false;
            m_canvasSet.blocksRaycasts = false;
        }

        public void doSetBT()
        {

            m_canvasSet.alpha = 1f;
            m_canvasSet.interactable = true;
            m_canvasSet.blocksRaycasts = true;

        }

        #endregion


        public void SetMeleeItem(Sprite sprite)
        {
            if (sprite == null)
            {
                // A null sprite puts back the default melee image and shows ∞; a real sprite
                // leaves the durability text for SetMeleeDurability to fill.
                imgMeleeShow.sprite = m_defaultMeleeShowItem;
                durabilityText.text = "∞";
            }
            else
            {
                imgMeleeShow.sprite = sprite;
            }
        }

        public void SetMeleeDurability(int durability, int maxDurability)
        {
            durabilityText.text = durability + "/" + maxDurability;
        }


        public void SetShootItem(Sprite sprite)
        {
            if (sprite == null)
            {
                // A null sprite clears the clip text and hides both shoot objects; imgShootShow
                // keeps its old sprite.
                clipText.text = string.Empty;
                SetShootEnable(false);
            }
            else
            {
                imgShootShow.sprite = sprite;
                SetShootEnable(true);
            }
        }

        public void SetShootClip(int clip, int maxClip)
        {
            clipText.text = clip + "/" + maxClip;
        }

		public void SetItemIcon(int index,Sprite sprite)
		{
			// index must be valid for both itemButton and iconItem. A null sprite only hides the
			// slot button and leaves the old icon.
			if (sprite == null) 
			{
                itemButton[index].SetActive(false);
			}
			else 
			{
				iconItem [index].sprite = sprite;
                itemButton[index].SetActive(true);
			}
		}

        public void SetShootEnable(bool enable)
        {
            shootObject.SetActive(enable);
            shootShow.SetActive(enable);
        }

        public Sprite GetDefaultMeleeImte
        {
            get
            {
                return m_defaultMeleeShowItem;
            }

        }

        public void SetRaditionCoverVisiable(bool visiable)
        {
            raditionCover.SetActive(visiable);
        }

        public void PlayerClipEmptyEffect()
        {
            m_clipColorEffect.PlayEffect();
        }


        #region HealPointBar
        public void ShowHealPointSlider(float value)
        {
            // The value is set before the slider is shown; what it means depends on the slider's
            // min and max.
            healPointSlider.value = value;
            healPointSlider.gameObject.SetActive(true);
        }
        public void DisableHealPointSlider()
        {
            healPointSlider.gameObject.SetActive(false);
        }
        #endregion


        public void SetItemPickupEable(bool enable)
        {
            // Both pickup icons are turned on or off together.
            iconItemPickup[0].SetActive(enable);
            iconItemPickup[1].SetActive(enable);
        }

        public void SetShootPickupShow( bool enable, Sprite sprite,int value = 0,int maxValue = 0)
        {
            shootPickup.SetActive(enable);               
            // When disabled, the sprite and text are left as they were. When enabled with the
            // default values, the text shows "0/0".
            if (enable)
            {
                shootPickupSprite.sprite = sprite;
                clipPickupText.text = value + "/" + maxValue;
            }
        }

        public void SetMeleePickupShow(bool enable, Sprite sprite, int value = 0, int maxValue = 0)
        {
            meleePickup.SetActive(enable);
            if (enable)
            {
                meleePickupSprite.sprite = sprite;
                durabilityPickupText.text = value + "/" + maxValue;
            }
        }


    }
}
