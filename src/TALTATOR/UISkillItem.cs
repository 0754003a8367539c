/*
 * A skill button that holds the per-skill data set from outside: the player index, target type,
 * indicator range, name and element. Awake finds the "name" and "num" labels, and Init tints the
 * background by element. The private helpers drive the battle indicators through GameBattle.
 * DoSkillShowIndicate shows the indicator for the skill's target type. UpdateCursor and
 * UpdateSkillDirection follow the input position, and DoHideIndicate removes what was shown for
 * that type. Count and OnHeroDeath keep the two labels in step with the skill's state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TALTATOR
{
	public partial class UISkillItem : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IDragHandler 
	{
        public GameSkillUIHandle m_UISkillHandle;
        [HideInInspector]
        public int index;                       //玩家的索引
        [HideInInspector]
        public Defined.TargetType targetType;   //UI技能类型
        [HideInInspector]
        public float range;                     //所在技能的指示范围
        [HideInInspector]
        public string skillName;                //技能名
        [HideInInspector]
        public Defined.ElementsType elementType;//元素类型
        private Text m_textName;                //技能名称
        private Text m_textNum;                 //技能数量

        /// <summary>
        /// Set by DoSkillShowIndicate and used by UpdateCursor as the horizontal semi-axis of the
        /// cursor ellipse.
        /// </summary>
        private float m_currIndicateRange;      //技能指示范围
        /// <summary>
        /// Cleared by the target types that need no dragging (Self, SelfArea and Opponent).
        /// </summary>
        private bool m_bUpdateDrag;             //更新拖拽
        /// <summary>
        /// Set only for DrectionRect and TargetArea, the two types that show a draggable indicator.
        /// </summary>
        private Defined.TargetType m_currentDragType;   //当前的拖拽类型
        private Image m_image;                  //元素背景

        private int m_count;                    //技能使用数
		// Use this for initialization
		void  Awake () 
		{
            // Needs child objects named "name" and "num" that carry Text components; if one is
            // missing, Find returns null and GetComponent throws.
            m_textName = transform.Find("name").GetComponent<Text>();
            m_textNum = transform.Find("num").GetComponent<Text>();
            m_image = gameObject.GetComponent<Image>();
		}
		
		void Start () 
		{
		
		}

        public void Init(Defined.ElementsType elementType)
        {
            // Indexes Util.ElementColor by the enum's integer value, so the table needs an entry
            // for every element value used.
            m_image.color = Util.ElementColor[(int)elementType];
        }

		// Update is called once per frame
		void  Update () 
		{
		
		}

		public void OnPointerDown(PointerEventData eventData)
		{

		}
		
		public void OnPointerUp(PointerEventData eventData)
		{
		
		}

		public void  OnDrag (PointerEventData eventData) 
		{
		
		}


		
        /// <summary>
        /// 更新指针
        /// </summary>
        /// <param name="inputPos">输入位置</param>
        private void UpdateCursor(Vector3 inputPos)
        {
            // The screen point's z is used for the conversion and then dropped, so all later maths
            // is in the XY plane.
            Vector3 clickPos = Camera.main.ScreenToWorldPoint(inputPos);

            Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
            // The player position is flattened to z = 0 so that the angle and the clamp compare
            // like with like.
            Vector3 _targetPos = new Vector3(_player.GetTransform().position.x, _player.GetTransform().position.y, 0); ;

            clickPos = new Vector3(clickPos.x, clickPos.y,0);
            // Vector3.Angle is unsigned (0 to 180°), so points above and below the player give the
            // same angle; the symmetric clamp below handles the sign.
            float ang = Vector3.Angle(Vector3.right,(clickPos - _targetPos).normalized);
            // The ellipse has semi-axes a = range along x and b = range/2 along y; these two lines
            // hold a² and b².
            float hypotenuse = m_currIndicateRange * m_currIndicateRange;
            float short_btmLineSq = m_currIndicateRange * 0.5f;
            /*线长的平方*/short_btmLineSq *= short_btmLineSq;
            float ang_tan = Mathf.Tan(ang * Mathf.PI / 180);
            float ang_tanSq = ang_tan * ang_tan;
            // Gives the x offset where a ray at angle θ meets the ellipse: x = sqrt(a²b²/(b² +
            // a²tan²θ)), and y = x·|tanθ|. With range 4 and θ = 45°, x = sqrt(64/20) ≈ 1.79 and y
            // ≈ 1.79, and 3.2/16 + 3.2/4 = 1.
            float longSq = Mathf.Sqrt(hypotenuse * short_btmLineSq / (short_btmLineSq + hypotenuse * ang_tanSq));
            float shortSq = Mathf.Abs(longSq * Mathf.Abs(ang_tan));

            float maxX = _targetPos.x + longSq;
            float maxY = _targetPos.y + shortSq;
            // The box half-sizes come from the click's own angle. A click outside the ellipse
            // therefore passes both limits together and lands on the ellipse point along the same
            // ray, while a click inside is left unchanged.
            float x = Mathf.Clamp(clickPos.x, _targetPos.x - longSq, _targetPos.x + longSq);
            float y = Mathf.Clamp(clickPos.y, _targetPos.y - shortSq, _targetPos.y + shortSq);

            Vector3 resultPos = new Vector3(x, y, 0);
            // The clamped point is kept in m_cursorPos and becomes the player's skill target.
            m_cursorPos = resultPos;

            _player.skillPosition = resultPos;
            GameBattle.Instance.ShowSkillIndicateCursor(resultPos, 1.5f);
        }

        /// <summary>
        /// 更新技能方向
        /// </summary>
        private void UpdateSkillDirection(Vector3 inputPos)
        {
            Vector3 clickPos = Camera.main.ScreenToWorldPoint(inputPos);

            Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
            Vector3 _targetPos = new Vector3(_player.GetTransform().position.x, _player.GetTransform().position.y, 0);

            clickPos = new Vector3(clickPos.x, clickPos.y, 0);
            // dir is not normalized because only its angle is used below.
            Vector3 dir = (clickPos - _targetPos);

            // Unlike UpdateCursor, the target is the raw click point, not a clamped one.
            _player.skillPosition = clickPos;

            //得到指示范围的外边缘点
            Vector3 tempPos = Util.GetPointOnEllipse(_player.GetTransform().position, _player.shootRange, Vector3.Angle(Vector3.right, dir));
            float dis = (tempPos - _player.GetTransform().position).magnitude;
            // The distance from the player to the edge of shootRange along the drag direction
            // becomes both skillDistance and the indicator length.
            _player.skillDistance = dis;
            GameBattle.Instance.ShowSkillIndicateDirection(_player, dis, dir);
        }

        /// <summary>
        /// 技能开始时指示
        /// </summary>
        private void DoSkillShowIndicate(Defined.TargetType targetType, float range)
        {
            // Stored so that later UpdateCursor calls clamp to this range.
            m_currIndicateRange = range;

            switch (targetType)
            {
                /// 作用于自己
                case Defined.TargetType.Self:
                    {
                        m_bUpdateDrag = false;
                        Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
                        DataConf.Conf_RoleData _confData = DataCenter.Conf().GetConfHeroData((int)_player.playType);
                        _player.PlayerEffect("IndicateTarget");

                        HeroSkill skill = _player.heroSkillManager.GetCurrentSkill();
                        // The range indicator uses the range from the current skill's config, not
                        // the range argument.
                        DataConf.Conf_SkillData skillData = DataCenter.Conf().GetSkillData(_player.heroSkillManager.isUniqueSKill, skill.type);
                        GameBattle.Instance.ShowSkillIndicateRange(_player, skillData.range);
                        break;
                    }
                /// 作用于自身周围
                case Defined.TargetType.SelfArea:
                    {
                        m_bUpdateDrag = false;
                        // Loops over every alive object, but only Player objects get the effect.
                        OMH2ActiveObject[] _objectList = GameBattle.Instance.GetPlayerAliveList();
                        int count = _objectList.Length;
                        for (int i = 0; i < count; i++)
                        {
                            if (_objectList[i].objectType == Defined.ObjectType.Player)
                            {
                                Player _player = (Player)_objectList[i];
                                _player.PlayerEffect("IndicateTarget");
                            }
                        }
                        break;
                    }
                /// 作用于敌人
                case Defined.TargetType.Opponent:
                    {
                        // Opponent only turns off dragging; no indicator is shown here, although
                        // DoHideIndicate hides the cover and cursor for this type.
                        m_bUpdateDrag = false;
                        Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
                        break;
                    }
                /// 长度可变的矩形
                case Defined.TargetType.DrectionRect:
                    {
                        m_currentDragType = Defined.TargetType.DrectionRect;
                        Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
                        // The direction indicator starts with zero length, pointing right, until
                        // UpdateSkillDirection gives it a real direction.
                        GameBattle.Instance.ShowSkillIndicateDirection(_player, 0f, Vector3.right);
                        break;
                    }
                case Defined.TargetType.TargetArea:
                    {
                        m_currentDragType = Defined.TargetType.TargetArea;
                        Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
                        // The cover uses the range argument, and the cursor starts on the player
                        // until UpdateCursor moves it.
                        GameBattle.Instance.ShowSkillIndicateCover(_player, range);
                        GameBattle.Instance.ShowSkillIndicateCursor(_player.GetTransform().position, 1.5f);

                        break;
                    }
            }
        }

        /// <summary>
        /// 技能使用结束时隐藏
        /// </summary>
        private void DoHideIndicate(Defined.TargetType targetType)
        {
            // Mirrors DoSkillShowIndicate for each target type, so it must be called with the same
            // type that was shown.
            switch (targetType)
            {
                case Defined.TargetType.Self:
                    {
                        Player _player = GameBattle.Instance.GetPlayerByIndex(index) as Player;
                        _player.StopEffect("IndicateTarget");
                        GameBattle.Instance.HideSkillIndicateRange();
                        break;
                    }
                case Defined.TargetType.SelfArea:
                    {
                        OMH2ActiveObject[] _objectList = GameBattle.Instance.GetPlayerAliveList();
                        int count = _objectList.Length;
                        for (int i = 0; i < count; i++)
                        {
                            // Unlike the show step, this also checks Alive() before stopping the
                            // effect.
                            if (_objectList[i].objectType == Defined.ObjectType.Player && _objectList[i].Alive())
                            {
                                Player _player = (Player)_objectList[i];
                                _player.StopEffect("IndicateTarget");
                            }
                        }
                        break;
                    }
                case Defined.TargetType.Opponent:
                    {
                        GameBattle.Instance.HideSkillIndicateCover();
                        GameBattle.Instance.HideSkillIndicateCursor();
                        break;
                    }
                case Defined.TargetType.DrectionRect:
                    {
                        GameBattle.Instance.HideSkillIndicateDirection();
                        break;
                    }
                case Defined.TargetType.TargetArea:
                    {
                        GameBattle.Instance.HideSkillIndicateCover();
                        GameBattle.Instance.HideSkillIndicateCursor();
                        break;
                    }
            }
        }

		public void OnHeroDeath(bool death)
		{
			if (death)
			{
				// A death swaps the name label for "Dead"; otherwise the stored skillName is put
				// back.
				m_textName.text = "Dead";
			}
			else
			{
                m_textName.text = skillName;
            }
        }

        public int Count
        {
            get
            {
                return m_count;
            }
            set
            {
                
                // Each assignment also rewrites the "num" label, with no bounds check.
                m_count = value;
                m_textNum.text = m_count.ToString();
                
            }
        }
    }
}
