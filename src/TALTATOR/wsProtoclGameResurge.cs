namespace TALTATOR
{
	/// <summary>
	/// Sends a revival; the relay brings the player it names back with full hp.
	/// </summary>
	public class wsProtoclGameResurge : wsProtoclGamePlayer<proBase>
	{
		public wsProtoclGameResurge() : base(Command.Type.GameResurge, m => m.Uid){
		}

		protected override proBase Request(object[] args)
		{
			return new proBase();
		}

		protected override void Apply(Character character, proBase reponese)
		{
			character.hp = character.hpMax;
			if(character is Player)
			{
				((Player)character).Resurgence();
			}
		}
	}
}
