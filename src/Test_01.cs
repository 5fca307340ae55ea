using UnityEngine;
using ClockStone;

/// <summary>
/// Component with empty Start and Update methods.
/// </summary>
public class Test_01 : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

    }
}
