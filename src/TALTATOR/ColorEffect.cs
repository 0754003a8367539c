/*
 * Flashes a character between two looks while m_run is set. In ghost mode it changes the
 * "_TextureFade" float on every renderer material; otherwise it passes a tint colour to
 * character.SetModelColor. Update lerps from the original value to the destination value over half
 * of m_period, then flips m_flag and lerps back, so one full cycle takes m_period seconds.
 * PlayHurt and PlayGodSplash set the start and end values only when no effect is running. PlayHurt
 * also schedules Stop, which clears m_run and restores either the original fade or an opaque white
 * colour.
 */
using UnityEngine;

namespace TALTATOR {
    public class ColorEffect: MonoBehaviour {
        public Character character;
        private Material[] m_material;
        private bool m_run;
        private Color m_originalColor;
        private Color m_destColor;
        private float m_originalFade;
        private float m_destFade;
        private float m_time;
        private float m_timer;
        private float m_period;
        /// <summary>
        /// 0 while moving from the original value to the destination, 1 while moving back; Update
        /// toggles it at every half period.
        /// </summary>
        private int m_flag;
        private MeshRenderer m_meshRender;
        private bool m_bGhost;

        private void Awake()
        {
            m_meshRender = this.gameObject.GetComponent<MeshRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            if (!m_run) return;

            m_timer += Time.deltaTime;

            if(this.m_flag == 0)
            {
                if (this.m_bGhost)
                {
                    // With m_period 0.2 the half period is 0.1, so at m_timer 0.05 the fade sits
                    // halfway. Mathf.Lerp clamps t to 0..1, so a frame that overshoots the half
                    // period lands exactly on the end value.
                    float fade = Mathf.Lerp(m_originalFade, m_destFade, m_timer / (m_period / 2));
                    for (int i = 0, count = m_material.Length; i < count; ++ i)
                    {
                        m_material[i].SetFloat("_TextureFade", fade);
                    }
                }
                else
                {
                    float r = Mathf.Lerp(m_originalColor.r, m_destColor.r, m_timer / (m_period / 2));
                    float g = Mathf.Lerp(m_originalColor.g, m_destColor.g, m_timer / (m_period / 2));
                    float b = Mathf.Lerp(m_originalColor.b, m_destColor.b, m_timer / (m_period / 2));
                    float a = Mathf.Lerp(m_originalColor.a, m_destColor.a, m_timer / (m_period / 2));

                    character.SetModelColor(new Color(r, g, b, a));
                }
            }
            else if(this.m_flag == 1)
            {
                if (this.m_bGhost)
                {
                    // Mirror of the first half: the same t now runs from the destination back to
                    // the original, which ends the cycle where it began.
                    float fade = Mathf.Lerp(m_destFade, m_originalFade, m_timer / (m_period / 2));
                    for (int i = 0, count = m_material.Length; i < count; ++ i)
                    {
                        m_material[i].SetFloat("_TextureFade", fade);
                    }
                }
                else
                {
                    float r = Mathf.Lerp(m_destColor.r, m_originalColor.r, m_timer / (m_period / 2));
                    float g = Mathf.Lerp(m_destColor.g, m_originalColor.g, m_timer / (m_period / 2));
                    float b = Mathf.Lerp(m_destColor.b, m_originalColor.b, m_timer / (m_period / 2));
                    float a = Mathf.Lerp(m_destColor.a, m_originalColor.a, m_timer / (m_period / 2));

                    character.SetModelColor(new Color(r, g, b, a));
                }
            }

            // The timer is reset to 0 instead of being reduced by the half period, so any time
            // past the boundary on that frame is dropped.
            if(m_timer >= m_period / 2)
            {
                this.m_timer = 0;
                this.m_flag = this.m_flag == 0 ? 1 : 0;
            }
        }

        public void PlayHurt()
        {
            if(!this.m_run)
            {
                if (this.m_bGhost)
                {
                    // Renderer.materials hands back per-renderer material instances, so the fade
                    // changes affect only this object.
                    this.m_material = this.m_meshRender.materials;
                    this.m_originalColor = this.m_material[0].GetColor("_Color");
                    this.m_originalFade = this.m_material[0].GetFloat("_TextureFade");
                    this.m_time = 0.2f;
                    this.m_timer = 0f;
                    this.m_period = 0.2f;
                    this.m_flag = 0;

                    this.m_destFade = 1;

                    this.m_run = true;
                }
                else
                {
                    this.m_material = this.m_meshRender.materials;
                    // The non-ghost path reads the start colour from "_Tint", which is a different
                    // property from the "_Color" read in ghost mode.
                    this.m_originalColor = this.m_material[0].GetColor("_Tint");
                    this.m_time = 0.2f;
                    this.m_timer = 0f;
                    this.m_period = 0.2f;
                    this.m_flag = 0;

                    // The destination is pure red with the original alpha kept, so only the hue
                    // flashes.
                    this.m_destColor = new Color(1, 0, 0, this.m_originalColor.a);

                    this.m_run = true;
                }

            }
            
            // This runs even while an effect is already playing. Each repeated hurt pushes Stop
            // back by a fresh 0.2 s without resetting the colours or the timer.
            CancelInvoke("Stop");
            Invoke("Stop", this.m_time);
        }

        public void PlayGodSplash(float time)
        {
            if (!this.m_run)
            {
                this.m_bGhost = false;
                // The god splash pulses from faint white (alpha 0.2) to stronger yellow (alpha
                // 0.6), taking 0.4 s each way.
                this.m_originalColor = new Color(1,1,1, 0.2f);
                this.m_destColor = new Color(1,1,0, 0.6f);

                m_timer = 0;
                m_period = 0.8f;
                m_flag = 0;
                
                m_run = true;
            }

            // m_time is updated even when the effect is already running. No Stop is scheduled
            // here, so the pulse keeps cycling until Stop is called.
            m_time = time;
        }

        public void Stop()
        {
            m_run = false;

            if(this.m_bGhost)
            {
                for (int i = 0, count = m_material.Length; i < count; ++ i)
                {
                    m_material[i].SetFloat("_TextureFade", this.m_originalFade);
                }
            }
            else
            {
                // The colour resets to opaque white, not to m_originalColor.
                character.SetModelColor(new Color(1, 1, 1, 1));
            }
        }
    }
}
