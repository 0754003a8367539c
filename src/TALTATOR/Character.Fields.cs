using UnityEngine;

namespace TALTATOR
{
	/// <summary>
	/// The other half of Character: where the server last put it, where a skill is aimed, and
	/// where it returns to.
	/// </summary>
	public partial class Character
	{
		public Vector3 serverPosition;
		public Vector3 skillPosition;
		public Vector3 skillDirection;
		private Vector3 m_returnPosition;

		// The name the network states give the object types they test.
		public static class OBJECT_TYPE
		{
			public const Defined.OBJECT_TYPE PLAYER = Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER;
		}

		/// <summary>
		/// Picks the item up: a weapon into its slot, an item into the first free item slot (the
		/// first one when both are taken).
		/// </summary>
		public void GetItem(GameItem item)
		{
			int index = 0;
			if(!item.isWeapon && currentItem[0] != null && currentItem[1] == null)
			{
				index = 1;
			}
			GetItem(item, index);
		}
	}
}
