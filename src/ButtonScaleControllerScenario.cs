/*
 * Grows the object's Y scale toward 1 while isScaleUp is set, and shrinks it twice as fast while
 * isScaleDown is set. The object deactivates itself once Y falls below 0.2.
 */
using UnityEngine;

public class ButtonScaleControllerScenario : MonoBehaviour {
	public bool isScaleUp;
	public bool isScaleDown;

	float seed = 2;
	float scaleUp = 0.2f;

	// Use this for initialization
	void Start () {
		isScaleUp = false;
		isScaleDown = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isScaleUp) {
			if (this.transform.localScale.y < 1) {
				scaleUp += seed * Time.deltaTime;
				this.transform.localScale = new Vector3 (1,scaleUp,1);
			}
		}
		if (isScaleDown) {
			if (this.transform.localScale.y > 0) {
				// Shrinks at 4 units per second. If both flags are set, the net change is 2 units
				// per second downward.
				scaleUp -= seed*2 * Time.deltaTime;
				this.transform.localScale = new Vector3 (1,scaleUp,1);

				if (this.transform.localScale.y < 0.2f) {
					this.gameObject.SetActive (false);
				}
			}
		}
	}
}
