/*
 * An emoji picker. Each grid item sends the emoji numbered by its GameObject's name, and the
 * manager hides the emoji content once, on its first Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TALTATOR
{
    public class UIEmojiGridItem : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {

        public EffectAudioBehaviour effectSound;
        public int index;
		

        public void OnPointerDown(PointerEventData eventData)
        {
			// The object's name must be an integer string, because int.Parse throws otherwise.
			int emojiIndex = int.Parse(gameObject.name);

			// Offline applies the emoji locally; online sends a GameSelectEmoji request.
			if (Util.s_offlineMode)
			{
				GameLogic.Instance.player.SelectEmoji(emojiIndex);
			}
			else
			{
				wsProtocalManager.Instance.SendRequest(Command.Type.GameSelectEmoji,emojiIndex);
			}

            effectSound.PlaySFX();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
           
        }
    }//end class


    public class UIEmojiGridManager : MonoBehaviour
    {

        private bool m_bInit;

        [SerializeField]
        private GameObject emojiContentObject;

        void Awake()
        {

        }

        void Start()
        {
        }



        // Update is called once per frame
        void Update()
        {
            // m_bInit starts false, so this block runs only on the first frame.
            if (!m_bInit)
            {
                m_bInit = true;
                emojiContentObject.SetActive(false);
            }
        }
    }

}
