/*
 * Requests supplies. On reply it creates each listed item in the battle, counts the wave, and
 * posts an announcement and a warning sound.
 */
namespace TALTATOR
{
	using UnityEngine;

	//生成道具
	public class wsProtoclSupply : wsProtoclBase
	{
		public wsProtoclSupply(){
		}
		
		public override byte[] GetRequest(params object[] args)
		{
			proSupply data = new proSupply();
			byte[] ret = GetByteArray<proSupply>(data, (int)Command.Type.Supply);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				if(wsProtocalManager.Instance.isGameStart){
					return false;
				}
				return true;
			}

			proSupply reponese = GetObject<proSupply>(data);

			// An empty item list returns true before the wave counter, the announcement and the
			// sound.
			if(reponese.itemLists.Count <= 0)
			{
				return true;
			}

			bool isShow = reponese.isShow;

			for(int i=0, iMax=reponese.itemLists.Count; i<iMax; i++)
			{
				int type = reponese.itemLists[i].Type;
				int id = reponese.itemLists[i].Id;
				float x = reponese.itemLists[i].X;
				float z = reponese.itemLists[i].Z;
				// Items sit at y 0, and the one isShow flag is passed to every item.
				GameLogic.Instance.GameItemManager.CreateItem((Defined.ItemType)type, id, new Vector3(x, 0, z), isShow);	
			}
			if(GameLogic.Instance != null){
				GameLogic.Instance.supplyWave++;
			}
			if(isShow)
			{

				// Only the first item picks the text: type 205 gives bat_announce_0011, type 12
				// gives bat_announce_0012, and anything else gives bat_announce_0001.
				if((reponese.itemLists[0].Type >= 200 && reponese.itemLists[0].Type <= 207) ){//MegaBomb AirDrop Jail AutoClean RMTDRobot SuperHp SuperDef nuclear
					UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0011");
				}
				else if (reponese.itemLists[0].Type == 12)//12 Royal chest 
				{
					UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0012");

				} else {
					UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0001");

				}
			}
			else
			{
				//提示
				UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0009");
			}

			GameLogic.Instance.audioManager.PlayAudio("warm");
			return true;

		}
	}
}
