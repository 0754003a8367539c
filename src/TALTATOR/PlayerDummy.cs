/*
 * A computer-side object that explodes on any hit. OnHit drives hp to zero and calls OnDestroy.
 * OnDestroy plays a buffered effect scaled by damageRange and applies hitInfo to each live
 * player-layer object within damageRange, skipping itself. It then destroys the game object.
 * Update shows minimapIndicate only while the local game player is within that player's
 * guardRange.
 */
using UnityEngine;

namespace TALTATOR
{
    public class PlayerDummy : OMH2ActiveObject
    {
        public PlayerDummy()
        {
            clique = OMH2ActiveObject.Clique.Computer;
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_ACTIVEOBJ;
        }


        //自爆伤害
        public float damage { get; set; }
        //伤害范围
        public float damageRange { get; set; }

        public OMH2ActiveObject creater { get; set; }
        /// <summary>
        /// 伤害
        /// </summary>
        public HitInfo hitInfo { get; set; }

        public GameObject minimapIndicate { get; set; }

        protected override void LoadResources()
        {
            base.LoadResources();  
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            if(minimapIndicate!=null)
            {
                float distance = (GetTransform().position - GameLogic.Instance.player.GetTransform().position).sqrMagnitude;
                // Both sides are squared to avoid a square root. For example, guardRange 5 shows
                // the indicator up to a squared distance of 25.
                if(distance<= GameLogic.Instance.player.guardRange* GameLogic.Instance.player.guardRange)
                    minimapIndicate.SetActive(true);
                else
                    minimapIndicate.SetActive(false);
            }
        }

        //受击
        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            HitResultInfo result = new HitResultInfo();
            hp -= (int)hitInfo.damage;

            // hp is forced to zero after the subtraction, so any hit is lethal whatever its
            // damage.
            hp = 0;
            if (!Alive())
            {
                OnDestroy();
            }
            result.isHit = true;
            return result;
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            // The effect is scaled by 0.33 per unit of damageRange; for example, damageRange 3
            // gives a scale of about 1.
            BattleBufferManager.Instance.PlayEffectFromBuffer(8, GetTransform().position, Vector3.forward, new Vector3(0.33f, 0.33f, 0.33f) * damageRange, 0, null, true);

            Collider[] cols = Physics.OverlapSphere(GetTransform().position, damageRange, GameLayer.BitPlayer);
            int length = cols.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    OMH2BindObject uoBindObject = cols[i].gameObject.GetComponent<OMH2BindObject>();
                    if (uoBindObject != null)
                    {
                        OMH2ActiveObject bindObject = uoBindObject.GetObject() as OMH2ActiveObject;
                        // Skips the dummy itself and objects already dead, so only live bound
                        // objects receive hitInfo.
                        if (bindObject == this || !bindObject.Alive())
                        {
                            continue;
                        }
                        bindObject.OnHit(hitInfo);
                    }
                }
            }
            Destroy(GetGameObject());
        }           


    }
}
