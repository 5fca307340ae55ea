using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Component with an empty Start; it has no behaviour yet.
/// </summary>
public class Load_UILogin : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
}
