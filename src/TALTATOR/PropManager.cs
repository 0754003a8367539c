/*
 * Gathers the Prop components under its GameObject in Start and lets callers reset them all
 * through Refresh. Awake overwrites the static Instance, so the last manager to wake wins.
 */
using UnityEngine;

namespace TALTATOR
{
	public class PropManager : MonoBehaviour 
	{
	    private static PropManager	m_instance = null;
		private Prop[] m_props;

	    public PropManager()
	        : base()
	    {
	    }

		void Awake () 
		{
	        m_instance = this;	
		}

		void Start () 
		{
			m_props = gameObject.GetComponentsInChildren<Prop>();
		}

	    public static PropManager Instance
	    {
	        get { return m_instance; }
	    }

	    public void Refresh()
	    {
	        for (int i = 0, count = m_props.Length; i < count; i++)
	        {
	            m_props[i].Refresh();
	        }
	    }
	}
}
