using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
	/// <summary>
	/// The end of an online match (GameLogic's win and defeat panels): shows the rank and kills of the
	/// battle statistics; the button leaves the match (LeaveGame).
	/// </summary>
	public class UIBattleEndPanel : MonoBehaviour
	{
		public Text result;

		void OnEnable()
		{
			BattleStatistic statistic = DataCenter.State().battleStatistic;
			result.text = "#" + statistic.rank + "  kill " + statistic.kill + "  gold " + statistic.gold;
		}

		public void DoLeaveGame()
		{
			wsProtocalManager.Instance.SendRequest(Command.Type.LeaveGame);
		}
	}
}
