using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The other half of GameLogic: the flag bases of the Flag mode and where the camera is moving.
    /// </summary>
    public partial class GameLogic
    {
        public Vector3 flagBlueBasePoint;
        public Vector3 flagRedBasePoint;
        private Vector3 m_cameraMovePosition;

        // The name GameLogic's code gives the object types it tests.
        private static class ObjectType
        {
            public const Defined.OBJECT_TYPE Player = Defined.ObjectType.Player;
        }
    }
}
