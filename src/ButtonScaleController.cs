using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens a window by growing its scale to 1, and closes it by shrinking its height and then
/// disabling its Canvas, so the window can open again.
/// </summary>
public class ButtonScaleController : MonoBehaviour {
	public bool isScaleUp;
	public bool isScaleDown;
	[SerializeField] private float speed = 2f;

	void Update () {
		if (isScaleUp) {
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3 (Grow (scale.x), Grow (scale.y), Grow (scale.z));
		}
		if (isScaleDown) {
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3 (scale.x, scale.y - speed * 2 * Time.deltaTime, scale.z);
			if (transform.localScale.y < 0.1f) {
				isScaleDown = false;
				GetComponentInParent<Canvas> ().enabled = false;
			}
		}
	}

	private float Grow (float value) {
		return Mathf.Clamp01 (value + speed * Time.deltaTime);
	}
}
