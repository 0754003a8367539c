/*
 * Turns on-screen joystick and skill button input, plus keyboard axes on platforms other than
 * iPhone, into the local player's movement, melee, ranged and skill actions, and draws the
 * matching aim indicators. The joystick and button callbacks (DoJoystic*, DoJoystick*, DoButton*)
 * run on touch events and Update runs each frame. Both read GameLogic.Instance.player and share
 * this component's press flags, so most melee handlers return while the shoot press flag is set,
 * and the reverse. Most movement, melee and shooting handlers branch on Util.s_offlineMode:
 * offline they write the Player's state fields directly, and online they send a wsProtocalManager
 * request instead. Repeating move, aim and fire requests are throttled to one per 0.1 s. Indicator
 * shapes follow the skill target type or the ranged weapon's operation type, are drawn through the
 * player's skillIndicateManager and are hidden by skillHideIndicate.
 */
using UnityEngine;
using static Defined;

namespace TALTATOR {
    public class CharacterInput2Joystick : MonoBehaviour
    {
        /// <summary>
        /// The melee and shoot attack joysticks. When a melee or shoot press starts,
        /// meleeJoystick's current axis values are read to record the gesture's starting point.
        /// </summary>
        [SerializeField]
        private ETCJoystick meleeJoystick;
        [SerializeField]
        private ETCJoystick shootJoystick;

        //目标范围
        private float m_currSkillIndicateRange;
        /// <summary>
        /// Set to false when an Opponent-type indicator is shown by skillShowIndicate.
        /// </summary>
        private bool m_bUpdateSkillCursor;
        //目标类型
        private TargetType m_currSkillTargetType;
        //摇杆移动开始时方向
        private Vector2 m_startMoveAxis;
        //技能出手标记
        private bool skillHasMove;

        //技能面板开始标记
        private bool m_skillStart;
        /// <summary>
        /// True while the on-screen move stick drives movement. Update ignores the keyboard axes
        /// until DoJoysticMoveEndLeft clears it, so the two sources never send move requests in the
        /// same frame.
        /// </summary>
        private bool m_joyMoveStart;
        /// <summary>
        /// Set by the SkillCancel button, and then DoButtonHandler hides the skill indicator
        /// without casting. It is reset when a skill press is accepted and when a shoot press or
        /// shoot stick gesture starts.
        /// </summary>
        private bool m_skillCancel;
        /// <summary>
        /// Set at touch start or on the first move frame of a gesture, so m_lastPressPosition keeps
        /// the gesture's first axis value rather than each later one. It is cleared when the stick
        /// gesture ends.
        /// </summary>
        private bool m_joyFireMoveStart; //虚拟摇杆轨迹状态
        /// <summary>
        /// m_bMeleePressed and m_bShootPressed record which attack stick is held. Most handlers of
        /// one side return while the other side's flag is set, so only one attack mode runs at a
        /// time. Update clears both when the player dies.
        /// </summary>
        private bool m_bMeleePressed;
        private bool m_bShootPressed;
        /// <summary>
        /// True only while the stick is pushed beyond m_joyMoveLimit. Only then does the stick
        /// direction replace the current facing as the attack direction.
        /// </summary>
        private bool m_joyMoved; //虚拟摇杆是否移动
        /// <summary>
        /// The limit is compared against the squared stick magnitude, 0.49. For example, (0.5,0.5)
        /// gives 0.5, which is above 0.49, so it counts as moved; (0.4,0.5) gives 0.41, which does
        /// not.
        /// </summary>
        private float m_joyMoveLimit = 0.7f; //虚拟摇杆移动极限值
        /// <summary>
        /// Set while keyboard movement runs online, so that releasing the keys sends exactly one
        /// stop request instead of one per frame.
        /// </summary>
        private bool m_sendOnce;
        private bool m_bShowSkillCancleCursor;
        /// <summary>
        /// Real time of the last melee or shoot press. A release less than 0.5 s after it counts as
        /// a tap and produces a single attack.
        /// </summary>
        private float m_lastPressTime;
        /// <summary>
        /// Axis value at the start of the current gesture. DoJoysticMoveShoot measures how far the
        /// stick has travelled from this point, not from the stick's centre.
        /// </summary>
        private Vector2 m_lastPressPosition;

        /// <summary>
        /// Timestamps for the 0.1 s throttles. A repeating fire, aim or move request goes out only
        /// if more than 0.1 s of real time has passed since the last one, which gives at most about
        /// ten requests per second for each kind.
        /// </summary>
        float m_lastSendFireTime;
        float m_lastSendMoveTime;
        /// <summary>
        /// Online only: true from a Snipe or AreaFiring touch start until its release, so that the
        /// release knows to send the single shot and the aim stop.
        /// </summary>
        bool m_isAiming;

        void Start()
        {
            m_bShowSkillCancleCursor = false;
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// Runs each frame. It first handles keyboard movement where allowed, then refreshes the
        /// attack indicator for whichever attack is active. When no attack is held and no skill
        /// button is down, it hides all three attack indicator types.
        /// </summary>
        void Update()
        {
            Player player = GameLogic.Instance.player;

            if (player == null)
            {
                return;
            }

            // A dead player drops both attack presses and hides every attack indicator, so no
            // press state or shape survives death. Later releases then return early on the cleared
            // flags.
            if (player.Alive() == false)
            {
                m_bShootPressed = false;
                m_bMeleePressed = false;
                skillHideIndicate(TargetType.TargetArea);
                skillHideIndicate(TargetType.DrectionRect);
                skillHideIndicate(TargetType.DrectionSector);
                return;
            }

            // Keyboard axes are read on every platform except iPhone, and only while the move
            // stick is idle.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                if (m_joyMoveStart == false)
                {
                    Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                    // Any nonzero axis counts as movement. The stop branch runs only once both
                    // axes are exactly zero while the player is still flagged as moving.
                    if (move.x != 0 || move.z != 0)
                    {
                        if (player.MoveAble)
                        {
                            // Records that a key-driven move happened, so the later release can
                            // send one stop request online.
                            m_sendOnce = true;
                            if (Util.s_offlineMode)
                            {
                                player.SetMove(true, move);
                            }
                            else
                            {
                                // Online, continuous key movement is throttled: at most one
                                // GameMove request goes out per 0.1 s of real time, and the frames
                                // in between send nothing.
                                if (Time.realtimeSinceStartup - m_lastSendMoveTime > 0.1f)
                                {
                                    m_lastSendMoveTime = Time.realtimeSinceStartup;
                                    wsProtocalManager.Instance.SendRequest(Command.Type.GameMove, new object[] { true, move });
                                }
                            }
                        }
                    }
                    else if (player.isMove)
                    {
                        if (Util.s_offlineMode)
                        {
                            player.SetMove(false, player.MoveDirection);
                        }
                        else
                        {
                            // The flag limits the stop to one request per key release, even if
                            // player.isMove stays true over several frames.
                            if (m_sendOnce)
                            {
                                m_sendOnce = false;
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameMove, new object[] { false, player.MoveDirection });
                            }
                        }
                    }
                }
            }

