/*
 * TimerManager keeps countdown Timers keyed by string id. AddTimer creates one or restarts an
 * existing id with a new duration, UpdateTimer advances every timer by the same delta, and
 * isFinish reports whether a timer has reached its duration. Each Timer only accumulates elapsed
 * time, clamped at its duration.
 */
using System.Collections.Generic;

namespace TALTATOR
{
    public class TimerManager
    {
        private Dictionary<string, Timer> m_timerList;

        public TimerManager()
        {
            m_timerList = new Dictionary<string, Timer>();
        }

        public void AddTimer(string id ,float time)
        {
            if (m_timerList.ContainsKey(id))
            {
                m_timerList[id].reset(time);
            }
            else
            {
                Timer timer = new Timer(time);
                m_timerList.Add(id, timer);
            }
        }

        public void UpdateTimer(float deltaTime)
        {
            foreach (string key in m_timerList.Keys)
            {
                m_timerList[key].Update(deltaTime);
            }
        }

        public bool isFinish(string id)
        {
            // An id that was never added, or was removed, makes the dictionary indexer throw
            // KeyNotFoundException.
            return m_timerList[id].isFinish();
        }

        public void RemoveTime(string id)
        {
            if (m_timerList.ContainsKey(id))
            {
                m_timerList.Remove(id);
            }
        }
    }

    public class Timer
    {
        private float m_timer;
        private float m_time;

        public Timer(float time)
        {
            m_timer = 0;
            m_time = time;
        }

        public void Update(float deltaTime)
        {
            m_timer += deltaTime;
            // E.g. a 1-second timer updated by 0.6 twice holds 1.0, not 1.2; a zero duration
            // counts as finished at once.
            if (m_timer >= m_time)
            {
                m_timer = m_time;
            }
        }

        public bool isFinish()
        {
            return m_timer >= m_time;
        }

        public void reset(float time)
        {
            m_timer = 0;
            m_time = time;
        }

    }
}
