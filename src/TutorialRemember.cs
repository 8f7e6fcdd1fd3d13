/*
 * Steps through a picture tutorial, one page per mouse or touch release, once
 * OnClickTutorialButton has started it. Each release with a page below 7 hides the main canvas,
 * spawns a TutorialImageObject prefab 5 units to the right of this object, and queues the next
 * page. After page 6 the main canvas is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialRemember : MonoBehaviour {
	public bool isTutorialMode;
	public int currentPage;
	public int nextPage;
	[SerializeField] Button tutorialStartButton;
	[SerializeField] GameObject tutorialImageObject;
	[SerializeField] SpriteRenderer tutorialImage;
	[SerializeField] Canvas mainCanvas;

	// Use this for initialization
	void Start () {
		this.currentPage = 0;
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonUp (0)) {
			// When nextPage is 0, a release spawns nothing. isTutorialMode is cleared after every
			// release and set again from currentPage on the next one.
			this.currentPage = this.nextPage;
			if (this.currentPage > 0) {
				this.isTutorialMode = true;
			}
			if (this.isTutorialMode && this.currentPage < 7) {
				this.mainCanvas.enabled = false;
				Instantiate (Resources.Load ("Prefabs/TutorialImageObject"), transform.position + new Vector3 (5f, 0, 0), transform.rotation);
				this.nextPage = this.currentPage;
				this.nextPage++;
			}
			this.isTutorialMode = false;
		} 
		if (this.currentPage > 6) {
			this.mainCanvas.enabled = true;
		}
	}

	public void OnClickTutorialButton(){
		// The button sets both the current page and the queued page to 1, so the first release
		// afterward spawns page 1's image and queues page 2.
		this.currentPage = 0;
		this.currentPage++;
		this.nextPage = 1;
		this.isTutorialMode = true;
	}
}
