/*
 * Defines the plain data types passed around during combat: a 2D line segment, the attack
 * description carried from attacker to target, the result of a hit, the cause of a death, a
 * generic two-ended value range and a horizontal angle helper. HitInfo can be duplicated through
 * its copy constructor or overwritten in place through Copy; both copy the same full field set by
 * assignment, so reference fields such as the buff list and the source object end up shared
 * between the two instances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    //线段
    public struct Line
    {
        public float x1;
        public float y1;
        public float x2;
        public float y2;

        /// <summary>
        /// Stores both endpoints exactly as given. The endpoints are not reordered, so x1 may be
        /// greater than x2.
        /// </summary>
        public Line(float x1, float y1, float x2, float y2)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }
    }

    //攻击信息
    public class HitInfo
    {
        public float damage;          //攻击伤害
        public float frequency;       //攻击频率
        public OMH2ActiveObject source;           //攻击来源
        public Defined.HurtType hurtType;          //伤害类型
        public Defined.ItemType itemType;          //攻击道具类型
        public string killerId;       //攻击者的ID
        public float repelDistance;   //击退距离
        public bool isBash;           //是否能击飞
        public Defined.Natrue attackNature;        //攻击属性
        public float spurtRange;      //溅射范围
        public Defined.Natrue spurtNature;         //溅射属性
        public float spurtAtk;        //溅射伤害
        public int critPro;           //暴击概率
        public float critAtk;         //暴击伤害
        public float finalAtk;        //最终伤害
        public List<Buff> buffs;  	  //buff状态
        public bool isServer;         //是否是在服务端调用的

        public bool isShoot;       //是否是射击类的攻击
        public int hitEffectType;  //击中特效
        public Vector3 hitPoint;        //击中位置
        public Vector3 repelDirection;  //击退方向

        /// <summary>
        /// Sets the starting values: frequency 1, critPro 100, critAtk 1.0 and everything else zero
        /// or false. Fields not set here keep their defaults: buffs and killerId are null, the enum
        /// fields hold their zero value, and hitPoint and repelDirection are zero vectors.
        /// </summary>
        public HitInfo()
        {
            damage = 0;
            frequency = 1;
            source = null;
            repelDistance = 0;
            isBash = false;
            isServer = false;
            spurtRange = 0.0f;
            spurtAtk = 0.0f;

            critPro = 100;
            critAtk = 1.0f;
            finalAtk = 0.0f;
            isShoot = false;
        }

        /// <summary>
        /// Copies all 21 fields by assignment. The buffs list and source are the same objects as
        /// the original's, so adding a buff through the copy also changes the original. A null
        /// argument throws NullReferenceException.
        /// </summary>
        public HitInfo(HitInfo hitInfo)
        {
            this.damage = hitInfo.damage;
            this.frequency = hitInfo.frequency;
            this.source = hitInfo.source;
            this.hurtType = hitInfo.hurtType;
            this.itemType = hitInfo.itemType;
            this.killerId = hitInfo.killerId;
            this.repelDistance = hitInfo.repelDistance;
            this.isBash = hitInfo.isBash;
            this.buffs = hitInfo.buffs;
            this.isServer = hitInfo.isServer;
			this.hitEffectType = hitInfo.hitEffectType;

            this.attackNature = hitInfo.attackNature;
            this.spurtRange = hitInfo.spurtRange;
            this.spurtNature = hitInfo.spurtNature;
            this.spurtAtk = hitInfo.spurtAtk;
            this.critPro = hitInfo.critPro;
            this.critAtk = hitInfo.critAtk;
            this.finalAtk = hitInfo.finalAtk;
            this.isShoot = hitInfo.isShoot;
            this.hitPoint = hitInfo.hitPoint;
            this.repelDirection = hitInfo.repelDirection;
        }

        /// <summary>
        /// Overwrites this existing instance with the same full field set as the copy constructor,
        /// so an object can be reused instead of allocating a new one. It has the same sharing of
        /// buffs and source.
        /// </summary>
        public void Copy(HitInfo hitInfo)
        {
            this.damage = hitInfo.damage;
            this.frequency = hitInfo.frequency;
            this.source = hitInfo.source;
            this.hurtType = hitInfo.hurtType;
            this.itemType = hitInfo.itemType;
            this.killerId = hitInfo.killerId;
            this.repelDistance = hitInfo.repelDistance;
            this.isBash = hitInfo.isBash;
            this.buffs = hitInfo.buffs;
            this.isServer = hitInfo.isServer;
            this.hitEffectType = hitInfo.hitEffectType;

            this.attackNature = hitInfo.attackNature;
            this.spurtRange = hitInfo.spurtRange;
            this.spurtNature = hitInfo.spurtNature;
            this.spurtAtk = hitInfo.spurtAtk;
            this.critPro = hitInfo.critPro;
            this.critAtk = hitInfo.critAtk;
            this.finalAtk = hitInfo.finalAtk;
            this.isShoot = hitInfo.isShoot;
            this.hitPoint = hitInfo.hitPoint;
            this.repelDirection = hitInfo.repelDirection;
        }
    }
    //攻击结果信息
    public class HitResultInfo
    {
        public bool isHit;      //攻击是否有效
        public bool isCirt;     //是否暴击
        public float damage;      //最终的攻击伤害
        public OMH2ActiveObject target;   //被攻击的对象

        /// <summary>
        /// With these defaults, a result that is never filled in reads as a miss with zero damage
        /// and no target.
        /// </summary>
        public HitResultInfo()
        {
            isHit = false;
            isCirt = false;
            damage = 0;
            target = null;
        }
    }

	public class DeadInfo
    {
        public string killerID;                  //击杀者id
        public Defined.ItemType itemType;			//用来产生击杀效果
        public Defined.HurtType deadType;         //死亡类型     

        /// <summary>
        /// Leaves killerID null and both enum fields at their zero value until the caller assigns
        /// them.
        /// </summary>
        public DeadInfo(){}
    };

    //数值范围
    public class NumberSection<T>
    {
        /// <summary>
        /// Nothing enforces left &lt;= right, and T has no constraint, so the ordering is up to the
        /// caller.
        /// </summary>
        public T left;
        public T right;

        public NumberSection(T l, T r)
        {
            left = l;
            right = r;
        }

        /// <summary>
        /// Copies both ends by assignment. If T is a reference type, the two ranges share the same
        /// objects.
        /// </summary>
        public NumberSection(NumberSection<T> copy)
        {
            this.left = copy.left;
            this.right = copy.right;
        }

        /// <summary>
        /// Builds a single-point range where left and right are equal.
        /// </summary>
        public NumberSection(T value)
        {
            left = value;
            right = value;
        }
    }

    public class MathEx
    {
        public MathEx() { }

        /// <summary>
        /// Ignores y and measures the angle in the XZ plane from +Z toward +X, in degrees from -180
        /// to 180. For example, (1,0,0) gives 90, (0,0,-1) gives 180 and the zero vector gives 0.
        /// </summary>
        public static float HorizontalAngle(Vector3 direction)
        {
            return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        }
    }
}
