/*
 * Tints the view with a blue overlay whose sprite and opacity follow the idol's karma. Below 50,
 * the level-1 sprite fades in as karma/50. From 50 up, the level-2 sprite uses karma/80.
 */
using UnityEngine;
using UnityEngine.UI;

public class KarmaFilterController : MonoBehaviour {
	[SerializeField] private GameObject idolObject;
	[SerializeField] private Idol idol;
	[SerializeField] private SpriteRenderer filterSprite;
	[SerializeField] private float borderOfFirstKarma;
	[SerializeField] private float borderOfSecondKarma;
	[SerializeField] Sprite[] filterImages = new Sprite[2];

	// Use this for initialization
	void Start () {
		borderOfFirstKarma = 50f;
		borderOfSecondKarma = 80f;
		this.filterImages[0] = Resources.Load <Sprite>("Texture/BlueLayer_Level1");
		this.filterImages[1] = Resources.Load <Sprite>("Texture/BlueLayer_Level2");
	}

	// Update is called once per frame
	void Update () {
		if (idol.karma < borderOfFirstKarma) {
			this.filterSprite.sprite = this.filterImages[0];
			this.filterSprite.color = new Color (1f, 1f, 1f, idol.karma / borderOfFirstKarma);
		} else if (idol.karma >= borderOfFirstKarma) {
			this.filterSprite.sprite = this.filterImages[1];
			// For example, karma 49 gives alpha 0.98 on level 1, while karma 50 switches to level
			// 2 at alpha 0.625. Opacity therefore drops at the border and reaches 1 again at karma
			// 80.
			this.filterSprite.color = new Color (1f, 1f, 1f, idol.karma / borderOfSecondKarma);
		}
	}
}
