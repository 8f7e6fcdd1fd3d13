using UnityEngine;

/// <summary>
/// A man who brings money. Tapped, he pays the idol his money and karma and vanishes.
/// </summary>
public class FundSource : MonoBehaviour {
	[SerializeField] private long money;
	[SerializeField] private int karma;

	void OnMouseUp () {
		Idol idol = GameObject.Find ("Idol").GetComponent<Idol> ();
		idol.GetMan (gameObject.name);
		idol.UpdateMoney (money);
		idol.UpdateCurrentMoney (money);
		idol.UpdateKarma (karma);
		Instantiate (Resources.Load ("Particle/VanishEffect"), transform.position, transform.rotation);
		Destroy (gameObject);
	}
}
