/*
 * Eases two UI indicators toward values read from the Idol each frame, and the object's own name
 * picks which one to drive. The coin bar's fill tracks currentMoney divided by neededMoney, and
 * the heart's vertical scale tracks karma divided by 100. Each frame moves a tenth of the
 * remaining gap.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarController : MonoBehaviour {
	[SerializeField] private GameObject idolObject;
	[SerializeField] private Idol idol;
	[SerializeField] private float changeScale;
	[SerializeField] private float newBarScale;
	[SerializeField] private Image barImage;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// The neededMoney check prevents a division by zero, and at or above maxLevel the bar is
		// held full.
		if (this.transform.name == "CoinBar" && idol.neededMoney != 0 && idol.level < idol.maxLevel) {
			this.changeScale = (float)idol.currentMoney / idol.neededMoney;
			this.newBarScale = this.BarScaleDifferenceCalculation (this.barImage.fillAmount, this.changeScale);
			barImage.fillAmount = this.newBarScale;
		}else if(this.transform.name == "CoinBar" && idol.level >= idol.maxLevel){
			barImage.fillAmount = 1;
		}

		if (this.transform.name == "HeartBlack") {
			this.transform.localScale = this.HeartScaleDifferenceCalculation (this.transform.localScale.y, idol.karma);
		}
	}

	/// <summary>
	/// Both branches take the same step, so the value approaches the target without reaching it.
	/// For example, easing from 0.2 toward 0.6 gives 0.24 and then 0.276.
	/// </summary>
	private float BarScaleDifferenceCalculation(float baseValue ,float actValue)
	{
		if (baseValue < actValue) {
			baseValue += (actValue - baseValue) * 0.1f;
		} else {
			baseValue += (actValue - baseValue) * 0.1f;
		}
		return baseValue;
	}

	private Vector3 HeartScaleDifferenceCalculation(float baseValue ,float actValue)
	{
		// Karma 80 gives a target height of 0.8, and x and z stay at 1.
		float karmaScale = actValue * 0.01f;
		if (baseValue < karmaScale) {
			baseValue += (karmaScale - baseValue) * 0.1f;
		} else {
			baseValue += (karmaScale - baseValue) * 0.1f;
		}
		return new Vector3 (1f,baseValue,1f);
	}
}
