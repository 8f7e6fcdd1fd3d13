/*
 * Animates a man sprite by swapping between up and down frames once per second of accumulated
 * fixed-step time.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class ManMoving : MonoBehaviour
{
	[SerializeField]
	private float time;

	[SerializeField]
	private SpriteRenderer spriteRenderer;
	[SerializeField]
	private Sprite manSprite;
	void Start()
	{
	}

	void Update()
	{

	}

	void FixedUpdate()
	{
		time +=Time.deltaTime;
		// time % 2 runs from 0 to 2. The down frame shows in the second half of each 2-second
		// cycle and the up frame in the first half.
		if(time%2>1)
		{
			// Resources.Load runs on every physics step rather than once.
			manSprite=Resources.Load<Sprite>("Texture/FundSource/20_r_down");
			spriteRenderer.sprite=manSprite;
		}else
		{
			manSprite=Resources.Load<Sprite>("Texture/FundSource/20_r_up");
			spriteRenderer.sprite=manSprite;
		}

	}

}
