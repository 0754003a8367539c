using UnityEngine;

namespace TALTATOR
{
	/// <summary>
	/// Holds the scrolling background layers of the squad battle, found among its children by
	/// name ("Middle", "Far"), so the camera can hand each layer its speed.
	/// </summary>
	public class BackGroundManager : MonoBehaviour
	{
		public enum BG_TYPE
		{
			Middle,
			Far
		}

		private static BackGroundManager m_instance = null;
		private BackGround[] m_backGrounds;

		void Awake()
		{
			m_instance = this;
			m_backGrounds = new BackGround[System.Enum.GetValues(typeof(BG_TYPE)).Length];
			foreach (BG_TYPE type in System.Enum.GetValues(typeof(BG_TYPE)))
			{
				Transform layer = transform.Find(type.ToString());
				GameObject layerObj = layer != null ? layer.gameObject : new GameObject(type.ToString());
				layerObj.transform.SetParent(transform);
				m_backGrounds[(int)type] = layerObj.GetComponent<BackGround>();
				if (m_backGrounds[(int)type] == null)
				{
					m_backGrounds[(int)type] = layerObj.AddComponent<BackGround>();
				}
			}
		}

		public static BackGroundManager Instance
		{
			get
			{
				return m_instance;
			}
		}

		public BackGround GetBackGround(BG_TYPE type)
		{
			return m_backGrounds[(int)type];
		}
	}
}
