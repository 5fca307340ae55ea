using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI polyline: shown whole as a hint, or drawn along its points over frames.
/// </summary>
public class CUIDrawLine : Graphic
{
    public float lineSize = 5f;
    // Drawing speed in length units per second.
    public float drawSpeed = 1000f;
    public event Action onComplete;

    // The part of the line shown now.
    public List<Vector3> drawnPoints = new List<Vector3>();
    List<Vector3> m_points = new List<Vector3>();
    bool m_isDrawing;
    float m_drawnLength;

    public void SetLineData(List<Vector3> points)
    {
        m_points = new List<Vector3>(points);
    }

    public void SetLineHint()
    {
        drawnPoints = new List<Vector3>(m_points);
        SetVerticesDirty();
    }

    public void DoDraw()
    {
        m_drawnLength = 0;
        drawnPoints.Clear();
        m_isDrawing = true;
        SetVerticesDirty();
    }

    public void StopDraw()
    {
        m_isDrawing = false;
    }

    /// <summary>
    /// Lays the length drawn so far along the points; once it covers them all, onComplete fires.
    /// </summary>
    void Update()
    {
        if (!m_isDrawing)
        {
            return;
        }
        m_drawnLength += drawSpeed * Time.deltaTime;
        SetVerticesDirty();
        float remain = m_drawnLength;
        drawnPoints.Clear();
        drawnPoints.Add(m_points[0]);
        for (int i = 1; i < m_points.Count; i++)
        {
            Vector3 seg = m_points[i] - m_points[i - 1];
            if (remain < seg.magnitude)
            {
                drawnPoints.Add(m_points[i - 1] + seg.normalized * remain);
                return;
            }
            drawnPoints.Add(m_points[i]);
            remain -= seg.magnitude;
        }
        m_isDrawing = false;
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// One quad per segment of drawnPoints, lineSize wide, in the graphic's color.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        for (int i = 1; i < drawnPoints.Count; i++)
        {
            Vector3 seg = drawnPoints[i] - drawnPoints[i - 1];
            Vector3 side = new Vector3(-seg.y, seg.x, 0).normalized * (lineSize * 0.5f);
            int first = vh.currentVertCount;
            vh.AddVert(drawnPoints[i - 1] - side, color, Vector2.zero);
            vh.AddVert(drawnPoints[i - 1] + side, color, Vector2.zero);
            vh.AddVert(drawnPoints[i] + side, color, Vector2.zero);
            vh.AddVert(drawnPoints[i] - side, color, Vector2.zero);
            vh.AddTriangle(first, first + 1, first + 2);
            vh.AddTriangle(first + 2, first + 3, first);
        }
    }
}
