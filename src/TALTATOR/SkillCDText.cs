/*
 * Each frame, shows the local player's remaining skill cooldown as whole seconds on a UI Text, or
 * blanks it when the skill is ready. Survival mode reads the player's single skillCD; other modes
 * read the timer at skillIndex from heroSkillManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
	public class SkillCDText : MonoBehaviour 
	{
		private Text m_text;
	    public int skillIndex;

	    private RectTransform m_rectTransform;
		void Start () 
		{
	        m_text = gameObject.GetComponent<Text>();
	        m_rectTransform = gameObject.GetComponent<RectTransform>();
		}
		
		// Update is called once per frame
		void Update () 
		{
	        // Nothing changes while player is null, so the last text stays on screen after a
	        // client stop.
	        if (GameLogic.Instance.player != null)
	        {
	            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
	            {
	                float skillCD = GameLogic.Instance.player.skillCD;
	                // Adding 1 before truncating rounds partial seconds up: 2.3 shows 3 and 0.2
	                // shows 1, but an exact 2.0 also shows 3.
	                int valueCD = (int)(skillCD + 1);

	                if (skillCD <= 0)
	                {
	                    m_text.text = string.Empty;
	                }
	                else
	                {
	                    m_text.text = valueCD.ToString();
	                }
	            }
	            else
	            {
	                float skillCD = GameLogic.Instance.player.heroSkillManager.GetSkillTimer(skillIndex);
	                int valueCD = (int)(skillCD + 1);

	                if (skillCD <= 0)
	                {
	                    m_text.text = string.Empty;
	                }
	                else
	                {
	                    m_text.text = valueCD.ToString();
	                }
	            }
	        }
		}
	}
}
