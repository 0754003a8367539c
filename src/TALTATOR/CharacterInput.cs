/*
 * Moves the local player from the keyboard or gamepad axes, but only in offline mode, on platforms
 * other than iPhone, and while m_joyMoveStart is false. Start looks up the Player bound to this
 * object, and each Update turns the Horizontal and Vertical axes into a ground-plane vector. That
 * vector starts or stops the player's movement.
 */
using UnityEngine;

namespace TALTATOR
{
    public class CharacterInput : MonoBehaviour
    {

        private Player m_localPlayer;

        private float m_currSkillIndicateRange = 0f;
        private bool m_bUpdateSkillCursor = false;
        private Defined.TargetType m_currSkillTargetType = Defined.TargetType.None;

        private Vector2 m_startMoveAxis = Vector2.zero;

        private bool skillHasMove = false;
        private bool m_skillStart = false;
        private bool m_joyMoveStart = false;
        private bool m_skillCancel = false;
        private SyncPlayerPosition m_syncPlayerPostion;
        private bool m_bShowSkillCancleCursor = false;

        // Use this for initialization
        void Start()
        {
            OMH2BindObject _bindObject = gameObject.GetComponent<OMH2BindObject>();
            if (_bindObject != null)
            {
                // The cast gives null when the bound object is not a Player; Update reads
                // m_localPlayer without a check, so it relies on this being set.
                m_localPlayer = _bindObject.GetObject() as Player;
            }
            m_syncPlayerPostion = gameObject.GetComponent<SyncPlayerPosition>();
            m_bShowSkillCancleCursor = false;
        }

        private void OnEnable()
        {
        }
        private void OnDisable()
        {

        }

        private void OnDestroy()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer && !m_joyMoveStart)
            {
                // Vertical input goes into z and y stays 0, so the player moves on the ground
                // plane.
                Vector3 axis = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                // Any non-zero component counts as input, so a single axis is enough to start a
                // move.
                if (axis.x != 0 || axis.z != 0 )
                {
                    if (m_localPlayer.MoveAble && Util.s_offlineMode == true) 
                    {
                        m_localPlayer.SetMove(true, axis);
                    }
                }
                else if (m_localPlayer.isMove && Util.s_offlineMode == true)
                {
                    m_localPlayer.SetMove(false, axis);
                }
            }
        }
    }
}
