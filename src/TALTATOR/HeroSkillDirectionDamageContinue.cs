/*
 * Drives a directional, continuous-damage skill through a ready phase and a release phase. On
 * ready enter it settles the skill direction, turns the character toward it and places the effect
 * just ahead of the skill point with zero length. Ready update then stretches the effect out to
 * the configured range over half a second. Release copies the hit interval to the collider and,
 * while the character moves, steers it toward its move direction until the configured duration
 * passes. Release exit stops the effect.
 */
using UnityEngine;


namespace TALTATOR	{
public class HeroSkillDirectionDamageContinue : HeroSkill{

	private float		m_duration;
	private float		m_timer;
	private EffectBase	m_effect;
	private Transform	m_skillPoint;
	private HeroSkillAttackCollider	m_hsCollider;


	public	HeroSkillDirectionDamageContinue(HeroSkillManager manager, Defined.SkillType type) : base(manager, type)
	{
		this.type = type;
		m_manager = manager;
	}

	public void SetEffect(EffectBase effect)
	{
		m_effect = effect;
	}

	public void SetEffectPoint(Transform point)
	{
		m_skillPoint = point;
	}

	public void SetCollider(HeroSkillAttackCollider hsCollider)
	{
		m_hsCollider = hsCollider;
	}

	public override bool OnReadyEnter()
	{
		bool isOK = base.OnReadyEnter();
		m_timer = 0;

		Character character = m_manager.GetCharacter();


		// A zero vector means no direction was chosen, so the current facing is used instead.
		if(m_manager.GetCharacter().skillDirection == Vector3.zero)
		{
			m_manager.GetCharacter().skillDirection = m_manager.GetCharacter().FaceDirection;
		}

		character.FaceToDirection(character.skillDirection);

		if(m_effect != null)
		{
			Vector3 dir = character.skillDirection;

			character.GetTransform().forward = dir;
			character.MoveDirection = dir;

			m_effect.GetTransform().parent = character.GetTransform();
			// The effect starts 0.2 units past the skill point along the skill direction.
			m_effect.GetTransform().position = m_skillPoint.position + character.skillDirection.normalized * 0.2f;
			m_effect.GetTransform().localRotation = Quaternion.identity;
			// A z scale of 0 gives the effect no length at first, and OnReadyUpdate grows it from
			// there.
			m_effect.GetTransform().localScale = new Vector3(1, 1, 0);
			m_effect.GetTransform().eulerAngles = new Vector3(30, m_effect.GetTransform().eulerAngles.y, m_effect.GetTransform().eulerAngles.z);
			m_effect.StartEmit();
		}


		isOK = false;
		return isOK;
	}

	public override bool OnReadyUpdate(float deltaTime)
	{
		bool isOK = base.OnReadyUpdate(deltaTime);
		m_timer += deltaTime;
		Character character = m_manager.GetCharacter();
		DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

		if(m_effect != null)
		{
			// Lerp clamps t to 0..1, so with range 4 the length at 0.25 s is 0.5 × 4 = 2 and
			// reaches the full 4 at 0.5 s, while the tilt eases from 70° to 0°.
			m_effect.GetTransform().localScale = new Vector3(1, 1, Mathf.Lerp(0, 1, m_timer * 2) * data.range);
			m_effect.GetTransform().eulerAngles = new Vector3(Mathf.LerpAngle(70, 0, m_timer * 2), m_effect.GetTransform().eulerAngles.y, m_effect.GetTransform().eulerAngles.z);
		}

		// This threshold matches the moment both lerps finish.
		if(m_timer >= 0.5f)
		{
			return true;
		}

		isOK = false;
		return isOK;
	}
		

	public override bool OnReleaseEnter()
	{
		bool isOK = base.OnReleaseEnter();
		Character character = m_manager.GetCharacter();
		DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

		m_timer = 0;

		if(m_hsCollider != null)
		{
			m_hsCollider.interval = data.interval;
			BoxCollider bc = m_hsCollider.GetCollider() as BoxCollider;
		}

		isOK = true;
		return isOK;
	}

	public override bool OnReleaseUpdate(float deltaTime)
	{
		bool isOK = base.OnReleaseUpdate(deltaTime);
		Character character = m_manager.GetCharacter();
		DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

		if(m_effect != null && character.isMove)
		{
			// Only the sign of the cross product's y is used, so the turn rate is a fixed 30°/s
			// whatever the angle. For example, a skill direction of (0,0,1) and a move direction
			// of (1,0,0) give y = 1, so the character turns +30°/s toward +x.
			float rotate_value = Vector3.Cross(character.skillDirection, character.MoveDirection).normalized.y;
			float speed = 0;

			if(rotate_value < 0)
			{
				speed = -30;
			}
			else if(rotate_value > 0)
			{
				speed = 30;
			}

			character.GetTransform().Rotate(Vector3.up, speed * deltaTime);
			// The skill direction follows the new heading, so the next frame's cross product is
			// measured from it.
			character.skillDirection = character.GetTransform().forward;
		}
			
		m_timer += deltaTime;

		// The release phase lasts data.duration seconds from OnReleaseEnter.
		if(m_timer >= data.duration)
		{
			return true;
		}

		isOK = false;
		return isOK;
	}

	public override bool OnReleaseExit()
	{
		bool isOK = base.OnReleaseExit();

		if(m_effect != null)
		{
			m_effect.StopEmit();
		}

		isOK = true;
		return isOK;
	}
}
}
