using UnityEngine;

namespace TALTATOR
{
	/// <summary>
	/// One background layer: each frame it moves along x by moveSpeed (the camera's per-frame move
	/// times the layer's share), so far layers keep pace with the camera and look slow.
	/// </summary>
	public class BackGround : MonoBehaviour
	{
		public float moveSpeed;

		void LateUpdate()
		{
			transform.position += new Vector3(moveSpeed, 0, 0);
		}
	}
}
