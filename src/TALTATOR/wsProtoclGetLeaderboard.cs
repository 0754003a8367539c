/*
 * Requests the leaderboard and stores the local player's rank, score, games, kills and wins. It
 * builds one RankData row per entry, shows the rows in Rank_Menu and closes Main_Menu.
 */
namespace TALTATOR
{
	using UnityEngine;
	using System.Collections.Generic;
	using TALTATOR;

	public class wsProtoclGetLeaderboard : wsProtoclBase
	{
		public wsProtoclGetLeaderboard(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGetLeaderboard data = new proGetLeaderboard();
			byte[] ret = GetByteArray<proGetLeaderboard>(data, (int)Command.Type.GetLeaderboard);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proGetLeaderboard reponese = GetObject<proGetLeaderboard>(data);

			List<RankData> rank_list = new List<RankData>();
			// myRank is stored plus one, so a value of 0 becomes rank 1.
			DataCenter.Save().rank = reponese.myRank + 1;
			DataCenter.Save().Score = reponese.myScore;
			DataCenter.Save().gameCount = reponese.myGameTimes;
			DataCenter.Save().killCount = reponese.myKills;
			DataCenter.Save().winCount = reponese.myWinTimes;
			for(int i=0; i<reponese.Leaderboards.Count; i++){
				RankData data_temp;
				data_temp.name = reponese.Leaderboards[i].userName;
				// The shown rank comes from list position, not from the server: the third entry (i
				// = 2) shows "3".
				data_temp.rank = (i+1).ToString();
				data_temp.num = reponese.Leaderboards[i].Score.ToString();
				rank_list.Add(data_temp);
			}

			// Rank_Menu is opened before UpdateData fills it, and a missing component skips both
			// calls.
			var rank_menu = UIEventManger.Instance["Rank_Menu"].GetComponent<UIRankMenuControl>();
			if (rank_menu != null){
				rank_menu.Open();
				rank_menu.UpdateData(rank_list);
			}
			UIPanelControl main_menu = UIEventManger.Instance["Main_Menu"].GetComponent<UIPanelControl>();
			if(main_menu != null){
				main_menu.Close();
			}
			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
