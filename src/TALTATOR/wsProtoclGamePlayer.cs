namespace TALTATOR
{
	/// <summary>
	/// A player's request in the match, one message type T: Request builds it from the caller's
	/// arguments; the relay's reply drives the player it names (Apply). Actions of players not in the
	/// match are ignored.
	/// </summary>
	public abstract class wsProtoclGamePlayer<T> : wsProtoclBase
	{
		private Command.Type m_command;
		private System.Func<T, string> m_uid;

		protected wsProtoclGamePlayer(Command.Type command, System.Func<T, string> uid){
			m_command = command;
			m_uid = uid;
		}

		public override byte[] GetRequest(params object[] args)
		{
			byte[] ret = GetByteArray<T>(Request(args), (int)m_command);
			return ret;
		}

		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			T reponese = GetObject<T>(data);
			Character character;
			if(GameLogic.Instance.allPlayer.TryGetValue(m_uid(reponese), out character))
			{
				Apply(character, reponese);
			}
			return true;
		}

		protected abstract T Request(object[] args);

		protected abstract void Apply(Character character, T reponese);
	}
}
