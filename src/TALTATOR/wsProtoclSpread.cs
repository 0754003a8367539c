/*
 * Handles the shrinking safe zone. The reply supplies the current and next ranges and centers, the
 * next spread time and the shrink speed, all kept in DataCenter and GameLogic. A first update, or
 * a range that grew, snaps the zone object and minimap to the new circle. Otherwise a center speed
 * is derived so the center moves while the range shrinks.
 */
namespace TALTATOR
{
	using UnityEngine;

	//毒圈刷新时间不同步时候的处理
	public class wsProtoclSpread : wsProtoclBase
	{
		public wsProtoclSpread(){

		}

		public override byte[] GetRequest(params object[] args)
		{
			proSpread data = new proSpread();
			byte[] ret = GetByteArray<proSpread>(data, (int)Command.Type.Spread);
			return ret;

		}

		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return false;
			}

			proSpread reponese = GetObject<proSpread>(data);

			DataCenter.State().survivalSafeRange = reponese.safeRange;
			DataCenter.State().survivalNextSafeRange = reponese.nextSafeRange;
			DataCenter.State().survivalNextSpreadTime = reponese.nextSpreadTime;
			float cur_center_x = reponese.curCenterX;
			float cur_center_y = reponese.curCenterY;
			float cur_center_z = reponese.curCenterZ;
			float next_center_x = reponese.nextCenterX;
			float next_center_y = reponese.nextCenterY;
			float next_center_z = reponese.nextCenterZ;
			DataCenter.State().survivalCurCenter = new Vector3(cur_center_x, cur_center_y, cur_center_z);
			DataCenter.State().survivalNextCenter = new Vector3(next_center_x, next_center_y, next_center_z);
			GameLogic.Instance.safeRangeSpeed = reponese.spreadSpeed;

			// A survivalLastSafeRange of 999, or one below the new range, takes the snap branch;
			// otherwise the range is shrinking.
			if(DataCenter.State().survivalLastSafeRange == 999 || DataCenter.State().survivalLastSafeRange < DataCenter.State().survivalSafeRange)
			{
				DataCenter.State().survivalLastCenter = DataCenter.State().survivalCurCenter;

				DataCenter.State().survivalLastSafeRange = DataCenter.State().survivalSafeRange;
				GameLogic.Instance.spreadArea.transform.position = DataCenter.State().survivalCurCenter;
				// The scale is twice the range, so range 30 makes the area 60 units across in X
				// and Z.
				GameLogic.Instance.spreadArea.transform.localScale = new Vector3(DataCenter.State().survivalLastSafeRange*2,1, DataCenter.State().survivalLastSafeRange*2);
				Minimap.Instance.SetSafeArea(DataCenter.State().survivalSafeRange, DataCenter.State().survivalCurCenter, DataCenter.State().survivalNextSafeRange, DataCenter.State().survivalNextCenter);

			}
			else{
				// Shrink time is range lost over speed: last 50, new 30 and speed 2 give 10, and
				// centers 20 apart then give a center speed of 2.
				float time = (DataCenter.State().survivalLastSafeRange -DataCenter.State().survivalSafeRange) / GameLogic.Instance.safeRangeSpeed;
				GameLogic.Instance.safeCenterSpeed = (DataCenter.State().survivalCurCenter - DataCenter.State().survivalLastCenter).magnitude / time;
			}

			//提示
			UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0002");
			// The announcement and sound play on both branches.
			GameLogic.Instance.audioManager.PlayAudio("spread");
			return true;
		}
	}
}
