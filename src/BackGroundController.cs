/*
 * Shows one of two loading background sprites, picked at random when the scene starts, and then
 * fades it in. Each frame it scales the renderer's alpha by addAlpha. An alpha that starts at 0
 * stays 0, since 0 × 1.3 = 0.
 */
using UnityEngine;
using System.Collections.Generic;
public class BackGroundController:MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer spriteRenderer;

	[SerializeField]
	private float addAlpha;

	[SerializeField]
	private List<Sprite>LoadingTexture=new List<Sprite>();

	[SerializeField]
	private int textureNumber;
	void Start()
	{
		LoadingTexture.Add(Resources.Load<Sprite>("Texture/BackGround/loading_p@2x"));
		LoadingTexture.Add(Resources.Load<Sprite>("Texture/BackGround/loading_b@2x"));
		// Random.Range with int bounds excludes the upper bound, so with two sprites loaded the
		// index is 0 or 1.
		textureNumber =Random.Range(0,LoadingTexture.Count);
		spriteRenderer.sprite=LoadingTexture[textureNumber];
		addAlpha=1.3f;
	}
	void Update()
	{
		// With addAlpha set to 1.3, an alpha of 0.5 becomes 0.65 and then 0.845 over the next
		// frames.
		spriteRenderer.color *=new Color(1,1,1,addAlpha);
	}
}
