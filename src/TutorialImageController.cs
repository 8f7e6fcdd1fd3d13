/*
 * Runs a seven-page tutorial while stageController.isFirstTime is 0. Each frame it shows the
 * picture Texture/Tutorial/tuto plus the page number and lights that page's dot. Pages 1, 3, 4, 5
 * and 6 advance on any mouse or touch release. Page 2 waits for other code to raise the public
 * currentPage. Page 7 fades the picture out and then hands control to the name input. When
 * isFirstTime is 1 at start, the TutorialCanvas object is destroyed and this controller disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialImageController : MonoBehaviour {
	[SerializeField] Image filterImage;
	[SerializeField] Image pagePointImage1;
	[SerializeField] Image pagePointImage2;
	[SerializeField] Image pagePointImage3;
	[SerializeField] Image pagePointImage4;
	[SerializeField] Image pagePointImage5;
	[SerializeField] Image pagePointImage6;
	[SerializeField] int lastPage;
	public int currentPage;
	[SerializeField] SelectSpawner selectSpawner;
	[SerializeField] StageController stageController;
	[SerializeField] GameObject tutorialCanvasObject;
	[SerializeField] GameObject dammyMen;
	[SerializeField] Canvas mainCanvas;
	[SerializeField] Canvas nameInputCanvas;
	[SerializeField] Text dammyCoinText;
	[SerializeField] Text dammyCureentCoinText;
	[SerializeField] Image fillImage;
	[SerializeField] Idol idol;
	[SerializeField] InputFieldController inputFieldController;

	// Use this for initialization
	void Start () {
		// Disabling stops Update but does not end Start, so the sprite loads below still run.
		if (this.stageController.isFirstTime == 1) {
			this.enabled = false;
			Destroy (GameObject.Find ("TutorialCanvas"));
		}

		this.lastPage = 7;
		// Pages count from 1. The 0 set when the tutorial ends matches no case, so nothing is
		// drawn after that.
		this.currentPage = 1;
		this.filterImage.sprite = Resources.Load<Sprite>("Texture/Tutorial/tuto1");
		// All dots start off. Each page case turns its own dot on and the previous page's dot off.
		this.pagePointImage1.sprite = Resources.Load<Sprite>("Texture/Tutorial/PagePositionOff");
		this.pagePointImage2.sprite = Resources.Load<Sprite>("Texture/Tutorial/PagePositionOff");
		this.pagePointImage3.sprite = Resources.Load<Sprite>("Texture/Tutorial/PagePositionOff");
		this.pagePointImage4.sprite = Resources.Load<Sprite>("Texture/Tutorial/PagePositionOff");
		this.pagePointImage5.sprite = Resources.Load<Sprite>("Texture/Tutorial/PagePositionOff");
		this.pagePointImage6.sprite = Resources.Load<Sprite>("Texture/Tutorial/PagePositionOff");
	}

	// Update is called once per frame
	void Update () {
		// isFirstTime is read every frame, so the tutorial does nothing while it is not 0.
		if (this.stageController.isFirstTime == 0) {
			if (Input.GetMouseButtonUp (0)) {
				// Page 2 is left out so a tap anywhere can't skip it. Page 7 is left out because
				// it ends with its fade, not with a tap.
				if (currentPage == 1 || currentPage == 3 || currentPage == 4 || currentPage == 5 || currentPage == 6) {
					this.currentPage++;
				}
			}

			// The switch runs every frame, not only when the page changes, so each case reloads
			// its sprites from Resources every frame.
			switch (this.currentPage) {
			case 1:
                    this.pagePointImage1.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOn");
                    this.pagePointImage2.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOff");
				this.filterImage.sprite = Resources.Load<Sprite> ("Texture/Tutorial/tuto" + this.currentPage.ToString ());
				break;

			case 2:
                    // The dummy figure appears on page 2 and stays until the end of page 7
                    // destroys it.
                    this.dammyMen.SetActive(true);
                    this.pagePointImage1.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOff");
                    this.pagePointImage2.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOn");
                    this.filterImage.sprite = Resources.Load<Sprite> ("Texture/Tutorial/tuto" + this.currentPage.ToString ());
                    break;

			case 3:
                    // Page 3 shows 500 in both dummy coin texts and sets the bar half full.
                    this.dammyCoinText.text = "500";
                    this.dammyCureentCoinText.text = "500";
                    this.fillImage.fillAmount = 0.5f;
                    this.pagePointImage2.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOff");
                    this.pagePointImage3.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOn");
                    this.filterImage.sprite = Resources.Load<Sprite> ("Texture/Tutorial/tuto" + this.currentPage.ToString ());
                    break;

			case 4:
                    this.pagePointImage3.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOff");
                    this.pagePointImage4.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOn");
                    this.filterImage.sprite = Resources.Load<Sprite> ("Texture/Tutorial/tuto" + this.currentPage.ToString ());
                    break;

			case 5:
                    this.pagePointImage4.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOff");
                    this.pagePointImage5.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOn");
                    this.filterImage.sprite = Resources.Load<Sprite> ("Texture/Tutorial/tuto" + this.currentPage.ToString ());
                    break;

			case 6:
                    this.pagePointImage5.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOff");
                    this.pagePointImage6.sprite = Resources.Load<Sprite> ("Texture/Tutorial/PagePositionOn");
                    this.filterImage.sprite = Resources.Load<Sprite> ("Texture/Tutorial/tuto" + this.currentPage.ToString ());
                    break;

			case 7:
                    // Alpha is multiplied by 0.9 each frame, so from full opacity it first falls
                    // to 0.3 or below on the 12th frame (0.9^12 ≈ 0.28).
                    this.filterImage.color *= new Color (1f, 1f, 1f, 0.9f);
                    if (this.filterImage.color.a <= 0.3f) {
                        // The name input is enabled before this controller disables itself and
                        // removes the dummy figure.
                        this.nameInputCanvas.enabled = true;
                        this.inputFieldController.enabled = true;
                        this.enabled = false;
                        Destroy (this.dammyMen);
                        currentPage = 0;
                    }
                    break;
			}
		}
	}
}
