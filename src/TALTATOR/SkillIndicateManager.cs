/*
 * Owns five skill aiming markers. Each is built once from a Resources prefab when a manager is
 * constructed for a character, and Show and Hide calls then reposition, scale and toggle it. A
 * Show method either attaches its marker to the owning object's transform so it follows that
 * object, or places it at a world position. The cover and range calls drive the same cover object,
 * so hiding either one hides both.
 */
using UnityEngine;

namespace TALTATOR
{
	public class SkillIndicateManager
	{
		private Character m_character;

		private AnimationPlayPhase m_skillIndicateCover;
		private AnimationPlayPhase m_skillIndicateCursor;
		private AnimationPlayPhase m_skillIndicateRange;
		private AnimationPlayPhase m_skillIndicateDirection;
		private AnimationPlayPhase m_skillIndicateSector;

		private GameObject m_cover;
		private Transform m_coverTranform;

		private GameObject m_cursor;
		private Transform m_cursorTransform;

		private GameObject m_direction;
		private Transform m_dirTransform;

		private GameObject m_sector;
		private Transform m_sectorTransform;
		
		private GameObject m_sector90;
		private Transform m_sector90Transform;

		/// <summary>
		/// Private so that every instance is made through the character constructor, which also
		/// creates the marker objects.
		/// </summary>
		private SkillIndicateManager(){}

		public SkillIndicateManager(Character player)
		{
	        m_character = player;
			Initialize();
		}

		/// <summary>
		/// All markers start inactive, and the prefab names replace the default clone names.
		/// </summary>
		private void Initialize()
		{
	        m_cover = GameObject.Instantiate(Resources.Load<GameObject>("UI/indicateCover"));
			m_cover.name = "indicateCover";
			m_coverTranform = m_cover.transform;
			m_cover.SetActive(false);

	        m_cursor = GameObject.Instantiate(Resources.Load<GameObject>("UI/indicateCursor"));
			m_cursor.name = "indicateCursor";
			m_cursorTransform = m_cursor.transform;
			m_cursor.SetActive(false);

	        m_direction = GameObject.Instantiate(Resources.Load<GameObject>("UI/indicateDirection"));
			m_direction.name = "indicateDirection";
			m_dirTransform = m_direction.transform;
			m_direction.SetActive(false);

	        m_sector = GameObject.Instantiate(Resources.Load<GameObject>("UI/indicateSector"));
			m_sector.name = "indicateSector";
			m_sectorTransform = m_sector.transform;
			m_sector.SetActive(false);

	        m_sector90 = GameObject.Instantiate(Resources.Load<GameObject>("UI/indicateSector90"));
			m_sector90.name = "indicateSector90";
			m_sector90Transform = m_sector90.transform;
			m_sector90.SetActive(false);
		}

		public void ShowSkillIndicateCover(OMH2ActiveObject belong, float range)
		{
	        // While the time-stop flag is set, the cover is only moved to the owner's current
	        // world position and its parent is not changed; otherwise it is attached to the owner
	        // at its local origin.
	        if (TALTATOR.Util.s_skillTimeStop)
	        {
	            m_coverTranform.position = belong.GetTransform().position;
	        }
	        else
	        {
	            m_coverTranform.SetParent(belong.GetTransform());
	            m_coverTranform.localPosition = new Vector3(0, 0, 0);
	        }

			// Scale is doubled because range is a radius: range 3 gives a 6 by 6 footprint on X
			// and Z.
			m_coverTranform.localScale = new Vector3(range*2, 1, range*2);
			m_cover.SetActive(true);
		}

		public void HideSkillIndicateCover()
		{
			m_cover.SetActive(false);
		}

		public void ShowSkillIndicateCursor(Vector3 position,  float range)
		{
			m_cursorTransform.position = position;
			m_cursorTransform.localScale = new Vector3(range*2, 1, range*2);
			m_cursor.SetActive(true);
		}

		public void HideSkillIndicateCursor()
		{
			m_cursor.SetActive(false);
		}

	    public void ShowSkillIndicateRange(OMH2ActiveObject belong, float range)
		{
	        m_coverTranform.SetParent(belong.GetTransform());
	        m_coverTranform.localPosition = new Vector3(0, 0, 0);
			m_coverTranform.localScale = new Vector3(range*2, 1, range*2);
			m_cover.SetActive(true);
		}

	    public void HideSkillIndicateRange()
		{
			m_cover.SetActive(false);
		}

	    public void ShowSkillIndicateDirection(OMH2ActiveObject belong, Vector2 size, Vector3 direction)
		{
	        m_dirTransform.SetParent(belong.GetTransform());
	        m_dirTransform.localPosition = new Vector3(0, 0.01f, 0);
			// Length along the facing comes from size.x and width from size.y: size (8, 2) gives
			// local scale (2, 1, 8). Setting forward turns the marker's Z axis toward direction.
			m_dirTransform.localScale = new Vector3(size.y, 1, size.x);
			m_dirTransform.forward = direction;
			m_direction.SetActive(true);
		}

		/// <summary>
		/// Sets the world position only and keeps the current parent, so after the owner-based
		/// overload the marker stays attached to that owner.
		/// </summary>
		public void ShowSkillIndicateDirection(Vector3 pos, Vector2 size, Vector3 direction)
		{
			m_dirTransform.position = pos;
			m_dirTransform.localScale = new Vector3(size.y, 1, size.x);
			m_dirTransform.forward = direction;
			m_direction.SetActive(true);
		}

		public void HideSkillIndicateDirection()
		{
			m_direction.SetActive(false);
		}

	    public void ShowSkillIndicateSctor(OMH2ActiveObject belong, float range, Vector3 direction)
		{
	        m_sectorTransform.SetParent(belong.GetTransform());
	        m_sectorTransform.localPosition = new Vector3(0, 0.01f, 0);
			// Unlike the cover, the sector scale uses range as-is on all three axes.
			m_sectorTransform.localScale = new Vector3(range, range, range);
			m_sectorTransform.forward = direction;
			m_sector.SetActive(true);
		}

		public void HideSkillIndicateSctor()
		{
			m_sector.SetActive(false);
		}

	    /// <summary>
	    /// Works like the sector call but moves the separate Sector90 prefab, so both markers can
	    /// show at once.
	    /// </summary>
	    public void ShowSkillIndicateSctor90(OMH2ActiveObject belong, float range, Vector3 direction)
		{
	        m_sector90Transform.SetParent(belong.GetTransform());
	        m_sector90Transform.localPosition = new Vector3(0, 0.01f, 0);
			m_sector90Transform.localScale = new Vector3(range, range, range);
			m_sector90Transform.forward = direction;
			m_sector90.SetActive(true);
		}

		public void HideSkillIndicateSctor90()
		{
			m_sector90.SetActive(false);
		}
	}
}
