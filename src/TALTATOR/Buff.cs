using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// One buff or debuff on a character: its type and value, the interval of its ticks and how
    /// long it lasts (-1 for ever). Init starts (or restarts) its clock; isMilitate tells that a tick
    /// is due and isOver that it has run out. The BuffManager applies it.
    /// </summary>
    public class Buff
    {
        /// <summary>How Value changes hp: by itself, or as a share of hpMax.</summary>
        public enum CalcType
        {
            Value,
            Percent
        }

        public Defined.BuffType type;
        public float Value;
        // What the buff took from the character when it was applied, given back when it is removed.
        public float preValue;
        // Percent chance (0..100) that the buff lands.
        public int Probability = 100;
        public bool isDebuff;
        public Sprite icon;
        public Character belong;
        // Effects played for this buff, hidden when it is removed.
        public List<GameObject> effectCallBack = new List<GameObject>();

        private float m_interval;
        private float m_duration;
        private CalcType m_calcType;
        private float m_timerOffset;
        private float m_startTime;
        private float m_lastTick;

        public Buff(Defined.BuffType type, float value, float interval, float duration, bool isDebuff = false)
            : this(type, value, interval, duration, CalcType.Value, isDebuff, 0f)
        {
        }

        /// <summary>
        /// timerOffset: seconds the clock has already run when the buff starts.
        /// </summary>
        public Buff(Defined.BuffType type, float value, float interval, float duration, CalcType calcType, bool isDebuff, float timerOffset)
        {
            this.type = type;
            Value = value;
            m_interval = interval;
            m_duration = duration;
            m_calcType = calcType;
            this.isDebuff = isDebuff;
            m_timerOffset = timerOffset;
            Init();
        }

        public void Init()
        {
            m_startTime = Time.time - m_timerOffset;
            m_lastTick = m_startTime;
        }

        /// <summary>
        /// True once per interval (never when the interval is 0 or less).
        /// </summary>
        public bool isMilitate()
        {
            if (m_interval <= 0f)
            {
                return false;
            }
            if (Time.time - m_lastTick >= m_interval - 0.0001f)
            {
                m_lastTick += m_interval;
                return true;
            }
            return false;
        }

        public bool isOver()
        {
            return m_duration >= 0f && GetTimer() >= m_duration - 0.0001f;
        }

        /// <summary>
        /// hp after one tick: hp + Value, or hp + Value * hpMax for a Percent buff.
        /// </summary>
        public float CalcValue(int hp, int hpMax)
        {
            if (m_calcType == CalcType.Percent)
            {
                return hp + Value * hpMax;
            }
            return hp + Value;
        }

        public float GetTimer()
        {
            return Time.time - m_startTime;
        }

        public float GetDuration()
        {
            return m_duration;
        }
    }
}
