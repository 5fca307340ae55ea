using UnityEngine;
using UnityEngine.UI;




public class CUIDottedLine : MonoBehaviour {

	private Image m_uiImg;

	public float UV_X_Speed;


	void Awake()
	{
		m_uiImg = GetComponent<Image> ();
	}
	void Start () {
		// Scrolls ten times a second rather than every frame, starting immediately.
		InvokeRepeating("UpdateShaderMove", 0.0F,0.1F);
	}

	public void SetUVXSpeed(float v)
	{
		this.UV_X_Speed = v;
	}

	public void SetColor(Color c)
	{
		m_uiImg.material.SetColor ("Color",c);
	}

	void UpdateShaderMove()
	{
		// Offset is shifted by the 0.1 s interval, so positive speed moves the texture left.
		m_uiImg.material.SetTextureOffset ("_MainTex", m_uiImg.material.GetTextureOffset ("_MainTex") + new Vector2(-0.1F*UV_X_Speed,0));
	}

}