            // A held melee press takes precedence over shooting. The sector uses the melee
            // weapon's attack range, or the player's base attackRange when no melee weapon is
            // equipped.
            if (m_bMeleePressed)
            {
                float range = player.attackRange;
                if (player.m_weaponManager.CurrentMeleeWeapon != null)
                {
                    range = player.m_weaponManager.CurrentMeleeWeapon.m_attackRange;
                }
                UpdateSkillSctor(player.FaceDirection, range);
            }
            else if (m_bShootPressed || player.isAiming)
            {
                // This block runs for a held shoot press or while player.isAiming is set. It
                // redraws only while the facing is unlocked; with a lock, the offline move handler
                // draws the indicator itself along the stick direction.
                if (player.isLockFaceDirection == false)
                {
                    Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;

                    if (weapon != null)
                    {
                        WeaponOperationType type = weapon.m_operationType;

                        // Snipe and the default case draw a rectangle of weapon range by weapon
                        // width. AreaFiring draws a circle of radius width/2 centred 4 units
                        // ahead. SectorFiring draws the 90-degree sector.
                        if (type == WeaponOperationType.Snipe)
                        {
                            UpdateSkillDirection(player.FaceDirection, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                        }
                        else if (type == WeaponOperationType.AreaFiring)
                        {
                            // Example: a player at (0,0,0) facing (0,0,2) normalizes the facing to
                            // (0,0,1), so the target circle sits at (0,0,4).
                            player.skillPosition = player.GetTransform().position + player.FaceDirection.normalized * 4;
                            UpdateSkillCursor(player.skillPosition, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth / 2);
                        }
                        else if (type == WeaponOperationType.SectorFiring)
                        {
                            UpdateSkillSctor90(player.FaceDirection, player.m_weaponManager.CurrentRangedWeapon.m_attackRange);
                        }
                        else
                        {
                            UpdateSkillDirection(player.FaceDirection, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                        }
                    }
                }
            }
            else if (m_skillStart == false)
            {
                // With no attack held and no skill button down, all three attack indicator types
                // are hidden every frame. A held skill button keeps its own indicator visible.
                skillHideIndicate(TargetType.TargetArea);
                skillHideIndicate(TargetType.DrectionRect);
                skillHideIndicate(TargetType.DrectionSector);
            }
        }

        /// <summary>
        /// Shows the melee sector when the melee stick starts moving, unless a shoot press holds
        /// the input. The sector's range comes from the melee weapon or the player's attackRange.
        /// </summary>
        public void DoJoysticMoveStartMelee()
        {
            if (m_bShootPressed)
            {
                return;
            }

            Player player = GameLogic.Instance.player;
            Vector3 move = player.FaceDirection;

            Weapon weapon = player.m_weaponManager.CurrentMeleeWeapon;

            if (weapon != null)
            {
                skillShowIndicate(TargetType.DrectionSector, weapon.m_attackRange);
            }
            else
            {
                skillShowIndicate(TargetType.DrectionSector, player.attackRange);
            }
        }

        /// <summary>
        /// Called while the melee stick moves. Past the dead zone, the stick direction becomes the
        /// attack direction: offline it locks the facing and turns the player, and online it sends
        /// a throttled GameIsMelee request and redraws the sector.
        /// </summary>
        public void DoJoysticMoveMelee(Vector2 move)
        {
            if (m_bShootPressed)
            {
                return;
            }

            Player player = GameLogic.Instance.player;
            // The first move frame of a gesture records its start position. Touch start already
            // sets this flag, so this branch runs only when a move arrives without a preceding
            // touch-start call.
            if (m_joyFireMoveStart == false)
            {
                m_joyFireMoveStart = true;
                m_lastPressPosition = move;
            }

            Vector3 dir = player.FaceDirection;

            if (move.sqrMagnitude > m_joyMoveLimit * m_joyMoveLimit)
            {
                m_joyMoved = true;
            }
            else
            {
                m_joyMoved = false;
            }

            // Inside the dead zone the current facing is kept. Outside it, stick (x,y) maps to
            // (x,0,y); for example, (0.8,-0.6) becomes (0.8,0,-0.6).
            if (m_joyMoved)
            {
                dir = new Vector3(move.x, 0, move.y);
            }

            if (Util.s_offlineMode)
            {
                if (m_joyMoved)
                {
                    player.isLockFaceDirection = true;
                    player.isMelee = true;
                    player.FaceDirection = dir;
                }

                // Offline, the melee weapon becomes the active weapon on every move call, even
                // when the stick stays inside the dead zone.
                player.m_weaponManager.CurrentUseWeapon = player.m_weaponManager.CurrentMeleeWeapon;
            }
            else
            {
                if (m_joyMoved)
                {
                    if (Time.realtimeSinceStartup - m_lastSendFireTime > 0.1f)
                    {
                        m_lastSendFireTime = Time.realtimeSinceStartup;
                        // The payload is the melee flag, the direction and whether the stick left
                        // the dead zone. The sector redraw sits inside the throttle, so online the
                        // indicator updates at the same rate as the requests.
                        wsProtocalManager.Instance.SendRequest(Command.Type.GameIsMelee, new object[] { true, dir, m_joyMoved });
                        float range = player.attackRange;
                        if (player.m_weaponManager.CurrentMeleeWeapon != null)
                        {
                            range = player.m_weaponManager.CurrentMeleeWeapon.m_attackRange;
                        }
                        UpdateSkillSctor(dir, range);
                    }
                }
            }
        }

        /// <summary>
        /// 近战控制点松开
        /// </summary>
        public void DoJoysticMoveEndMelee()
        {
            // Ends a melee stick gesture. It resets the dead-zone and start flags, then offline
            // unlocks the facing and turns the player back to its move direction, and finally
            // hides the sector in both modes.
            if (m_bShootPressed)
            {
                return;
            }

            Player player = GameLogic.Instance.player;

            m_joyMoved = false;
            m_joyFireMoveStart = false;

            if (Util.s_offlineMode)
            {
                player.isMelee = false;
                player.isLockFaceDirection = false;
                player.FaceDirection = player.MoveDirection;
            }
            else
            {
                // m_joyMoved was cleared above, so this request always carries false as its third
                // value.
                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsMelee, new object[] { false, player.FaceDirection, m_joyMoved });
            }

            skillHideIndicate(TargetType.DrectionSector);
        }

