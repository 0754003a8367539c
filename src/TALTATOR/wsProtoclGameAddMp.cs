namespace TALTATOR
{
	/// <summary>
	/// Sends mp gained; the relay adds it to the player it names.
	/// </summary>
	public class wsProtoclGameAddMp : wsProtoclGamePlayer<proGameValue>
	{
		public wsProtoclGameAddMp() : base(Command.Type.GameAddMp, m => m.Uid){
		}

		protected override proGameValue Request(object[] args)
		{
			proGameValue data = new proGameValue();
			data.Value = (int)args[0];
			return data;
		}

		protected override void Apply(Character character, proGameValue reponese)
		{
			character.mp += reponese.Value;
		}
	}
}
