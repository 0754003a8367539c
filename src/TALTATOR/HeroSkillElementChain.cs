/*
 * A skill type with no overrides, so every phase runs HeroSkill's base behaviour.
 */
using UnityEngine;


namespace TALTATOR	{
public class HeroSkillElementChain : HeroSkill{

	public	HeroSkillElementChain(HeroSkillManager manager, Defined.SkillType type) : base(manager, type)
	{
		this.type = type;
		m_manager = manager;
	}
}
}
