namespace TALTATOR
{
	/// <summary>The game's global switches and small helpers.</summary>
	public static partial class Util
	{
		/// <summary>
		/// True when the match runs on this device alone, with no game server: so a test scene started
		/// by itself plays offline. Connecting to the game server, or the hero select screen, clears it.
		/// </summary>
		public static bool s_offlineMode = true;
	}
}
