/*
 * Enlarges the object while the pointer is over it and spawns a ring particle, loaded from
 * Resources at start, when the mouse is released on it. Both rely on Unity mouse events, which
 * need a collider on the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEffect : MonoBehaviour {

	[SerializeField] GameObject tapEffect;
	[SerializeField] Button fefefe;

	// Use this for initialization
	void Start () {
		this.tapEffect = (GameObject)Resources.Load ("Particle/RingEffect");
	}

	// Update is called once per frame
	void Update () {
	}

	void OnMouseOver(){
		Debug.Log ("a");
		// OnMouseOver runs every frame the pointer stays over the object, so the scale grows by
		// 30% per frame until it is clamped at 2.
		this.transform.localScale *= 1.3f;
		if(this.transform.localScale.x >= 2f)
		{
			this.transform.localScale = new Vector3 (2f, 2f, 2f);
		}
	}

	void OnMouseUp(){
		Debug.Log ("a");
		Object.Instantiate (this.tapEffect,
			this.transform.position,
			this.transform.rotation);
	}
}
