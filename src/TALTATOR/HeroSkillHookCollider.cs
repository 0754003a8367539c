/*
 * Trigger relay on the hook object: when a collider with an OMH2BindObject whose object is an
 * OMH2ActiveObject enters, it invokes the assigned delegate.
 */
using UnityEngine;


namespace TALTATOR {
public class HeroSkillHookCollider : MonoBehaviour
{
	public delegate void TriggerEnter(OMH2ActiveObject target);


	public	TriggerEnter	OnTriggerEnterDelegate;


	public	void	OnTriggerEnter(Collider other)
	{
		OMH2BindObject bindObj = other.gameObject.GetComponent<OMH2BindObject>();

		if(bindObj != null)
		{
			OMH2ActiveObject target = bindObj.GetObject() as OMH2ActiveObject;

			if(target != null)
			{
				OnTriggerEnterDelegate(target);
			}
		}
	}
}
}
