using UnityEngine;

public class AnimatedTextureOffset : MonoBehaviour
{
	public string jointName = "ENTER_JOINT_NAME";
	public int frameRate = 30;

	GameObject jointController;
	int jointScale;
	float offsetRatio = 1.0f;
	float currentOffset;
	float previousOffset;
	float timer = 0.0f;
	
	void Start()
	{
		// The component disables itself when setup fails, so Update never runs without a joint.
		enabled = FindAnimatedTexture();
	}
	
	void Update()
	{
		SetAnimatedTextureOffset ();
	}
	
	bool FindAnimatedTexture()
	{
		if (!GetComponent<Renderer>())
		{
			print("Error in AnimatedTextureOffset: Could not find a renderer on this object.");
			return false;
		}
		
		// Assumes x and y tiling have same tileCount (square tiling);
		// Aslso, assumes that texture only includes animation tiles, so that offset matches to tile scale;
		Texture currentTexture = GetComponent<Renderer>().material.mainTexture;
		// With a vertical strip such as 64x256, the ratio is 0.25, so one tile spans a quarter of
		// the texture width in UV space.
		offsetRatio = (float)currentTexture.height / (float)currentTexture.width; 
		Vector2 tileCount = new Vector2 (offsetRatio, 1f);
		
		GetComponent<Renderer>().material.SetTextureScale ("_MainTex", tileCount);

		if (!(jointController = GameObject.Find(jointName)))
		{
			print("Error in AnimatedTextureOffset: Could not find" + jointName);
			return false;
		}

		return true;
	}
	
	void SetAnimatedTextureOffset()
	{
		if (timer <= 0) {
			// The joint's x scale is truncated to an int and used as the tile index; 2.9 selects
			// tile 2.
			jointScale = (int)jointController.transform.localScale.x;

			currentOffset = jointScale * offsetRatio; // Offset to lower right corner of the proper tile;

			// The material is only touched when the tile changes.
			if (currentOffset != previousOffset) {
				Vector2 textureOffset = new Vector2 (currentOffset, 0f);
				GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", textureOffset);

				previousOffset = currentOffset;
			}

			// The joint is sampled at most frameRate times per second; a frameRate of zero makes
			// this Infinity and stops updates.
			timer = 1f / frameRate;

		} else {
			timer -= Time.deltaTime;
		}
	}
}
