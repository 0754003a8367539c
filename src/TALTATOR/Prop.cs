/*
 * Spawns a looping Spine pickup animation under its own GameObject and hides it once any collider
 * enters its trigger; Refresh shows it again. Start builds the visual from a Resources prefab and
 * picks the animation by prop type. OnTriggerEnter looks up the Character bound to the entering
 * object and branches on that type before it deactivates the prop. PropManager calls Refresh on
 * every Prop below it.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace TALTATOR
{
	public class Prop : MonoBehaviour
	{
	    public Defined.PropType type;

	    private GameObject m_propObj;

		private SkeletonAnimation m_skeAnimation;

	    /// <summary>
	    /// Copied from type once in Start, so later edits to type change neither the animation nor
	    /// the trigger branch.
	    /// </summary>
	    private Defined.PropType m_currentPropType;
		
	    private bool m_active = true;

		void Start ()
	    {
	        m_propObj = GameObject.Instantiate(Resources.Load<GameObject>("Models/Props/Prop"));
	        m_propObj.transform.parent = transform;
	        m_propObj.transform.localPosition = Vector3.zero;
	        m_propObj.transform.localRotation = Quaternion.identity;
	        m_propObj.transform.localScale = Vector3.one;

			m_skeAnimation = m_propObj.GetComponent<SkeletonAnimation>();
	        m_currentPropType = type;

	        m_skeAnimation.skeleton.SetToSetupPose();
	        m_skeAnimation.loop = true;
	        // The enum value is used as an array index, so PropAnimNames must list animation names
	        // in PropType order; for example, the type with value 2 plays entry 2.
	        m_skeAnimation.state.SetAnimation(0, Defined.PropAnimNames[(int)m_currentPropType], true);
		}

	    public bool Active
	    {
	        get { return m_active; }
	        set { m_active = value; }
	    }

	    public void Refresh()
	    {
	        // Props that are already active are left alone, so their animation is not restarted.
	        if (!Active)
	        {
	            m_propObj.SetActive(true);
	            m_skeAnimation.skeleton.SetToSetupPose();
	            m_skeAnimation.loop = true;
	            m_skeAnimation.state.SetAnimation(0, Defined.PropAnimNames[(int)m_currentPropType], true);
	            Active = true;
	        }
	    }

	    void OnTriggerEnter(Collider other)
	    {
	        OMH2BindObject bindObj = other.gameObject.GetComponent<OMH2BindObject>();
	        Character character = bindObj.GetObject() as Character;

	        switch (m_currentPropType)
	        {
	            case Defined.PropType.Hp:
	                {
	                    if (character.isLocalPlayer)
	                    {
	                    }
	                } break;
	            case Defined.PropType.Mp:
	                {
	                    if (character.isLocalPlayer)
	                    {
	                    }
	                } break;
	            case Defined.PropType.ActiveSkillCD:
	                {
	                    if (character.isLocalPlayer)
	                    {
	                    }
	                } break;
	            case Defined.PropType.HpBig:
	                {
	                    if (character.isLocalPlayer)
	                    {
	                    }
	                } break;
	            case Defined.PropType.MpBig:
	                {
	                    if (character.isLocalPlayer)
	                    {
	                    }
	                } break;
	        }

	        Active = false;
	        m_propObj.SetActive(false);
	    }
	}
}
