namespace TALTATOR
{
	/// <summary>
	/// Sends fire on or off; the relay sets it on the player it names.
	/// </summary>
	public class wsProtoclGameIsFire : wsProtoclGamePlayer<proGameIsFire>
	{
		public wsProtoclGameIsFire() : base(Command.Type.GameIsFire, m => m.Uid){
		}

		protected override proGameIsFire Request(object[] args)
		{
			proGameIsFire data = new proGameIsFire();
			data.isFire = (bool)args[0];
			return data;
		}

		protected override void Apply(Character character, proGameIsFire reponese)
		{
			character.SetFire(reponese.isFire);
		}
	}
}
