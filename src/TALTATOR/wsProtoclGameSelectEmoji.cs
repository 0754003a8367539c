namespace TALTATOR
{
	/// <summary>
	/// Sends an emoji; the relay shows it over the player it names.
	/// </summary>
	public class wsProtoclGameSelectEmoji : wsProtoclGamePlayer<proGameIndex>
	{
		public wsProtoclGameSelectEmoji() : base(Command.Type.GameSelectEmoji, m => m.Uid){
		}

		protected override proGameIndex Request(object[] args)
		{
			proGameIndex data = new proGameIndex();
			data.Index = (int)args[0];
			return data;
		}

		protected override void Apply(Character character, proGameIndex reponese)
		{
			if(character is Player)
			{
				((Player)character).SelectEmoji(reponese.Index);
			}
		}
	}
}
