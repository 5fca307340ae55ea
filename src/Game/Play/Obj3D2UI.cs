using UnityEngine;

public enum enUI3DType
{
    CAM,
}

/// <summary>
/// Shows a 3D effect prefab inside a UI form.
/// </summary>
public class Obj3D2UI : MonoBehaviour
{
    /// <summary>
    /// Instantiates the prefab under this object at position, scaled by scale. With CAM a child
    /// camera stands camDistance in front of it (towards -z) and looks at it.
    /// </summary>
    public void SetData(GameObject prefab, float scale, float camDistance, Vector3 position, enUI3DType type)
    {
        GameObject obj = Instantiate(prefab, transform);
        obj.transform.localPosition = position;
        obj.transform.localScale = Vector3.one * scale;
        if (type == enUI3DType.CAM)
        {
            GameObject cam = new GameObject("Camera");
            cam.transform.SetParent(transform, false);
            cam.transform.localPosition = position - new Vector3(0, 0, camDistance);
            cam.AddComponent<Camera>();
        }
    }
}
