using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR {
/// <summary>
/// The other half of RendererRange: the outline's points, rebuilt each time it is drawn.
/// </summary>
public partial class RendererRange
{
    private List<Vector3> points = new List<Vector3>();
}
}
