using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// An outline read from a Resources JSON text {"points": [[x, y], ...]}, with its segments
/// measured at load; the total length is measured over the points as they are when asked.
/// </summary>
public class CLineData
{
    public struct Segment
    {
        public float length;
        public Vector3 tangent;
    }

    public List<Vector3> points = new List<Vector3>();
    public List<Segment> segments = new List<Segment>();

    public static CLineData LoadData(string path)
    {
        // Resources paths have no extension.
        TextAsset text = (TextAsset)Resources.Load(Path.ChangeExtension(path, null));
        CLineData data = new CLineData();
        foreach (double[] p in LitJson.JsonMapper.ToObject<Dictionary<string, double[][]>>(text.text)["points"])
            data.points.Add(new Vector3((float)p[0], (float)p[1], 0));
        for (int i = 1; i < data.points.Count; i++)
        {
            Vector3 d = data.points[i] - data.points[i - 1];
            data.segments.Add(new Segment { length = d.magnitude, tangent = d.normalized });
        }
        return data;
    }

    public float GetTotalLength()
    {
        float total = 0;
        for (int i = 1; i < points.Count; i++)
            total += segments[i - 1].length;
        return total;
    }
}
