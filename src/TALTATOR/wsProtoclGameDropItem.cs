namespace TALTATOR
{
	/// <summary>
	/// Sends the drop of an item slot; the relay drops it from the player it names.
	/// </summary>
	public class wsProtoclGameDropItem : wsProtoclGamePlayer<proGameIndex>
	{
		public wsProtoclGameDropItem() : base(Command.Type.GameDropItem, m => m.Uid){
		}

		protected override proGameIndex Request(object[] args)
		{
			proGameIndex data = new proGameIndex();
			data.Index = (int)args[0];
			return data;
		}

		protected override void Apply(Character character, proGameIndex reponese)
		{
			character.DropItem(reponese.Index);
		}
	}
}
