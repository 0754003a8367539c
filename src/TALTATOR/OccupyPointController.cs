/*
 * A capture point for an occupy game mode. OccupyPoint is the trigger zone: it keeps per-team
 * counts of players standing inside on the OccupyPointController singleton, and it subscribes to
 * each player's death event so that a death inside the zone also lowers the count.
 * OccupyPointController holds the scores, the owning team and the capture progress. Its property
 * setters push those values straight to the UI text, the overtime label and the zone's sprite
 * tint. Update colours the team labels once, against the local player's group, and after that
 * eases the scrollbar toward the progress target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class OccupyPoint : MonoBehaviour
    {
        void Awake()
        {
            // In offline mode the zone is switched off, so its triggers never touch the counters.
            if (Util.s_offlineMode)
            {
                gameObject.SetActive(false);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            OMH2BindObject comp = other.gameObject.GetComponent<OMH2BindObject>();
            if (comp != null)
            {
                Player p = comp.GetObject() as Player;
                if (p == null) return;
                // The death handler is attached on entry so that a player who dies inside the zone
                // is counted out without firing OnTriggerExit. It is detached again in
                // OnTriggerExit.
                p.OnDeathEvent += DoPlayerDeath;
                // Only Team1 and Team2 are counted; players in any other group are ignored but
                // still get the death subscription.
                if (p.groupType == Defined.GroupType.Team1)
                {
                    OccupyPointController.Instance.team1PlayerCount++;
                }
                else if (p.groupType == Defined.GroupType.Team2)
                {
                    OccupyPointController.Instance.team2PlayerCount++;
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            OMH2BindObject comp = other.gameObject.GetComponent<OMH2BindObject>();
            if (comp != null)
            {
                Player p = comp.GetObject() as Player;
                if (p == null) return;
                // Unsubscribing here keeps a later death outside the zone from lowering the
                // counts.
                p.OnDeathEvent -= DoPlayerDeath;
                if (p.groupType == Defined.GroupType.Team1)
                {
                    OccupyPointController.Instance.team1PlayerCount--;
                }
                else if (p.groupType == Defined.GroupType.Team2)
                {
                    OccupyPointController.Instance.team2PlayerCount--;
                }
            }
        }

        void DoPlayerDeath(OMH2ActiveObject obj)
        {
            // Only objects typed PLAYER are handled, which the cast to Player below relies on.
            if (obj.objectType == Defined.ObjectType.PLAYER)
            {
                Player p = obj as Player;
                if (p.groupType == Defined.GroupType.Team1)
                {
                    OccupyPointController.Instance.team1PlayerCount--;
                }
                else if (p.groupType == Defined.GroupType.Team2)
                {
                    OccupyPointController.Instance.team2PlayerCount--;
                }
            }
        }
    }

    class OccupyPointController : MonoBehaviour
    {
        [SerializeField] GameObject uiOccupyPanel;
        [SerializeField] Text textTeam1;
        [SerializeField] Text textTeam2;
        [SerializeField] Scrollbar scrollbar;
        [SerializeField] Text overTime;

        static OccupyPointController m_instance;
        int m_team1Score = 0;
        int m_team2Score = 0;
        /// <summary>
        /// -1 marks the point as owned by no team; see the OccupyBelong setter.
        /// </summary>
        int m_occupyBelong = -1;
        float m_startTime = 10;
        int m_winTeam = -1;
        float m_cursorProgress = 0;
        float m_cursorDuration = 3;
        float increaseScoreDuration = 1;

        Color colorRed = new Color(22f / 255, 212f / 255, 229f / 255);
        Color colorBlue = new Color(242 / 255f, 54 / 255f, 32 / 255f);

        [HideInInspector]
        public bool isGetDataFromServer = false;
        bool isInit = false;

        void Awake()
        {
            // Only the first controller in Occupy mode becomes the singleton. In any other mode
            // the panel and the controller are hidden, so Instance stays null.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Occupy)
            {
                if (m_instance == null)
                {
                    m_instance = this;
                }
            }
            else
            {
                uiOccupyPanel.SetActive(false);
                gameObject.SetActive(false);
            }
        }

        // Use this for initialization
        void Start()
        {
            // The OccupyBelong setter tints this renderer, so that setter depends on Start having
            // already run.
            m_spriteRender = gameObject.GetComponentInChildren<SpriteRenderer>();
        }

        float m_targetProcessValue = 0;

        // Update is called once per frame
        void Update()
        {
            // The first frame only assigns the label colours, swapped so that the local player's
            // own team always gets colorRed. The scrollbar starts easing from the next frame on.
            if (!isInit)
            {
                isInit = true;
                if (GameLogic.Instance.player.groupType == Defined.GroupType.Team1)
                {
                    textTeam1.color = colorRed;
                    textTeam2.color = colorBlue;
                }
                else
                {
                    textTeam1.color = colorBlue;
                    textTeam2.color = colorRed;
                }
            }
            else
            {
                if (scrollbar.value != m_targetProcessValue)
                {
                    // Each frame closes 20% of the remaining gap, for example 0.5 toward 1 gives
                    // 0.6, then 0.68, and so on.
                    scrollbar.value = Mathf.Lerp(scrollbar.value, m_targetProcessValue, 0.2f);
                    scrollbar.value = Mathf.Clamp01(scrollbar.value);
                }
            }
        }

        float increaseScoreTimer = 0;

        Dictionary<int, Player> m_team1List;
        Dictionary<int, Player> m_team2List;

        public int team1PlayerCount = 0;
        public int team2PlayerCount = 0;

        SpriteRenderer m_spriteRender;

        public static OccupyPointController Instance
        {
            get
            {
                return m_instance;
            }
        }

        public int OccupyBelong
        {
            get
            {
                return m_occupyBelong;
            }
            set
            {
                m_occupyBelong = value;

                // The local player's group is cast to int and compared with the owner. Own team
                // gives a green tint, -1 gives yellow and any other team gives red, each at 0.2
                // alpha.
                if (m_occupyBelong == (int)GameLogic.Instance.player.groupType)
                {
                    m_spriteRender.color = new Color(0.1f, 0.8f, 0.1f, 0.2f);
                }
                else if (m_occupyBelong == -1)
                {
                    m_spriteRender.color = new Color(0.8f, 0.8f, 0.1f, 0.2f);
                }
                else
                {
                    m_spriteRender.color = new Color(0.8f, 0.1f, 0.1f, 0.2f);
                }
            }
        }

        public int Team1Score
        {
            get
            {
                return m_team1Score;
            }
            set
            {
                m_team1Score = value;
                textTeam1.text = m_team1Score.ToString();

                // The overtime label appears when this team reaches exactly 99 while the other
                // team still has players in the zone. It is hidden once the score passes 99, and
                // any other score leaves it unchanged.
                if (m_team1Score == 99 && (team2PlayerCount > 0))
                {
                    overTime.gameObject.SetActive(true);
                }
                else if (m_team1Score > 99)
                {
                    overTime.gameObject.SetActive(false);
                }
            }
        }

        public int Team2Score
        {
            get
            {
                return m_team2Score;
            }
            set
            {
                m_team2Score = value;
                textTeam2.text = m_team2Score.ToString();

                // Same rule as Team1Score, with the two teams swapped.
                if (m_team2Score == 99 && (team1PlayerCount > 0))
                {
                    overTime.gameObject.SetActive(true);
                }
                else if (m_team2Score > 99)
                {
                    overTime.gameObject.SetActive(false);
                }
            }
        }

        public float StartTime
        {
            get
            {
                return m_startTime;
            }
            set
            {
                m_startTime = value;
            }
        }

        public int WinTeam
        {
            get
            {
                return m_winTeam;
            }
            set
            {
                m_winTeam = value;
            }
        }

        public float CursorProgress
        {
            get
            {
                return m_cursorProgress;
            }
            set
            {
                m_cursorProgress = value;

                // Both branches work out to 0.5 + progress × 0.5, so progress -1 maps to 0, 0 maps
                // to 0.5 and 1 maps to 1. For example -0.4 gives 0.3. Update then moves the
                // scrollbar toward this value and clamps it to 0 to 1.
                if (m_cursorProgress < 0)
                {
                    m_targetProcessValue = 0.5f - m_cursorProgress * 0.5f * -1;
                }
                else
                {
                    m_targetProcessValue = 0.5f + m_cursorProgress * 0.5f;
                }
            }
        }
    }
}
