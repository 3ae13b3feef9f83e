/*
 * Scrolls one texture of one material on this renderer at UVaniRate units per second, updating the
 * offset only while the renderer is enabled.
 */
using UnityEngine;

public class NxTextureUVScroll : MonoBehaviour
{
	public int materialIndex;
	private Vector2 TexUVScale;
	private Vector2 texcoord = Vector2.zero;
	public string textureName = "_MainTex";
	public Vector2 UVaniRate = new Vector2(1.0f, 1.0f);

	void Start( )
	{
		TexUVScale = GetComponent<Renderer>().material.GetTextureScale(textureName);
	}

	void LateUpdate()
	{
		texcoord += UVaniRate * Time.deltaTime;
		// C# % keeps the sign, so a negative rate wraps within (-1, 0].
		texcoord.x =  texcoord.x % 1;
		texcoord.y =  texcoord.y % 1;
		if( GetComponent<Renderer>().enabled )
		{
			GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, texcoord);
		}
	}
}
