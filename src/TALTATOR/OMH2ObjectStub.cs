using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Finds the game object wrapper bound to a GameObject through its OMH2BindObject.
    /// </summary>
    public static class OMH2ObjectStub
    {
        public static T GetObject<T>(GameObject gameObject) where T : OMH2Object
        {
            if (gameObject == null)
            {
                return null;
            }
            OMH2BindObject bindObject = gameObject.GetComponent<OMH2BindObject>();
            if (bindObject == null)
            {
                return null;
            }
            return bindObject.GetObject() as T;
        }
    }
}
