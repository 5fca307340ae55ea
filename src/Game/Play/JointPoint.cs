using UnityEngine;

/// <summary>
/// One joint of PolygonLine's chain. Turning it by Angle lays its edge (to the next point) along
/// the outline, carrying every later point with it.
/// </summary>
public class JointPoint : MonoBehaviour
{
    // Signed local turn in degrees, counter-clockwise positive.
    public float Angle { get; private set; }

    /// <summary>
    /// Readies a pooled point for reuse.
    /// </summary>
    public void ResetAll()
    {
        transform.localRotation = Quaternion.identity;
        Angle = 0;
    }

    /// <summary>
    /// The unfolded chain goes straight up, so point 0 turns from up (its prev is the wrapped end
    /// of the line, not an edge) and the others from their incoming edge. For example, the square
    /// (0,0) (0,1) (1,1) gives 0 and -90.
    /// </summary>
    public void InitJointPointData(int index, Vector3 prev, Vector3 cur, Vector3 next)
    {
        Vector3 from = index == 0 ? Vector3.up : cur - prev;
        Vector3 to = next - cur;
        Angle = (float)System.Math.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
    }
}
