/*
 * Shows the image at full opacity while the idol's karma is 80 or more and hides it otherwise.
 * Each physics step also rotates it by cos(time × angle) × speed degrees about z. The rotation
 * adds up from step to step, so the changing sign of the cosine swings it one way and then back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertIconController : MonoBehaviour {
	[SerializeField] GameObject gameManager;
	[SerializeField] GameObject idolObject;
	[SerializeField] StageController stageController;
	[SerializeField] Idol idol;
	[SerializeField] float speed;
	[SerializeField] float angle;
	[SerializeField] float time;

	void Update(){
		if (idol.karma >= 80) {
			GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
		} else {
			GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
		}
	}

	void FixedUpdate(){
		this.time += Time.deltaTime;
		this.transform.Rotate(0,0,Mathf.Cos(this.time * this.angle)* this.speed);
	}
}
