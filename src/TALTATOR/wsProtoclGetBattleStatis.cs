/*
 * Sends an empty battle-statistics request. On reply it copies rank, kills, gold and chicken, plus
 * the daily gold and chicken counts and caps, into DataCenter, then moves the battle into its win
 * or defeat state.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclGetBattleStatis : wsProtoclBase
	{
		public wsProtoclGetBattleStatis(){
		}
		
		public override byte[] GetRequest(params object[] args)
		{
			proGetBattleStatis data = new proGetBattleStatis();
			byte[] ret = GetByteArray<proGetBattleStatis>(data, (int)Command.Type.GetBattleStatis);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			// Without a live GameLogic the reply cannot be applied, so it returns false once
			// isGameStart is set and true before that.
			if(GameLogic.Instance == null)
			{
				if(wsProtocalManager.Instance.isGameStart){
					return false;
				}
				return true;
			}

			proGetBattleStatis reponese = GetObject<proGetBattleStatis>(data);
			DataCenter.State().battleStatistic.rank = reponese.Rank;
			DataCenter.State().battleStatistic.kill = reponese.Kill;
			DataCenter.State().battleStatistic.gold = reponese.Gold;
			DataCenter.State().battleStatistic.chicken = reponese.Chicken;
			DataCenter.Save().dailyGetGold = reponese.dailyGetGold;
			DataCenter.Save().maxDailyGetGold = reponese.maxDailyGetGold;
			DataCenter.Save().dailyGetChicken = reponese.dailyGetChicken;
			DataCenter.Save().maxDailyGetChicken = reponese.maxDailyGetChicken;

			// Only rank 1 counts as a win, and the statistics are written before either state
			// call.
			if(DataCenter.State().battleStatistic.rank == 1)
			{
				GameLogic.Instance.PreStateToWin();
			}
			else
			{
				GameLogic.Instance.PreStateToDefeat();
			}

			return true;
		}

	}
}
