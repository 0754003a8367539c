namespace TALTATOR
{
	/// <summary>One hero of the saved team: which hero, and the squad site it stands at.</summary>
	public class PlayerData
	{
		public Defined.PlayerType playerType;
		public int siteNum;
	}
}
