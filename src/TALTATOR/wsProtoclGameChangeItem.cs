namespace TALTATOR
{
	/// <summary>
	/// Sends the swap of the two item slots; the relay swaps them on the player it names.
	/// </summary>
	public class wsProtoclGameChangeItem : wsProtoclGamePlayer<proBase>
	{
		public wsProtoclGameChangeItem() : base(Command.Type.GameChangeItem, m => m.Uid){
		}

		protected override proBase Request(object[] args)
		{
			return new proBase();
		}

		protected override void Apply(Character character, proBase reponese)
		{
			character.ChangeItem();
		}
	}
}
