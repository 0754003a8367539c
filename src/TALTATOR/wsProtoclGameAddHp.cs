namespace TALTATOR
{
	/// <summary>
	/// Sends hp gained; the relay adds it to the player it names.
	/// </summary>
	public class wsProtoclGameAddHp : wsProtoclGamePlayer<proGameValue>
	{
		public wsProtoclGameAddHp() : base(Command.Type.GameAddHp, m => m.Uid){
		}

		protected override proGameValue Request(object[] args)
		{
			proGameValue data = new proGameValue();
			data.Value = (int)args[0];
			return data;
		}

		protected override void Apply(Character character, proGameValue reponese)
		{
			character.hp += reponese.Value;
		}
	}
}
