using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    /// <summary>
    /// One floating number over a unit (damage, heal, shield or crit): it shows its value, rises
    /// and is gone after lifeTime seconds.
    /// </summary>
    public class EffectNumber : MonoBehaviour
    {
        public enum EffectNumType
        {
            Damge,
            Heal,
            Shield,
            Crit
        }

        public EffectNumType type;
        public int value;
        public float lifeTime = 1f;
        public float riseSpeed = 1f;
        private float m_timer;

        public void SetNumber(EffectNumType type, int value, Vector3 position)
        {
            this.type = type;
            this.value = value;
            transform.position = position;
            m_timer = 0f;
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = (type == EffectNumType.Heal ? "+" : "-") + value;
            }
        }

        void Update()
        {
            transform.position += Vector3.up * riseSpeed * Time.deltaTime;
            m_timer += Time.deltaTime;
            if (m_timer >= lifeTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
