/*
 * Drives the flag-mode HUD: the countdown clock, both teams' scores and pickup counts, the casting
 * slider and up to three action buttons. Awake registers the static instance only when the
 * configured game mode is Flag, and deactivates its own object in any other mode. Start hides
 * every button and the slider, records the pickup button's position as the anchor, and starts a
 * coroutine that counts the clock down once a second. The Show and Disable methods share a count
 * of visible buttons, and that count decides how far left of the anchor the next shown button is
 * placed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public partial class UIFlagModeManager : MonoBehaviour
    {
        [SerializeField]
        private Text scoreBlueText;

        [SerializeField]
        private Text scoreRedText;

        [SerializeField]
        private Text pickupTimesBlueText;

        [SerializeField]
        private Text pickupTimesRedText;

        [SerializeField]
        private Transform btPickup;

        [SerializeField]
        private Transform btPutdown;

        [SerializeField]
        private Transform btPutback;

        [SerializeField]
        private Slider sliderCasting;

        [SerializeField]
        private Text timeText;

        /// <summary>
        /// Only an Awake running in Flag mode sets this, so callers of Instance must expect null in
        /// other modes.
        /// </summary>
        private static UIFlagModeManager s_instance = null;

        /// <summary>
        /// Number of buttons now visible. Each Show raises it and each Disable lowers it, and it
        /// scales the 80-unit leftward offset given to the next shown button.
        /// </summary>
        private int m_currentShowButtonCount = 0;
        /// <summary>
        /// Remaining match time in seconds, counted down by UpdateTime and overwritten by SetTime.
        /// </summary>
        private float m_time;

        /// <summary>
        /// Guard flags that keep repeated Show or Disable calls from changing the visible count
        /// more than once.
        /// </summary>
        private bool m_bShowPickup = false;
        private bool m_bShowPutdown = false;
        private bool m_bShowPutback = false;

        private void Awake()
        {
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Flag)
            {
                if (s_instance == null)
                {
                    s_instance = this;
                }
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        void Start()
        {
            // The pickup button's start position is the anchor for all three buttons, so it is
            // read here before any Show call moves it.
            m_btOriginalPosition = btPickup.position;
            btPickup.gameObject.SetActive(false);
            btPutdown.gameObject.SetActive(false);
            btPutback.gameObject.SetActive(false);
            sliderCasting.gameObject.SetActive(false);
            m_bShowPickup = m_bShowPutdown = m_bShowPutback = false;

            // gameTime is in minutes; for example, 5 gives 300 seconds.
            m_time = DataCenter.State().customConfig.gameTime * 60;
            timeText.text = Util.TimeToText(m_time);

            StartCoroutine(UpdateTime());
        }

        public static UIFlagModeManager Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// Each pass subtracts a second before waiting. StartCoroutine runs up to the first yield
        /// at once, so the clock shows 299 right after Start for a 300-second game. The loop ends
        /// once m_time is zero or less, and a later SetTime does not restart it.
        /// </summary>
        IEnumerator UpdateTime()
        {
            while (m_time > 0)
            {
                m_time -= 1;
                timeText.text = Util.TimeToText(m_time);
                yield return new WaitForSeconds(1);
            }
        }

        public void ShowPickupButton()
        {
            if (!m_bShowPickup)
            {
                // The position is fixed at the moment of showing: with one other button visible,
                // this one sits 80 units left of the anchor. Buttons already visible keep their
                // places when another is hidden.
                btPickup.position = new Vector3(m_btOriginalPosition.x - 80 * m_currentShowButtonCount, m_btOriginalPosition.y, m_btOriginalPosition.z);
                btPickup.gameObject.SetActive(true);
                ++m_currentShowButtonCount;
                m_bShowPickup = true;
            }
        }

        public void DisablePickupButton()
        {
            if (m_bShowPickup)
            {
                --m_currentShowButtonCount;
                btPickup.gameObject.SetActive(false);
                m_bShowPickup = false;
            }
        }

        public void ShowPutdownButton()
        {
            if (!m_bShowPutdown)
            {
                btPutdown.position = new Vector3(m_btOriginalPosition.x - 80 * m_currentShowButtonCount, m_btOriginalPosition.y, m_btOriginalPosition.z);
                btPutdown.gameObject.SetActive(true);
                ++m_currentShowButtonCount;
                m_bShowPutdown = true;
            }
        }

        public void DisablePutdownButton()
        {
            if (m_bShowPutdown)
            {
                --m_currentShowButtonCount;
                btPutdown.gameObject.SetActive(false);
                m_bShowPutdown = false;
            }
        }

        public void ShowPutbackButton()
        {
            if (!m_bShowPutback)
            {
                btPutback.position = new Vector3(m_btOriginalPosition.x - 80 * m_currentShowButtonCount, m_btOriginalPosition.y, m_btOriginalPosition.z);
                btPutback.gameObject.SetActive(true);
                ++m_currentShowButtonCount;
                m_bShowPutback = true;
            }
        }

        public void DisablePutbackButton()
        {
            if (m_bShowPutback)
            {
                --m_currentShowButtonCount;
                btPutback.gameObject.SetActive(false);
                m_bShowPutback = false;
            }
        }

        /// <summary>
        /// The value goes straight into the slider, so its meaning depends on the slider's own min
        /// and max.
        /// </summary>
        public void Casting(float value)
        {
            sliderCasting.value = value;
            sliderCasting.gameObject.SetActive(true);
        }

        public void DisableCasting()
        {
            sliderCasting.gameObject.SetActive(false);
        }

        /// <summary>
        /// Team 1 is written to the red text and team 2 to the blue text.
        /// </summary>
        public void SetTeam1Score(int score)
        {
            scoreRedText.text = score.ToString();
        }

        public void SetTeam2Score(int score)
        {
            scoreBlueText.text = score.ToString();
        }

        public void SetTeam1PickupTimes(int times)
        {
            pickupTimesRedText.text = times.ToString();
        }

        public void SetTeam2PickupTimes(int times)
        {
            pickupTimesBlueText.text = times.ToString();
        }

        /// <summary>
        /// Replaces the countdown value, and a running UpdateTime keeps subtracting from the new
        /// value.
        /// </summary>
        public void SetTime(float time)
        {
            m_time = time;
            timeText.text = Util.TimeToText(m_time);
        }
    }
}
