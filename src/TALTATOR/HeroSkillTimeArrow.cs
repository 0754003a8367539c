/*
 * Extends the throw skill with a hook for when its bullet enters a target. The hook plays a three
 * second effect at the target's effect point, attached to the target and facing the way the bullet
 * was flying.
 */
using UnityEngine;
using static Defined;

namespace TALTATOR{
public class HeroSkillTimeArrow : HeroSkillThrow
{
    public HeroSkillTimeArrow( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {

    }


    public void OnBulletTriggerEnter(OMH2ActiveObject target,Bullet bullet)
    {
        GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (Defined.EFFECT_TYPE.he_skill_03_02, target.effectPoint.position, 3.0f, target.GetTransform());

        // The effect's forward is copied from the bullet, so it points along the bullet's flight.
        objEffect.transform.forward = bullet.GetGameObject ().transform.forward;

        objEffect.transform.position = target.effectPoint.position;
    }
}

}
