/*
 * Exposes the texture and frame sprites that SetSimple restyles on each copy card.
 */
using UnityEngine;
using System.Collections.Generic;


public class MBPackOpenSimpleCard : MonoBehaviour
{
	public UITexture 		texBuilding;
	public UISprite			sprFrame;
	public List<UISprite>	sprFrameCorner;

}
