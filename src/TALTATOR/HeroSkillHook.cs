/*
 * Implements a hook skill built from a chain stretched along its local z axis, with a hook object
 * kept at the chain's tip. Ready enter parents the chain to the character at the fire point. The
 * launch waits for the character's skillHit flag, and the chain then extends to data.range over
 * m_hookDuration seconds. The hook's trigger callback captures the first target, parenting it to
 * the hook and making it uncontrollable. Release retracts the chain at the same speed, and at zero
 * length it frees the target, restores the target's default AI state and sends it a hit.
 */
using UnityEngine;


namespace TALTATOR	{
public class HeroSkillHook : HeroSkill{

	private float			m_duration;
	private float			m_timer;
	private GameObject		m_hook;
	private GameObject		m_chain;
	private Transform		m_hookPoint;
	private Transform		m_chainTranform;
	private Transform		m_hookTransform;
	private float			m_chainLength;
	private float			m_hookDuration = 0.3f;
	private bool			m_isBullet;
	private OMH2ActiveObject	m_target;


	public	HeroSkillHook(HeroSkillManager manager, Defined.SkillType type) : base(manager, type)
	{
		this.type = type;
		m_manager = manager;
	}

	/// <summary>
	/// Must be called before the skill runs. It adds the trigger component if the hook lacks one
	/// and routes its hits to OnHookTrigger.
	/// </summary>
	public	void	SetHook(GameObject hook)
	{
		m_hook = hook;
		m_hookTransform = m_hook.transform;

		HeroSkillHookCollider	collider = m_hook.GetComponent<HeroSkillHookCollider>();
		if(collider == null)
		{
			collider = m_hook.AddComponent<HeroSkillHookCollider>();
		}

		collider.OnTriggerEnterDelegate = OnHookTrigger;
	}

	public	void	SetChain(GameObject chain)
	{
		m_chain = chain;
		m_chainTranform = m_chain.transform;
		// The chain needs a child named "point" that marks its tip, where the hook is kept.
		m_hookPoint = m_chainTranform.Find("point");
	}

	public override bool OnReadyEnter()
	{
		bool isOK = base.OnReadyEnter();

		Character character = m_manager.GetCharacter();

		if(character.skillDirection == Vector3.zero)
		{
			character.skillDirection = character.FaceDirection;
		}

		character.FaceToDirection(character.skillDirection);

		m_chainTranform.parent = character.GetTransform();
		m_chainTranform.position = character.m_firePoint.position + character.skillDirection.normalized * 0.5f;
		m_chainTranform.forward = character.skillDirection;

		m_isBullet = false;
		m_target = null;

		isOK = false;
		return isOK;
	}

	public override bool OnReadyUpdate(float deltaTime)
	{
		bool isOK = base.OnReadyUpdate(deltaTime);

		isOK = false;

		// Catching a target ends the ready phase early, and release retracts from whatever length
		// was reached.
		if(m_target != null)
		{
			return true;	
		}

		Character character = m_manager.GetCharacter();
		DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

		if(character.skillHit)
		{
			// The flag is cleared here, so each skillHit starts exactly one launch.
			character.skillHit = false;

			m_isBullet = true;
			m_chainLength = 0;
			m_chainTranform.localScale = new Vector3(
				m_chainTranform.localScale.x,
				m_chainTranform.localScale.y,
				m_chainLength
			);
			m_hookTransform.position = m_hookPoint.position;
			m_hookTransform.forward = character.skillDirection;
			m_hook.SetActive(true);
			m_chain.SetActive(true);
		}

		if(m_isBullet)
		{
			if(m_chainLength < data.range)
			{
				// The growth speed is range / 0.3 per second. With range 6 that is 20 units/s, so
				// at 60 fps each frame adds about 0.33 and the chain reaches its length in about
				// 0.3 s.
				m_chainLength += data.range / m_hookDuration * deltaTime;

				m_chainTranform.localScale = new Vector3(
					m_chainTranform.localScale.x,
					m_chainTranform.localScale.y,
					m_chainLength
				);
				m_hookTransform.position = m_hookPoint.position;

				if(m_chainLength >= data.range)
				{
					isOK = true;
				}
			}
			else
			{
				isOK = true;
			}
		}

		return isOK;
	}

	public override bool OnReleaseEnter()
	{
		bool isOK = base.OnReleaseEnter();


		isOK = false;
		return isOK;
	}

	public override bool OnReleaseUpdate(float deltaTime)
	{
		bool isOK = base.OnReleaseUpdate(deltaTime);

		isOK = false;
		Character character = m_manager.GetCharacter();
		DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

		if(m_isBullet)
		{
			if(m_chainLength >= 0)
			{
				// The last step can take the length below zero, and that is what ends retraction.
				m_chainLength -= data.range / m_hookDuration * deltaTime;

				m_chainTranform.localScale = new Vector3(
					m_chainTranform.localScale.x,
					m_chainTranform.localScale.y,
					m_chainLength
				);
				m_hookTransform.position = m_hookPoint.position;

				if(m_chainLength <= 0)
				{
					if(m_target != null)
					{
						// SetParent(null) keeps the target's world position as it leaves the hook.
						m_target.GetTransform().SetParent(null);
						m_target.SwitchFSM(m_target.GetDefaultAIState());

						HitInfo hitInfo = new HitInfo();

						if(m_target.OnHit(hitInfo).isHit)
						{

						}
					}

					m_hook.SetActive(false);
					m_chain.SetActive(false);

					isOK = true;
				}
			}
			else
			{
				isOK = true;
			}
		}

		return isOK;
	}

	public override bool OnReleaseExit()
	{
		bool isOK = base.OnReleaseExit();

		// Both objects are hidden even if retraction never reached zero.
		m_hook.SetActive(false);
		m_chain.SetActive(false);


		isOK = true;
		return isOK;
	}

	public void OnHookTrigger(OMH2ActiveObject target)
	{
		Debug.Log("------hook triggered!!");

		// Only the first target is kept; later triggers are ignored until OnReadyEnter clears
		// m_target.
		if(m_target == null)
		{
			m_target = target;
			m_target.GetTransform().parent = m_hookTransform;
			m_target.SwitchFSM(m_target.GetAIState("Uncontrollable"));
		}
	}
}
}
