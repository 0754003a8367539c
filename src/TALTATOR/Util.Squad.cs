namespace TALTATOR
{
	/// <summary>The squad battle's switches (GameUIEvent's buttons flip the first three).</summary>
	public static partial class Util
	{
		/// <summary>Items are picked up without a tap.</summary>
		public static bool s_autoCollect;
		/// <summary>Skills are cast without a tap.</summary>
		public static bool s_autoSkill;
		/// <summary>Distances count y as depth; off, only x counts (side view).</summary>
		public static bool s_zAxis;
		/// <summary>Squad members pick their own targets.</summary>
		public static bool s_autoAttack = true;
		/// <summary>Time stands still while a skill is aimed.</summary>
		public static bool s_skillTimeStop;
	}
}
