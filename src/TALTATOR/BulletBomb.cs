/*
 * Makes a bullet into an area blast. A contact with a living object of another clique, or a direct
 * HitEffect call, hits every Character within a 1.5 radius on the opposing clique layer, using
 * damage from the creator's current skill. m_triggered limits the blast to once per flight.
 * Afterwards the collider is turned off, and a non-penetrating bomb either plays its hit animation
 * and is timed out at its end, or is deactivated at once.
 */
using UnityEngine;

namespace TALTATOR
{
    public class BulletBomb : Bullet
    {
        public BulletBomb()
        {
        }

        public BulletBomb(OMH2Object creator)
        {
        }

        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);
        }

        public override void EmitParabola(Vector3 position)
        {
            base.EmitParabola(position);
        }

        public override void TriggerEnter(OMH2ActiveObject activeObj)
        {
            // Objects of the creator's clique, dead objects and bombs that have already blasted
            // are skipped.
            if (m_creator.clique == activeObj.clique || !activeObj.Alive() || m_triggered)
            {
                return;
            }
            HitEffect();
        }

        public override void HitEffect()
        {
            if (m_triggered)
            {
                return;
            }
            m_triggered = true;

            // The creator is cast to Player, so a bomb needs a Player creator.
            Player player = (Player)GetCreator();

            // Creators in the POSITIVE clique target the MonsterClique layer, and any other clique
            // targets the PlayerClique layer.
            int layer = player.clique == Defined.CLIQUE_TYPE.POSITIVE ? LayerMask.GetMask("MonsterClique") : LayerMask.GetMask("PlayerClique");
            var colliders = Physics.OverlapSphere(GetTransform().position, 1.5f, layer);
            foreach (var col in colliders)
            {
                Character charObj = OMH2ObjectStub.GetObject<Character>(col.gameObject);
                if (charObj == null)
                {
                    UnityEngine.Debug.Log("ERROR!!------charObj is null! " + col.gameObject.name);
                    continue;
                }
                HitInfo hitInfo = new HitInfo();
                // Damage comes from the creator's current skill at blast time, not from the
                // bullet's own hitInfo; each character gets a new HitInfo with repelDistance 1.0.
                DataConf.Conf_SkillData skilldata = DataCenter.Conf().GetSkillData(player.heroSkillManager.isUniqueSKill, player.heroSkillManager.GetCurrentSkill().type);
                hitInfo.damage = skilldata.value;
                hitInfo.repelDistance = 1.0f;
                charObj.OnHit(hitInfo);
            }

            m_attackCollider.enabled = false;
            if (!attribute.isPenetrate)
            {
                if (hitAnimName != null && hitAnimName != string.Empty)
                {
                    AnimationPlay(hitAnimName, false);
                    // Destruction is scheduled at the hit animation's AnimationEnd with the
                    // callback turned off.
                    SetTimeDestroy(GetSkeletonAnimation().state.GetCurrent(0).AnimationEnd, false);
                }
                else
                {
                    Destroy( false);
                }
            }

        }
        /// <summary>
        /// 召唤物坠地，3秒后销毁
        /// </summary>
        public override void OnLanding()
        {
            base.OnLanding();
            // A landed bomb times out after 3.0 through TimeToDestroy.
            SetTimeDestroy(3.0f);
        }

        public void OnTerminal()
        {
            // Clears the x and z rotation and keeps only y.
            GetTransform().eulerAngles = new Vector3(0f, GetTransform().rotation.eulerAngles.y, 0f);
        }
    }
}
