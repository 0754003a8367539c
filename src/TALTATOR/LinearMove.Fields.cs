using UnityEngine;

namespace TALTATOR {
/// <summary>
/// The other half of LinearMove: the direction it moves in.
/// </summary>
public partial class LinearMove
{
    private Vector3 m_direction;
}
}
