namespace TALTATOR
{
	/// <summary>
	/// Sends a pickup (item id, slot); the relay gives the item to the player it names.
	/// </summary>
	public class wsProtoclGameGetItem : wsProtoclGamePlayer<proGameGetItem>
	{
		public wsProtoclGameGetItem() : base(Command.Type.GameGetItem, m => m.Uid){
		}

		protected override proGameGetItem Request(object[] args)
		{
			proGameGetItem data = new proGameGetItem();
			data.itemId = (int)args[0];
			data.Index = (int)args[1];
			return data;
		}

		protected override void Apply(Character character, proGameGetItem reponese)
		{
			character.GetItem(reponese.itemId, reponese.Index);
		}
	}
}