        public void DoJoysticMoveStartShoot()
        {
            if (m_bMeleePressed)
            {
                return;
            }

            // Clears both the local and the player's cancel flags, so a cancel from an earlier
            // gesture does not suppress this shot.
            m_skillCancel = false;

            Player player = GameLogic.Instance.player;
            player.shootCancel = false;
        }

        /// <summary>
        /// Called while the shoot stick moves. It takes the stick direction past the dead zone, or
        /// the current facing otherwise, and handles it by the ranged weapon's operation type:
        /// offline by setting the player's state, online by sending throttled requests.
        /// </summary>
        public void DoJoysticMoveShoot(Vector2 move)
        {
            if (m_bMeleePressed)
            {
                return;
            }

            Player player = GameLogic.Instance.player;
            if (m_joyFireMoveStart == false)
            {
                m_joyFireMoveStart = true;
                m_lastPressPosition = move;
            }

            Vector3 dir = player.MoveDirection;

            if (move.sqrMagnitude > m_joyMoveLimit * m_joyMoveLimit)
            {
                m_joyMoved = true;
            }
            else
            {
                m_joyMoved = false;
            }

            if (m_joyMoved)
            {
                dir = new Vector3(move.x, 0, move.y);
            }
            else
            {
                dir = player.FaceDirection;
            }

            bool m_moveOver = false;

            // Travel is measured from the gesture's start. Starting at (0.1,0) and moving to
            // (0.3,0) gives 0.04, which is not above 0.2²=0.04, so the area cursor stays put;
            // moving to (0.35,0) gives 0.0625 and it moves.
            bool aimMove = (move - m_lastPressPosition).sqrMagnitude > 0.2f * 0.2f;
            if (aimMove)
            {
                m_moveOver = true;
            }
            if (Util.s_offlineMode)
            {
                Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;

                if (weapon != null)
                {
                    WeaponOperationType type = weapon.m_operationType;

                    // Offline Snipe locks the facing only past the dead zone, but always shows the
                    // cancel button and sets aiming. Past the dead zone it also moves the camera
                    // to half the weapon range ahead; for example, range 10 places it 5 units
                    // along the stick.
                    if (type == WeaponOperationType.Snipe)
                    {
                        player.isLockFaceDirection = m_joyMoved;

                        GameLogic.Instance.shootCancleButton.SetActive(true);
                        player.isAiming = true;

                        player.FaceDirection = dir;
                        UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);

                        if (m_joyMoved)
                        {
                            GameLogic.Instance.CameraMovePosition = player.GetTransform().position + dir.normalized * player.m_weaponManager.CurrentRangedWeapon.m_attackRange / 2;
                            GameLogic.Instance.CameraState = GameLogic.CameraStateType.MoveToPosition;
                        }
                    }
                    else if (type == WeaponOperationType.AreaFiring)
                    {
                        // Offline AreaFiring locks the facing once the stick has travelled from
                        // its start, and then places the target circle from the stick vector.
                        // Without that travel, the target stays 4 units ahead of the current
                        // facing.
                        player.isLockFaceDirection = m_moveOver;

                        GameLogic.Instance.shootCancleButton.SetActive(true);
                        player.isAiming = true;

                        if (m_moveOver)
                        {
                            dir = new Vector3(move.x, 0, move.y);
                            UpdateSkillCursor(new Vector2(dir.x, dir.z), player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth / 2);
                        }
                        else
                        {
                            player.skillPosition = player.GetTransform().position + player.FaceDirection.normalized * 4;
                        }
                        // The facing becomes dir in both cases. Without travel, dir is still the
                        // stick direction or the old facing chosen above.
                        player.FaceDirection = dir;
                    }
                    else if (type == WeaponOperationType.SectorFiring)
                    {
                        // Offline SectorFiring and the default types act only past the dead zone.
                        // There they lock the facing, draw their indicator, set isShoot and turn
                        // the player toward the stick.
                        if (m_joyMoved)
                        {
                            player.isLockFaceDirection = m_joyMoved;

                            UpdateSkillSctor90(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange);
                            player.isShoot = true;
                            player.FaceDirection = dir;
                        }
                    }
                    else
                    {
                        if (m_joyMoved)
                        {
                            player.isLockFaceDirection = m_joyMoved;

                            UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                            player.isShoot = true;
                            player.FaceDirection = dir;
                        }
                    }

                    // Offline, the ranged weapon is made the active weapon whenever one exists,
                    // whatever its operation type.
                    player.m_weaponManager.CurrentUseWeapon = weapon;
                }
            }
            else
            {
                Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;
                if (weapon != null)
                {
                    WeaponOperationType type = weapon.m_operationType;

                    // Online Snipe sends a throttled GameIsAiming with the direction and
                    // m_joyMoved. The indicator and the camera are updated locally on every call,
                    // outside the throttle.
                    if (type == WeaponOperationType.Snipe)
                    {
                        GameLogic.Instance.shootCancleButton.SetActive(true);

                        if (Time.realtimeSinceStartup - m_lastSendFireTime > 0.1f)
                        {
                            m_lastSendFireTime = Time.realtimeSinceStartup;
                            wsProtocalManager.Instance.SendRequest(Command.Type.GameIsAiming, new object[] { true, dir, m_joyMoved });
                        }
                        UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);

                        if (m_joyMoved)
                        {
                            GameLogic.Instance.CameraMovePosition = player.GetTransform().position + dir.normalized * player.m_weaponManager.CurrentRangedWeapon.m_attackRange / 2;
                            GameLogic.Instance.CameraState = GameLogic.CameraStateType.MoveToPosition;
                        }
                    }
                    else if (type == WeaponOperationType.AreaFiring)
                    {
                        GameLogic.Instance.shootCancleButton.SetActive(true);

                        if (m_moveOver)
                        {
                            dir = new Vector3(move.x, 0, move.y);
                            UpdateSkillCursor(new Vector2(dir.x, dir.z), player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth / 2);
                        }
                        else
                        {
                            player.skillPosition = player.GetTransform().position + player.FaceDirection.normalized * 4;
                        }

                        // Online AreaFiring sends m_moveOver, not m_joyMoved, as the third value.
                        // The request carries the stick direction, not the computed target point.
                        if (Time.realtimeSinceStartup - m_lastSendFireTime > 0.1f)
                        {
                            m_lastSendFireTime = Time.realtimeSinceStartup;
                            wsProtocalManager.Instance.SendRequest(Command.Type.GameIsAiming, new object[] { true, dir, m_moveOver });
                        }
                    }
                    else if (type == WeaponOperationType.SectorFiring)
                    {
                        // Online SectorFiring and the default types send GameIsShoot only past the
                        // dead zone. The indicator redraw itself is not throttled.
                        if (m_joyMoved)
                        {
                            UpdateSkillSctor90(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange);
                            if (Time.realtimeSinceStartup - m_lastSendFireTime > 0.1f)
                            {
                                m_lastSendFireTime = Time.realtimeSinceStartup;
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShoot, new object[] { true, dir, m_joyMoved });
                            }
                        }
                    }
                    else
                    {
                        if (m_joyMoved)
                        {
                            UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                            if (Time.realtimeSinceStartup - m_lastSendFireTime > 0.1f)
                            {
                                m_lastSendFireTime = Time.realtimeSinceStartup;
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShoot, new object[] { true, dir, m_joyMoved });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 远程控制点松开
        /// </summary>
        public void DoJoysticMoveEndShoot()
        {
            // Ends the shoot stick gesture by hiding the cancel button and clearing the dead-zone
            // and start flags. The single shot and the aim stop are sent by
            // DoJoystickTouchUpShoot.
            if (m_bMeleePressed)
            {
                return;
            }

            Player player = GameLogic.Instance.player;
            GameLogic.Instance.shootCancleButton.SetActive(false);

            m_joyMoved = false;
            m_joyFireMoveStart = false;
        }

        /// <summary>
        /// 移动摇杆走动
        /// </summary>
        public void DoJoysticMoveLeft(Vector2 move)
        {
            // Moves the player from the left stick while the player can move. Setting
            // m_joyMoveStart makes Update ignore the keyboard axes. Stick (0.6,-0.8) becomes the
            // move vector (0.6,0,-0.8).
            Player player = GameLogic.Instance.player;
            if (player.MoveAble)
            {
                m_joyMoveStart = true;

                Vector3 dir = new Vector3(move.x, 0, move.y);
                if (Util.s_offlineMode)
                {
                    player.SetMove(true, dir);
                }
                else
                {
                    if (Time.realtimeSinceStartup - m_lastSendMoveTime > 0.1f)
                    {
                        m_lastSendMoveTime = Time.realtimeSinceStartup;
                        wsProtocalManager.Instance.SendRequest(Command.Type.GameMove, new object[] { true, dir });
                    }
                }
            }
        }

        public void DoJoysticMoveEndLeft()
        {
            Player player = GameLogic.Instance.player;
            // Clears the stick flag so keyboard movement can resume, then stops movement in the
            // last move direction. The stop request skips the 0.1 s throttle, so it goes out even
            // right after a move request.
            m_joyMoveStart = false;
            Vector3 dir = player.MoveDirection;
            if (Util.s_offlineMode)
            {
                player.SetMove(false, dir);
            }
            else
            {
                wsProtocalManager.Instance.SendRequest(Command.Type.GameMove, new object[] { false, dir });
            }
        }

        /// <summary>
        /// Begins a melee press unless a shoot press is held. It records the press time and the
        /// axis start, makes the melee weapon active, and draws the sector along the current facing
        /// in both modes.
        /// </summary>
        public void DoJoystickTouchStartMelee()
        {
            if (m_bShootPressed)
            {
                return;
            }

            Player player = GameLogic.Instance.player;
            m_bMeleePressed = true;
            m_joyMoved = false;
            m_joyFireMoveStart = true;
            m_lastPressPosition = new Vector2(meleeJoystick.axisX.axisValue, meleeJoystick.axisY.axisValue);
            m_lastPressTime = Time.realtimeSinceStartup;
            Vector3 dir = player.FaceDirection;
            player.m_weaponManager.CurrentUseWeapon = player.m_weaponManager.CurrentMeleeWeapon;

            if (Util.s_offlineMode)
            {
                player.FaceDirection = dir;

                float range = player.attackRange;
                if (player.m_weaponManager.CurrentMeleeWeapon != null)
                {
                    range = player.m_weaponManager.CurrentMeleeWeapon.m_attackRange;
                }
                UpdateSkillSctor(dir, range);
            }
            else
            {
                // Online, the fire throttle is reset to now, so the first GameIsMelee from the
                // move handler waits at least 0.1 s.
                m_lastSendFireTime = Time.realtimeSinceStartup;
                float range = player.attackRange;
                if (player.m_weaponManager.CurrentMeleeWeapon != null)
                {
                    range = player.m_weaponManager.CurrentMeleeWeapon.m_attackRange;
                }
                UpdateSkillSctor(dir, range);
            }
        }

        public void DoJoystickTouchUpMelee()
        {
            // Returns when no melee press is active, such as after the death cleanup in Update or
            // a press that was refused.
            if (m_bMeleePressed == false)
            {
                return;
            }

            Player player = GameLogic.Instance.player;

            m_bMeleePressed = false;
            m_joyMoved = false;
            if (Util.s_offlineMode)
            {
                player.isMelee = false;
                player.isLockFaceDirection = false;
                // A release under 0.5 s after the press is a tap. Pressed at 10.0 s and released
                // at 10.3 s gives 0.3 < 0.5, so one strike is queued; a 0.8 s hold only ends the
                // held melee.
                if (Time.realtimeSinceStartup - m_lastPressTime < 0.5f)
                {
                    player.isMeleeOnce = true;
                }
            }
            else
            {
                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsMelee, new object[] { false, player.FaceDirection, false });
                if (Time.realtimeSinceStartup - m_lastPressTime < 0.5f)
                {
                    // The tap strike is sent along the move direction, not along the facing.
                    wsProtocalManager.Instance.SendRequest(Command.Type.GameIsMeleeOnce, new object[] { true, player.MoveDirection });
                }
            }
            skillHideIndicate(TargetType.DrectionSector);
        }

        /// <summary>
        /// Begins a shoot press unless a melee press is held. It records the press time, start
        /// position and cleared cancel flags before anything else.
        /// </summary>
        public void DoJoystickTouchStartShoot()
        {
            if (m_bMeleePressed)
            {
                return;
            }

            m_bShootPressed = true;
            m_lastPressTime = Time.realtimeSinceStartup;
            m_skillCancel = false;
            m_joyMoved = false;
            GameLogic.Instance.player.shootCancel = false;
            m_joyFireMoveStart = true;
            m_lastPressPosition = new Vector2(meleeJoystick.axisX.axisValue, meleeJoystick.axisY.axisValue);
            Player player = GameLogic.Instance.player;

            // Because the flags are set before this check, a shoot press during an active melee
            // still sets m_bShootPressed but draws nothing and starts no aim.
            if (player.isMelee || player.isMeleeOnce)
            {
                return;
            }

            // The first aim direction is the player's move direction.
            Vector3 dir = player.MoveDirection;

            if (Util.s_offlineMode)
            {
                player.isLockFaceDirection = false;

                Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;

                if (weapon != null)
                {
                    WeaponOperationType type = weapon.m_operationType;

                    // Offline Snipe starts aiming at once, shows the rectangle, and stores the
                    // camera point half the weapon range ahead along the move direction.
                    if (type == WeaponOperationType.Snipe)
                    {
                        GameLogic.Instance.shootCancleButton.SetActive(true);

                        player.isAiming = true;
                        player.FaceDirection = dir;
                        UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                        GameLogic.Instance.CameraMovePosition = player.GetTransform().position + dir.normalized * player.m_weaponManager.CurrentRangedWeapon.m_attackRange / 2;
                    }
                    else if (type == WeaponOperationType.AreaFiring)
                    {
                        GameLogic.Instance.shootCancleButton.SetActive(true);

                        player.isAiming = true;
                        player.FaceDirection = dir;
                        // The area target starts 4 units ahead. UpdateSkillCursor draws at
                        // player.skillPosition, so that field must be set before the call.
                        player.skillPosition = player.GetTransform().position + player.FaceDirection.normalized * 4;
                        UpdateSkillCursor(player.skillPosition, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth / 2);
                    }
                    else if (type == WeaponOperationType.SectorFiring)
                    {
                        UpdateSkillSctor90(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange);
                        player.FaceDirection = dir;
                    }
                    else
                    {
                        UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                        player.FaceDirection = dir;
                    }

                    player.m_weaponManager.CurrentUseWeapon = weapon;
                }
            }
            else
            {
                Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;
                if (weapon != null)
                {
                    WeaponOperationType type = weapon.m_operationType;

                    // Online Snipe and AreaFiring open an aiming session through m_isAiming and
                    // send GameIsAiming unthrottled, with false as the moved flag. Setting
                    // m_lastSendFireTime delays the next aim update from the move handler by 0.1
                    // s.
                    if (type == WeaponOperationType.Snipe)
                    {
                        GameLogic.Instance.shootCancleButton.SetActive(true);

                        m_lastSendFireTime = Time.realtimeSinceStartup;
                        m_isAiming = true;
                        player.isLockFaceDirection = false;

                        wsProtocalManager.Instance.SendRequest(Command.Type.GameIsAiming, new object[] { true, dir, false });
                        UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                    }
                    else if (type == WeaponOperationType.AreaFiring)
                    {
                        GameLogic.Instance.shootCancleButton.SetActive(true);

                        player.skillPosition = player.GetTransform().position + player.FaceDirection.normalized * 4;
                        UpdateSkillCursor(player.skillPosition, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth / 2);
                        m_lastSendFireTime = Time.realtimeSinceStartup;
                        m_isAiming = true;
                        player.isLockFaceDirection = false;

                        wsProtocalManager.Instance.SendRequest(Command.Type.GameIsAiming, new object[] { true, dir, false });
                    }
                    else if (type == WeaponOperationType.SectorFiring)
                    {
                        // Online SectorFiring and the default types only draw their indicator and
                        // reset the throttle. No request is sent until the stick leaves the dead
                        // zone.
                        UpdateSkillSctor90(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange);
                        m_lastSendFireTime = Time.realtimeSinceStartup;
                        player.isLockFaceDirection = false;
                    }
                    else
                    {
                        UpdateSkillDirection(dir, player.m_weaponManager.CurrentRangedWeapon.m_attackRange, player.m_weaponManager.CurrentRangedWeapon.m_attackWidth);
                        m_lastSendFireTime = Time.realtimeSinceStartup;
                        player.isLockFaceDirection = false;
                    }

                    player.m_weaponManager.CurrentUseWeapon = weapon;
                }
            }
        }

        /// <summary>
        /// Finishes a shoot press. Offline, an aim that was not cancelled becomes one shot, and the
        /// camera returns to following the player; a plain press shorter than 0.5 s fires once.
        /// Online, the same decisions become requests.
        /// </summary>
        public void DoJoystickTouchUpShoot()
        {
            if (m_bShootPressed == false)
            {
                return;
            }

            Player player = GameLogic.Instance.player;
            m_bShootPressed = false;
            m_joyMoved = false;

            if (Util.s_offlineMode)
            {
                if (player.isAiming)
                {
                    if (player.shootCancel == false)
                    {
                        // The single shot is held for half the weapon's firing cooldown; for
                        // example, a 1.2 s cooldown gives 0.6 s.
                        player.keepShootOnceTime = player.m_weaponManager.CurrentRangedWeapon.m_firingCoolDown / 2;

                        Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;
                        if (weapon != null)
                        {
                            player.isShootOnce = true;
                        }
                    }
                    // Aiming ends here whether or not the shot was cancelled. The area cursor is
                    // hidden and the camera goes back to the player.
                    skillHideIndicate(TargetType.TargetArea);
                    GameLogic.Instance.CameraMoveTarget = player.GetTransform();
                    GameLogic.Instance.CameraState = GameLogic.CameraStateType.MoveToTarget;
                    player.isAiming = false;
                }
                else
                {
                    player.isLockFaceDirection = false;

                    if (Time.realtimeSinceStartup - m_lastPressTime < 0.5f)
                    {
                        player.isShootOnce = true;
                    }
                }

                skillHideIndicate(TargetType.DrectionRect);
                skillHideIndicate(TargetType.DrectionSector);
                player.isShoot = false;
            }
            else
            {
                // Online, the held shot is stopped first, before the aim and tap branches run.
                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShoot, new object[] { false, player.FaceDirection, false });
                skillHideIndicate(TargetType.DrectionRect);
                skillHideIndicate(TargetType.DrectionSector);

                if (m_isAiming)
                {
                    m_isAiming = false;
                    if (player.shootCancel == false)
                    {
                        Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;
                        if (weapon != null)
                        {
                            // AreaFiring sends the target position and the other types send the
                            // facing direction as the single shot's payload.
                            if (weapon.m_operationType == WeaponOperationType.AreaFiring)
                            {
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShootOnce, new object[] { true, player.skillPosition });
                            }
                            else
                            {
                                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShootOnce, new object[] { true, player.FaceDirection });
                            }
                        }
                    }

                    skillHideIndicate(TargetType.TargetArea);
                    GameLogic.Instance.CameraMoveTarget = player.GetTransform();
                    GameLogic.Instance.CameraState = GameLogic.CameraStateType.MoveToTarget;

                    // The aim stop carries true as its third value, while the aim start sent
                    // false.
                    wsProtocalManager.Instance.SendRequest(Command.Type.GameIsAiming, new object[] { false, player.FaceDirection, true });
                }
                else
                {
                    // Outside an aiming session, a press shorter than 0.5 s is sent as one shot
                    // along the move direction.
                    if (Time.realtimeSinceStartup - m_lastPressTime < 0.5f)
                    {
                        wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShootOnce, new object[] { true, player.MoveDirection });
                    }
                }

