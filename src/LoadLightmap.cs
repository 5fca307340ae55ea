using UnityEngine;

/// <summary>
/// Component with an empty Start; it has no behaviour yet.
/// </summary>
public class LoadLightmap : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
}
