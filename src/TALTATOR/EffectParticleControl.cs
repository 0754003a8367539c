using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// A particle effect: a run lasts duration seconds unless it loops; isFinish tells that the
    /// last run is over (or that it was stopped).
    /// </summary>
    public class EffectParticleControl : EffectBase
    {
        public bool loop;
        public float duration = 1f;

        public bool isFinish
        {
            get { return !isBegin || (!loop && m_emitTimer >= duration); }
        }
    }
}
