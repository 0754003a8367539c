namespace TALTATOR
{
	/// <summary>The game's global switches and small helpers.</summary>
	public static partial class Util
	{
		/// <summary>True when the match runs on this device alone, with no game server (set by the hero select).</summary>
		public static bool s_offlineMode;
	}
}
