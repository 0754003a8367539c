namespace TALTATOR
{
	/// <summary>
	/// Sends the use of an item slot; the relay uses it on the player it names.
	/// </summary>
	public class wsProtoclGameUseItem : wsProtoclGamePlayer<proGameIndex>
	{
		public wsProtoclGameUseItem() : base(Command.Type.GameUseItem, m => m.Uid){
		}

		protected override proGameIndex Request(object[] args)
		{
			proGameIndex data = new proGameIndex();
			data.Index = (int)args[0];
			return data;
		}

		protected override void Apply(Character character, proGameIndex reponese)
		{
			character.UseItem(reponese.Index);
		}
	}
}
