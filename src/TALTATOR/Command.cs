namespace TALTATOR
{
	/// <summary>The commands of the game server's protocol; each value is the int16 command of a frame.</summary>
	public class Command
	{
		public enum Type : short
		{
			Login = 1,
			SetUserName,
			GetPlayerInfos,
			GetIAPInfos,
			DailyAward,
			GetAvatarInfos,
			BuyAvatar,
			SelectAvatar,
			GetLeaderboard,
			Heartbeat,
			AdAward,
			VerifyIAP,
			Reconnection,

			Search = 20,
			ListPlayers,
			Join,
			// The lobby's join is registered under JoinRoom and framed as Join: one command.
			JoinRoom = Join,
			Leave,
			CountdownGameStart,
			Start,

			TellServerToEnterGame = 40,
			TellServerToBattleStart,
			Property,
			Spread,
			Supply,
			BoxBreak,
			Bombing,
			BombingDamage,
			Hit,
			UpdateHp,
			UpdateDef,
			PlayerDead,
			GetBattleStatis,
			GameWinner,
			LeaveGame,
			EnterPoision,
			ExitPoision,
			EnterRadite,
			ExitRadite,

			GameMove = 70,
			GameIsAiming,
			GameIsShoot,
			GameIsShootOnce,
			GameIsMelee,
			GameIsMeleeOnce,
			GameIsFire,
			GameGetItem,
			GameUseItem,
			GameDropItem,
			GameChangeItem,
			GameSelectEmoji,
			GameAddHp,
			GameAddMp,
			GameDeadInfo,
			GameResurge,
		}
	}
}
