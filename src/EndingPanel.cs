/*
 * Fades the attached Image by keeping its starting RGB and lowering alpha by speed each frame. At
 * 0.004 per frame, alpha reaches zero after 250 frames.
 */
using UnityEngine;

public class EndingPanel : MonoBehaviour {
	private float red;
	private float green;
	private float blue;
	public float speed = 0.004f;
	private float alfa = 1.0f;
	// Use this for initialization
	void Start () {
		red = GetComponent<UnityEngine.UI.Image>().color.r;
		green = GetComponent<UnityEngine.UI.Image>().color.g;
		blue = GetComponent<UnityEngine.UI.Image>().color.b;

	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<UnityEngine.UI.Image>().color = new Color(red, green, blue, alfa);
		alfa -= speed;
	}
}
