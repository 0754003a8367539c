namespace TALTATOR
{
	/// <summary>The lobby of an online match: its size, the countdown and who left last.</summary>
	public partial class DataState
	{
		/// <summary>The room's places, and the players it waits for before its countdown.</summary>
		public int playerNumMax;
		public int atLeastPlayerCount;
		/// <summary>Seconds until the match starts, as the server last told.</summary>
		public int startGameTime;
		/// <summary>The uid of the player who last left the room.</summary>
		public string leaveUid = string.Empty;
	}
}
