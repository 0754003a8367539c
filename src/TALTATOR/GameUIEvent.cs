/*
 * Debug battle controls. Each click handler flips a static flag in Util and writes the flag's new
 * value into a label, quitting resets GameBattle's static battle state, and Update shows the
 * squad's distance every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
public class GameUIEvent : MonoBehaviour {

    public Text m_autoAtkButtonText;
    public Text m_skillPauseText;
    public Text m_distance;
    public Text m_autoCollectText;
	

	public void DoClickShowSquadPoint()
    {
        // The label then reads, e.g., "auto collect : True".
        Util.s_autoCollect = !Util.s_autoCollect;
        m_autoCollectText.text = "auto collect : " + Util.s_autoCollect;
    }

    public void DoClickShowDebugGizmos()
    {
        Util.s_autoSkill = !Util.s_autoSkill;
        m_skillPauseText.text = "auto skill : " + Util.s_autoSkill;
    }

    public void DoClickAutoAttack()
    {
        Util.s_zAxis = !Util.s_zAxis;

        m_autoAtkButtonText.text = "Z Axis : " + Util.s_zAxis;
    }

    public void DoClickQuit()
    {
        Application.LoadLevel("EditTeam");
        // Static fields survive the scene change, so they are reset here for the next battle.
        GameBattle.s_enemyCount = 0;
        GameBattle.s_enemyWaitToVisibleList.Clear();
        GameBattle.s_envetProcessingCount = 0;
        GameBattle.s_storyPoint = 1;
    }

    void Update () {
        // The cast truncates, so a distance of 12.9 shows as "Distance:12m".
        m_distance.text = "Distance:" + (int)GameBattle.Instance.GetSquadController().moveDistnce + "m";
	}

}//end class

}//end namespace
