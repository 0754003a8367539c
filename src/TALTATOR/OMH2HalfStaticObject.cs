/*
 * Gives the abstract wrapper a concrete type with no added members; effect pools create one for
 * each copy.
 */
using UnityEngine;

namespace TALTATOR
{
    public class OMH2HalfStaticObject : OMH2Object
    {
    }
}