                skillHideIndicate(TargetType.DrectionRect);
            }
        }

        /// <summary>
        /// Fires one melee strike along the move direction unless a shot is in progress. Offline it
        /// holds the strike for half the melee weapon's cooldown.
        /// </summary>
        public void DoJoystickTapMelee()
        {
            Player player = GameLogic.Instance.player;
            if (player.isShoot || player.isShootOnce)
            {
                return;
            }

            if (Util.s_offlineMode)
            {
                player.isMeleeOnce = true;
                player.FaceDirection = player.MoveDirection;

                // Without a melee weapon, the hold time falls back to the player's
                // hitInfo.frequency.
                if (player.m_weaponManager.CurrentMeleeWeapon != null)
                    player.keepMeleeOnceTime = player.m_weaponManager.CurrentMeleeWeapon.m_firingCoolDown / 2;
                else
                    player.keepMeleeOnceTime = player.hitInfo.frequency;
                player.m_weaponManager.CurrentUseWeapon = player.m_weaponManager.CurrentMeleeWeapon;
            }
            else
            {
                wsProtocalManager.Instance.SendRequest(Command.Type.GameIsMeleeOnce, new object[] { true, player.MoveDirection });
            }
        }

        /// <summary>
        /// Fires one ranged shot along the move direction unless a melee is active. For AreaFiring
        /// the target is 4 units along the move direction: at (2,0,3) moving along (3,0,0) it
        /// becomes (6,0,3).
        /// </summary>
        public void DoJoystickTapShoot()
        {
            Player player = GameLogic.Instance.player;
            if (player.isMelee || player.isMeleeOnce)
            {
                return;
            }

            if (Util.s_offlineMode)
            {
                player.isShootOnce = true;
                player.FaceDirection = player.MoveDirection;

                // Without a ranged weapon, offline still sets isShootOnce and turns the player,
                // but sets no hold time and no active weapon. Online, nothing is sent in that
                // case.
                Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;

                if (weapon != null)
                {
                    if (weapon.m_operationType == WeaponOperationType.AreaFiring)
                    {
                        player.skillPosition = player.GetTransform().position + player.MoveDirection.normalized * 4;
                    }
                    player.keepShootOnceTime = player.m_weaponManager.CurrentRangedWeapon.m_firingCoolDown / 2;
                    player.m_weaponManager.CurrentUseWeapon = player.m_weaponManager.CurrentRangedWeapon;
                }
            }
            else
            {
                Weapon weapon = player.m_weaponManager.CurrentRangedWeapon;

                if (weapon != null)
                {
                    if (weapon.m_operationType == WeaponOperationType.AreaFiring)
                    {
                        Vector3 pos = player.GetTransform().position + player.MoveDirection.normalized * 4;
                        wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShootOnce, new object[] { true, pos });
                    }
                    else
                    {
                        wsProtocalManager.Instance.SendRequest(Command.Type.GameIsShootOnce, new object[] { true, player.MoveDirection });
                    }
                }
            }
        }

        public void DoButtonDown(string buttonName)
        {
            // A SkillCancel press counts only while a skill button is held.
            if (buttonName == "SkillCancel" && m_skillStart)
            {
                m_skillCancel = true;
            }
            // A skill button's press outside Survival picks from the hero's kit, "UniqueSkill" or
            // "Skill<index>", and shows the skill's indicator until the release.
            if (buttonName == "SkillCancel" || DataCenter.State().customConfig.gameMode == GameMode.Survival)
            {
                return;
            }
            HeroSkillManager skills = GameLogic.Instance.player.heroSkillManager;
            bool wasUnique = skills.isUniqueSKill;
            skills.isUniqueSKill = buttonName == "UniqueSkill";
            // "Skill<index>" names are parsed after the "Skill" prefix, so "Skill2" gives 2, while
            // the unique skill keeps the current index. A name that isn't a number after the
            // prefix makes the parse throw.
            int index = skills.isUniqueSKill ? skills.currentSkillIndex : int.Parse(buttonName.Substring("Skill".Length));
            if (!skills.CheckCondition(index))
            {
                // currentSkillIndex is written only after the check, so restoring the unique flag
                // leaves a refused press with the manager unchanged.
                skills.isUniqueSKill = wasUnique;
                return;
            }
            skills.currentSkillIndex = index;
            DataConf.Conf_SkillData skillData = skills.GetCurrentSkillData();
            skillShowIndicate(skillData.targetType, skillData.range);
            // m_skillStart keeps Update from hiding this indicator, and it lets the release cast
            // the skill.
            m_skillStart = true;
            m_skillCancel = false;
        }

        public void DoButtonHandler(string buttonName)
        {
            // The skill buttons' release: Survival has the role's one skill; the other modes hide
            // the pressed skill's indicator and cast it unless SkillCancel was pressed meanwhile.
            Player player = GameLogic.Instance.player;
            if (DataCenter.State().customConfig.gameMode == GameMode.Survival)
            {
                player.UseSkill();
                return;
            }
            if (!m_skillStart)
            {
                return;
            }
            // Cleared before casting, so a second release without a new accepted press does
            // nothing.
            m_skillStart = false;
            HeroSkillManager skills = player.heroSkillManager;
            // The indicator hidden is the current skill's, which DoButtonDown selected when the
            // press was accepted.
            skillHideIndicate(skills.GetCurrentSkillData().targetType);
            if (!m_skillCancel)
            {
                skills.UseSkill(skills.currentSkillIndex);
            }
            else
            {
                // Nothing is cast, so the flag is cleared as a cast's end clears it.
                skills.isUniqueSKill = false;
            }
        }

        public void DoButtonEndHandler(string buttonName)
        {
            // Releasing SkillCancel marks the cancel even when no skill is held. The flag is reset
            // by the next accepted skill press or the next shoot start.
            if (buttonName == "SkillCancel"){
                m_skillCancel = true;
            }
        }

        public void DoButtonEndSkillCancle()
        {
            // Marks the cancel without checking a button name, with the same effect on the next
            // skill release.
            m_skillCancel = true;
        }

        //点击屏幕除摇杆区域5个起手动作
        public void DoTouchpadMoveStart()
        {
            // The five touchpad gesture handlers only write a debug log.
            Debug.Log("--------------DoTouchpadMoveStart : ");
        }

        public void DoTouchpadMove(Vector2 move)
        {
            Debug.Log("--------------DoTouchpadMove : ");
        }

        public void DoTouchpadMoveEnd()
        {
            Debug.Log("--------------DoTouchpadMoveEnd : ");
        }

        public void DoTouchpadTouchStart()
        {
            Debug.Log("--------------DoTouchpadTouchStart : ");
        }

        public void DoTouchpadTouchUp()
        {
            Debug.Log("--------------DoTouchpadTouchUp : ");
        }

        public void DoTouchPadStart()
        {
            // Touching the pad while the emoji content is visible calls doEmojiBT on the survival
            // UI manager. Otherwise nothing happens.
            if (UISurvivalModeManager.Instance.isEmojiContentVisiable)
            {
                UISurvivalModeManager.Instance.doEmojiBT();
            }
        }

        /// <param name="move"></param>
        /// <param name="maxRange">最大攻击距离</param>
        /// <param name="targetRange">实际攻击范围</param>
        private void UpdateSkillCursor(Vector2 move, float maxRange, float targetRange)
        {
            //施法点
            Player player = GameLogic.Instance.player;

            //----------------------------------------
            //角度(X轴正方向和当前摇杆方向向量夹角)
            float radian = Vector2.Angle(move, Vector2.right) * Mathf.PI / 180;

            //判断正负X
            int x = move.x > 0 ? 1 : -1;

            //判断正负Z
            int z = move.y > 0 ? 1 : -1;

            //三角函数求出偏移
            //X
            float dx = maxRange * Mathf.Cos(radian);

            //Z
            float dz = maxRange * Mathf.Sin(radian) * z;

            // Vector2.Angle gives 0° to 180°, so the cosine carries the x sign and z supplies the
            // sign for the never-negative sine. The offset is scaled by the stick's length: stick
            // (0,1) gives 90°, dx=0 and dz=maxRange, so with maxRange 8 the point is 8 units along
            // +z, and at (0,0.5) it is 4 units.
            float movePointX = player.GetTransform().position.x + dx * Mathf.Sqrt(Mathf.Pow(move.x, 2) + Mathf.Pow(move.y, 2));
            float movePointZ = player.GetTransform().position.z + dz * Mathf.Sqrt(Mathf.Pow(move.x, 2) + Mathf.Pow(move.y, 2));

            Vector3  movePoint = new Vector3(movePointX, player.GetTransform().position.y, movePointZ);
            player.skillPosition = movePoint;

            //施法点太靠近自己，施法点在角色正前方某个距离
            if ((player.skillPosition - player.GetTransform().position).sqrMagnitude < 16f)
            {
                // Points closer than 4 units (16 squared) snap to 4 units ahead of the facing.
                // Stick (0.3,0) with maxRange 10 gives 3 units; 9 < 16, so the target moves to the
                // 4-unit point.
                player.skillPosition = player.GetTransform().position + player.FaceDirection.normalized * 4;
            }

            // Draws the target circle of radius targetRange at the final point. In AreaFiring
            // callers, targetRange is half the weapon width.
            player.skillIndicateManager.ShowSkillIndicateCursor(player.skillPosition, targetRange);
        }

        /// <summary>
        /// Draws the target circle at player.skillPosition, which each caller here sets and passes
        /// as position.
        /// </summary>
        private void UpdateSkillCursor(Vector3 position, float targetRange)
        {
            //施法点
            Player player = GameLogic.Instance.player;

            Vector3 pos = position;
            player.skillIndicateManager.ShowSkillIndicateCursor(player.skillPosition, targetRange);
        }

        // 刷新技能指示方向(方向向量，攻击距离)
        private void UpdateSkillDirection(Vector2 move, float range)
        {
            // These two overloads draw a rectangle from the fire point flattened to y=0, with
            // length range and a fixed width of 1. The Vector2 form maps stick (x,y) to (x,0,y)
            // first.
            Player player = GameLogic.Instance.player;
            Vector3 dir = new Vector3(move.x, 0, move.y);
            player.skillDirection = dir;
            player.skillIndicateManager.ShowSkillIndicateDirection(new Vector3(player.GetFirePoint().x, 0, player.GetFirePoint().z), new Vector2(range, 1.0f), dir);
        }

        private void UpdateSkillDirection(Vector3 dir, float range)
        {
            Player player = GameLogic.Instance.player;
            player.skillDirection = dir;
            player.skillIndicateManager.ShowSkillIndicateDirection(new Vector3(player.GetFirePoint().x, 0, player.GetFirePoint().z), new Vector2(range, 1.0f), dir);
        }

        private void UpdateSkillDirection(Vector3 dir, float range, float width)
        {
            // Every weapon path in this class uses this width-taking overload. It passes the
            // player itself instead of a fire point.
            Player player = GameLogic.Instance.player;
            player.skillDirection = dir;
            player.skillIndicateManager.ShowSkillIndicateDirection(player, new Vector2(range, width), dir);
        }

        // 刷新技能指示 扇形
        private void UpdateSkillSctor(Vector3 dir, float range)
        {
            // Stores the range and direction on the player before drawing the melee sector, so the
            // player holds the same values the indicator shows.
            Player player = GameLogic.Instance.player;
            player.skillDistance = range;
            player.skillDirection = dir;

            player.skillIndicateManager.ShowSkillIndicateSctor(player, player.skillDistance, dir);
        }

        // 刷新技能指示 扇形90
        private void UpdateSkillSctor90(Vector3 dir, float range)
        {
            // Same steps as the sector update, but draws the 90-degree sector used by SectorFiring
            // weapons.
            Player player = GameLogic.Instance.player;
            player.skillDistance = range;
            player.skillDirection = dir;

            player.skillIndicateManager.ShowSkillIndicateSctor90(player, player.skillDistance, dir);
        }

        // 刷新技能指示 扇形
        private void UpdateSkillSctor(Vector2 move, float range)
        {
            // This overload always draws along the player's current facing.
            Player player = GameLogic.Instance.player;
            Vector3 dir = player.FaceDirection;

            player.skillDistance = range;
            player.skillDirection = dir;

            player.skillIndicateManager.ShowSkillIndicateSctor(player, player.skillDistance, dir);
        }

        /// <summary>
        /// 显示攻击控制器定位点表现
        /// </summary>
        /// <param name="targetType"> 技能目标类型</param>
        private void skillShowIndicate(TargetType targetType, float range)
        {
            // Stores the range, then shows the shape for the target type and presets the
            // direction, distance, position or target that the cast will use. Target types without
            // a case show nothing.
            Player player = GameLogic.Instance.player;
            m_currSkillIndicateRange = range;

            switch (targetType)
            {
                case TargetType.Self:
                    {
                        DataConf.Conf_RoleData rd = DataCenter.Conf().GetConfHeroData(player.roleIndex);
                        player.PlayerEffect("IndicateTarget");
                        // Self uses the current skill's configured range, not the range argument.
                        player.skillIndicateManager.ShowSkillIndicateRange(player, player.heroSkillManager.GetCurrentSkillData().range);
                    }
                    break;
                case TargetType.SelfArea:
                    {
                        player.skillIndicateManager.ShowSkillIndicateCover(player, range);
                    }
                    break;
                case TargetType.Opponent:
                    m_bUpdateSkillCursor = false;
                    player.skillIndicateManager.ShowSkillIndicateCover(player, range);
                    player.skillDirection = player.FaceDirection;
                    break;
                case TargetType.MateSingle:
                    {
                        player.skillIndicateManager.ShowSkillIndicateCover(player, range);
                        player.skillDirection = player.FaceDirection;
                        LayerMask mask = player.GetAllianLayerMask();
                        // MateSingle picks the ally with the least HP within the skill range and
                        // locks it as the target. A player target also gets a 1.5-radius ring,
                        // which skillHideIndicate hides again through skillTarget.
                        OMH2ActiveObject mate = player.GetLeastHpAllian(player.GetTransform().position, player.heroSkillManager.GetCurrentSkillData().range);
                        player.lockedTarget = mate;
                        player.skillTarget = mate;
                        if (mate != null)
                        {
                            // The direction points from the caster to the chosen ally and is not
                            // normalized. With no ally found, the facing set above is kept.
                            player.skillDirection = mate.GetTransform().position - player.GetTransform().position;
                            player.skillDistance = player.heroSkillManager.GetCurrentSkillData().range;
                            if (mate.objectType == OMH2ActiveObject.OT_PLAYER)
                            {
                                Player target = (Player)mate;
                                target.skillIndicateManager.ShowSkillIndicateRange(player, 1.5f);
                            }
                        }
                    }
                    break;
                case TargetType.RectBetweenSelfAndTarget:
                case TargetType.DrectionRect:
                    player.skillIndicateManager.ShowSkillIndicateCover(player, range);
                    player.skillDirection = player.FaceDirection;
                    break;
                case TargetType.DrectionSector:
                    player.skillDirection = player.FaceDirection;
                    player.skillDistance = range;
                    player.skillIndicateManager.ShowSkillIndicateSctor(player, player.skillDistance, player.skillDirection);
                    break;
                case TargetType.TargetArea:
                    {
                        player.skillIndicateManager.ShowSkillIndicateCover(player, range);

                        Vector3 dir = player.FaceDirection;
                        // A zero facing falls back to +x so the target lands away from the player.
                        // At (1,0,1) with range 6 it is (7,0,1); facing (0,0,3) instead gives
                        // (1,0,7).
                        if (dir == Vector3.zero)
                        {
                            dir = Vector3.right;
                        }
                        Vector3 dest = player.GetTransform().position + dir.normalized * range;
                        player.skillPosition = dest;
                    }
                    break;
            }
        }

        /// <summary>
        /// 隐藏攻击控制器定位点表现
        /// </summary>
        /// <param name="targetType"></param>
        private void skillHideIndicate(TargetType targetType)
        {
            // Hides the shapes for the given type. Where shapes are shared, a type hides more than
            // its own: Opponent and MateSingle also hide the cursor and both sectors.
            Player player = GameLogic.Instance.player;

            switch (targetType)
            {
                case TargetType.Self:
                    {
                        player.StopEffect("IndicateTarget");
                        player.skillIndicateManager.HideSkillIndicateRange();
                    }
                    break;
                case TargetType.SelfArea:
                    {
                        player.skillIndicateManager.HideSkillIndicateCover();
                    }
                    break;
                case TargetType.Opponent:
                case TargetType.MateSingle:
                    {
                        player.skillIndicateManager.HideSkillIndicateCover();
                        player.skillIndicateManager.HideSkillIndicateCursor();
                        player.skillIndicateManager.HideSkillIndicateSctor();
                        player.skillIndicateManager.HideSkillIndicateSctor90();
                        if (targetType == TargetType.MateSingle)
                        {
                            // The ally ring shown when the skill started is hidden through
                            // skillTarget, cast to Character.
                            if (player.skillTarget != null)
                            {
                                Character target = (Character)(player.skillTarget);
                                target.skillIndicateManager.HideSkillIndicateRange();
                            }
                        }
                    }
                    break;
                case TargetType.DrectionSector:
                    player.skillIndicateManager.HideSkillIndicateCover();
                    player.skillIndicateManager.HideSkillIndicateSctor();
                    player.skillIndicateManager.HideSkillIndicateSctor90();
                    break;
                case TargetType.RectBetweenSelfAndTarget:
                case TargetType.DrectionRect:
                    {
                        // The direction rectangle stays visible while the player has a lock target
                        // type other than None. The cover is hidden in both cases.
                        if (player.lockTargetType == LockTargetType.None)
                        {
                            player.skillIndicateManager.HideSkillIndicateDirection();
                        }
                        player.skillIndicateManager.HideSkillIndicateCover();
                    }
                    break;
                // TargetArea hides both the range cover and the target circle.
                case TargetType.TargetArea:
                    player.skillIndicateManager.HideSkillIndicateCover();
                    player.skillIndicateManager.HideSkillIndicateCursor();
                    break;
            }
        }
    }
}
