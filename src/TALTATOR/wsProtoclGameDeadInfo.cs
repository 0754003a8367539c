namespace TALTATOR
{
	/// <summary>
	/// Sends a death and its killer; the relay ends the hp of the player it names, who then dies.
	/// </summary>
	public class wsProtoclGameDeadInfo : wsProtoclGamePlayer<proGameDeadInfo>
	{
		public wsProtoclGameDeadInfo() : base(Command.Type.GameDeadInfo, m => m.Uid){
		}

		protected override proGameDeadInfo Request(object[] args)
		{
			proGameDeadInfo data = new proGameDeadInfo();
			// The player who sends it is the one who died.
			data.killerId = args[0].ToString();
			return data;
		}

		protected override void Apply(Character character, proGameDeadInfo reponese)
		{
			character.hp = 0;
		}
	}
}
