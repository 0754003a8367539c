using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// The other half of OMH2ActiveObject: where the unit faces, moves and moves to, and a one-shot
    /// animation by name.
    /// </summary>
    public abstract partial class OMH2ActiveObject
    {
        public const Defined.OBJECT_TYPE OT_PLAYER = Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER;

        protected Vector3 m_faceDirection = Vector3.right;
        protected Vector3 m_moveDirection;
        protected Vector3 m_moveTargetPosition;

        /// <summary>Plays the animation once.</summary>
        public void PlayAnimation(string name)
        {
            AnimationPlay(name, false);
        }

        /// <summary>Called when the battle pauses; units that react override it.</summary>
        public virtual void OnPause()
        {
        }
    }
}
