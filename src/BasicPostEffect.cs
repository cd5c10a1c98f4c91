using UnityEngine;

public class BasicPostEffect : MonoBehaviour
{

	public Material mat;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Runs after the camera renders, and the whole frame is drawn through mat.
	/// </summary>
	void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		Graphics.Blit(src, dst, mat);
	}
}
