using UnityEngine;
using UnityEngine.UI;

public class TutorialManController : MonoBehaviour {
	[SerializeField] SpriteRenderer mySprite;
	[SerializeField] bool isTouched;
	[SerializeField] TutorialImageController tutorialImageController;

	// Use this for initialization
	void Start () {
		this.tutorialImageController = GameObject.Find ("GameManager").GetComponent<TutorialImageController> ();
		this.isTouched = false;
		this.mySprite = GetComponent<SpriteRenderer> ();
		if (this.transform.name == "Dammy") {
			// The decoy gets a random sprite from 1 to 25, because the upper bound of the int
			// Random.Range is exclusive.
			this.mySprite.sprite = Resources.Load<Sprite> ("Texture/FundSource/" + Random.Range (1, 26).ToString ());
		} else {
			this.mySprite.sprite = Resources.Load<Sprite> ("Texture/FundSource/2");
		}
	}

	// Update is called once per frame
	void Update () {
		// Waits out the frame of the touch's own mouse-up, so TutorialImageController, whatever
		// its update order, can't take that mouse-up as a tap on page 3 as well.
		if (this.isTouched && !Input.GetMouseButtonUp (0)) {
			// Applied once, because isTouched is cleared in the same frame.
			this.mySprite.color *= 0.9f;
			Instantiate (Resources.Load ("Particle/VanishEffect"),
				this.transform.position,
				this.transform.rotation);
			Destroy (this.gameObject, 1f);
			this.isTouched = false;
			// Moves the tutorial controller from page 2 to page 3.
			this.tutorialImageController.currentPage++;
		}
	}

	void OnMouseUp(){
		// Only the real tutorial man, and only on page 2, reacts to a touch.
		if (this.transform.name == "TutorialMan" && this.tutorialImageController.currentPage == 2) {
			this.isTouched = true;
		}
	}
}
