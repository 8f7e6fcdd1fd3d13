/*
 * Slides a tutorial image toward the GameManager object's position, using the sprite named after
 * TutorialRemember's current page. Once that page passes 6, it fades the image and destroys the
 * image's root object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageMoveController : MonoBehaviour {
	[SerializeField] Vector3 basePosition;
	[SerializeField] Vector3 distance;
	[SerializeField] GameObject gameManagerObject;
	[SerializeField] TutorialRemember tutorialRemember;
	[SerializeField] SpriteRenderer tutorialImage;
	[SerializeField] int currentpefe;


	// Use this for initialization
	void Start () {
		this.gameManagerObject = GameObject.Find ("GameManager");
		this.tutorialRemember = this.gameManagerObject.GetComponent<TutorialRemember> ();
		this.tutorialImage = this.transform.GetComponent<SpriteRenderer> ();
		this.tutorialImage.sprite = Resources.Load<Sprite>("Texture/Tutorial/Remember/" + tutorialRemember.currentPage.ToString());
		this.basePosition = this.gameManagerObject.transform.position;
		// The step is a fixed 5% of the starting gap, so the image moves at a constant speed in a
		// straight line instead of easing in.
		this.distance = (this.basePosition - this.transform.position) * 0.05f;
	}

	// Update is called once per frame
	void Update () {
		this.transform.position += this.distance;

		// This test looks only at x, and only at positions at least 0.1 left of the target.
		if (this.basePosition.x - this.transform.position.x >= 0.1f) {
			this.transform.position = this.basePosition;
		}

		if(this.tutorialRemember.currentPage > 6){
			// Multiplying alpha by 0.8 every frame fades it as 1, 0.8, 0.64 and so on, during the
			// half second before the root is destroyed.
			this.tutorialImage.color *= new Color(1f, 1f, 1f, 0.8f);
			Destroy (this.transform.root.gameObject, 0.5f);
		}
	}
}
