namespace TALTATOR
{
	/// <summary>The squad battle's side of a character.</summary>
	public partial class Character
	{
		/// <summary>The buffs that Update runs; Initialize(prefab) makes them for the online match.</summary>
		protected void CreateSquadBuffManager()
		{
			m_buffmanager = new BuffManager(this);
		}
	}
}
