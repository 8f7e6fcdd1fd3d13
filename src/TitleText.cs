/*
 * Blinks a UI text by shifting its alpha by 0.02 each frame. It fades out during even whole
 * seconds and fades in during odd ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleText : MonoBehaviour {
	[SerializeField] private float time;
	[SerializeField] private float alphaValue;

	// Use this for initialization
	void Start () {
		this.time = 0f;
		alphaValue = 0.02f;
	}

	// Update is called once per frame
	void Update () {
		this.time += Time.deltaTime;

		// At time 2.5, (int)2.5 % 2 is 0, so the text fades out. At 3.5, the float remainder 1.5
		// makes it fade in.
		if ((int)time % 2 < 1) {
			this.AlphaDecrement ();
		} else if (time % 2 >= 1) {
			this.AlphaIncrease ();
		}


	}

	void AlphaIncrease(){
		Text renderer = GetComponent<Text>();
		renderer.color += new Color(0, 0, 0, this.alphaValue);
	}

	void AlphaDecrement(){
		Text renderer = GetComponent<Text>();
		renderer.color -= new Color(0, 0, 0, this.alphaValue);
	}
}
