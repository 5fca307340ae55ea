using UnityEngine;

/// <summary>
/// Scrolls the LineRenderer's material texture along U every 0.1 s, only while this component's
/// Start has run.
/// </summary>
public class ShaderMove : MonoBehaviour {

    public float VerticalSpeed;
    public float HorizontalSpeed;

   LineRenderer line;

	// Use this for initialization
	void Start () {

       line = this.gameObject.GetComponent<LineRenderer>();
        InvokeRepeating("UpdateShaderMove", 0, 0.1f);
}
void UpdateShaderMove()
    {
        // Offsets by the 0.1 s repeat interval; HorizontalSpeed is never applied.
        line.material.SetTextureOffset("_MainTex", line.material.GetTextureOffset("_MainTex") + new Vector2(-0.1f * VerticalSpeed, 0));
    
}
}
