/*
 * Slides a pop-up panel in from the left and off to the right once isGotNewMan is set by other
 * code. Otherwise it parks the panel at x = -12. The panel's current x chooses whether the speed
 * factor axisValue rises or falls.
 */
using UnityEngine;
using UnityEngine.UI;

public class GotNewManController : MonoBehaviour {
	[SerializeField] private float axisValue;
	[SerializeField] private float baseSpeed;
	[SerializeField] private float moveDistance;
	public bool isGotNewMan;
	[SerializeField] private Vector3 basePosition;
	[SerializeField] private Image flameImage;
	// Use this for initialization
	void Start () {
		this.flameImage.sprite = Resources.Load<Sprite>("Texture/WindowUI/bg_select@2x");
		this.basePosition = transform.position;
		this.isGotNewMan = false;
		axisValue = 0f;
		baseSpeed = 50f;
		transform.position = new Vector3 (-12f, transform.position.y, transform.position.z);
	}


	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){
		if (this.isGotNewMan) {
			this.PopUpMove ();
		} else {
			this.transform.position = new Vector3 (
				-12f, 
				this.basePosition.y, 
				this.basePosition.z);
		}
	}

	private void PopUpMove(){
		// Left of -6, and between 1 and 8, the factor ramps up toward 1. Between -6 and 1 it
		// decays toward 0.01, so the panel slows near the middle but never stops.
		if (this.transform.position.x < -6f) {
			axisValue += Time.deltaTime;
			if(axisValue >= 1f){
				axisValue = 1f;
			}
		} else if (this.transform.position.x > 1f && this.transform.position.x < 8f) {
			axisValue += Time.deltaTime;
			if(axisValue >= 1f){
				axisValue = 1f;
			}
		} else if (this.transform.position.x >= 8f) {
			// Reaching x = 8 clears the flag and resets the factor, so the next step snaps the
			// panel back to -12.
			this.isGotNewMan = false;
			this.axisValue = 0f;
		} else {
			axisValue -= Time.deltaTime;
			if(axisValue <= 0.01f){
				axisValue = 0.01f;
			}
		}

		this.moveDistance = axisValue * baseSpeed * Time.deltaTime;
		// At full factor the panel moves 50 units per second.
		transform.Translate (new Vector3 (axisValue * baseSpeed * Time.deltaTime, 0, 0));
	}
}
