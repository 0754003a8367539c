using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    /// <summary>
    /// Makes the floating numbers over units. The scene may hold one; otherwise the first call
    /// makes it.
    /// </summary>
    public class EffectNumManager : MonoBehaviour
    {
        private static EffectNumManager s_instance;

        public static EffectNumManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameObject("EffectNumManager").AddComponent<EffectNumManager>();
                }
                return s_instance;
            }
        }

        void Awake()
        {
            s_instance = this;
        }

        public EffectNumber GenerateEffectNum(EffectNumber.EffectNumType type, float value, Vector3 position)
        {
            GameObject go = new GameObject("EffectNum");
            go.transform.SetParent(transform);
            go.AddComponent<Text>();
            EffectNumber number = go.AddComponent<EffectNumber>();
            number.SetNumber(type, Mathf.RoundToInt(Mathf.Abs(value)), position);
            return number;
        }

        /// <summary>
        /// A change of hp: a loss shows as damage, a gain as heal.
        /// </summary>
        public EffectNumber GenerateEffectDamage(int hpChange, Vector3 position)
        {
            return GenerateEffectNum(hpChange < 0 ? EffectNumber.EffectNumType.Damge : EffectNumber.EffectNumType.Heal, hpChange, position);
        }
    }
}
