/*
 * Ties the in-game music and sound-effect toggle buttons to the saved audio settings. Awake
 * subscribes the two click handlers. The first Update copies the saved PlayMusic and PlaySound
 * flags into the button states. The click handlers then write each button's state back to the
 * save, and the music handler also starts or stops the "bgm" clip.
 */
using UnityEngine;

namespace TALTATOR
{
    internal class UISetMenuInGame : MonoBehaviour
    {
        public UIButtonChoice musicButtonChoice;
        public UIButtonChoice sfxButtonChoice;

        /// <summary>
        /// Makes InitSoundState run exactly once, on the first frame rather than in Awake.
        /// </summary>
        private bool m_init = false;

        private void Awake()
        {
            musicButtonChoice.onButtonClick += doButtonMusic;
            sfxButtonChoice.onButtonClick += doButtonSFX;
        }

        private void Update()
        {
            if (!m_init)
            {
                m_init = true;
                InitSoundState();
            }
        }

        public void InitSoundState()
        {
            if (DataCenter.Save().PlayMusic)
            {
                musicButtonChoice.SetState(UIButtonChoice.State.Select);
            }
            else
            {
                musicButtonChoice.SetState(UIButtonChoice.State.UnSelect);
            }

            if (DataCenter.Save().PlaySound)
            {
                sfxButtonChoice.SetState(UIButtonChoice.State.Select);
            }
            else
            {
                sfxButtonChoice.SetState(UIButtonChoice.State.UnSelect);
            }
        }

        /// <summary>
        /// 背景音乐
        /// </summary>
        public void doButtonMusic(GameObject obj)
        {
            // The saved flag is read from the button's current select state; nothing is toggled
            // here.
            bool musicOn = (musicButtonChoice.select == UIButtonChoice.State.Select) ? true : false;
            DataCenter.Save().PlayMusic = musicOn;
            // The audio change follows the saved value at once, so turning music on plays "bgm"
            // and turning it off stops it.
            if (DataCenter.Save().PlayMusic)
            {
                GameLogic.Instance.audioManager.PlayAudio("bgm");
            }
            else
            {
                GameLogic.Instance.audioManager.StopAudio("bgm");
            }
        }

        /// <summary>
        /// 音效
        /// </summary>
        public void doButtonSFX(GameObject obj)
        {
            // Only the saved flag changes, and no audio call is made here.
            bool soundOn = (sfxButtonChoice.select == UIButtonChoice.State.Select) ? true : false;
            DataCenter.Save().PlaySound = soundOn;
        }

    }
}
