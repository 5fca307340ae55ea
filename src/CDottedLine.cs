/*
 * Drives the LineRenderer on this GameObject, which Awake caches, by passing it points, a color
 * and a UV X speed.
 */
using UnityEngine;

public class CDottedLine : MonoBehaviour {
    private LineRenderer lr;
    private void Awake()
    {
        lr = GetComponent<LineRenderer>();
    }

    public void SetUVXSpeed(float v)
    {
        lr.material.SetFloat("UV_X_Speed", v);
    }

    public void SetColor(Color c)
    {
        lr.material.SetColor("Color", c);
    }
    
    public void SetPositions(Vector3[] points)
    {
        // The count must match the array first, or SetPositions would fill only the renderer's old
        // number of points.
        lr.positionCount = points.Length;
        lr.SetPositions(points);
        
    }
}
