/*
 * Defines a hero skill's hook methods for four phases (charge, ready, release and end), each with
 * Enter, Update and Exit. The defaults return false from Enter and true from Update and Exit.
 * Subclasses override the release hooks, returning true from OnReleaseUpdate once their work is
 * done.
 */
using UnityEngine;

namespace TALTATOR
{
public class HeroSkill {
	/// <summary>
	/// Set by the constructor; subclasses reach the owning character and the skill config flags
	/// through it.
	/// </summary>
	protected HeroSkillManager m_manager = null;
	public Defined.SkillType type{ get; set;}
	public bool showTouch { get; set;}
	public int level{get;set;}
	public HitInfo hitInfo{get;set;}

    public HeroSkill(HeroSkillManager manager, Defined.SkillType type)
    {
        m_manager = manager;
        this.type = type;
	}
	public virtual bool OnChargeEnter()
	{
		return false;
	}

	public virtual bool OnChargeUpdate(float deltaTime)
	{
		return true;
	}

    public virtual bool OnChargeExit()
	{
		return true;
	}

	public virtual bool OnReadyEnter()
	{
		return false;
	}

	public virtual bool OnReadyUpdate(float deltaTime)
	{
		return true;
	}

    public virtual bool OnReadyExit()
	{
		return true;
	}

	public virtual bool OnReleaseEnter()
	{
		return false;
	}

	public virtual bool OnReleaseUpdate(float deltaTime)
	{
		return true;
	}

    public virtual bool OnReleaseExit()
	{
		return true;
	}

	public virtual bool OnEndEnter()
	{
		return false;
	}

	public virtual bool OnEndUpdate(float deltaTime)
	{
		return true;
	}

    public virtual bool OnEndExit()
	{
		return true;
	}
	
	}
}
