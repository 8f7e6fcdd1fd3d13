/*
 * Moves this object right by a fixed step on every physics tick and reacts to 2D trigger overlaps.
 * A collider not named FinishCollider gets a shine particle spawned at this position, then
 * StringJump and ReturnAlpha are called on its KarmaReleaseStringController. A FinishCollider is
 * matched by its root object's name to one effect clone. ChangeMoveState is then called on that
 * clone's four string controllers: Minus, SecondDigits, FirstDigits and Percent.
 */
using UnityEngine;

public class StringColliderMove: MonoBehaviour {

	[SerializeField] float velocity;

	[SerializeField] GameObject karmaReleaseEffectObject;

	//文字のbang!エフェクト
	[SerializeField] GameObject shineEffect;

	//文字がその場に止まる時間
	[SerializeField] float time;

	//文字が移動するスピード
	[SerializeField]float speed;

	//文字の初期位置を保存しておく
	[SerializeField]Vector3 rootPosition;

	void Start(){

		// Resources.Load returns a plain Object, so the loaded prefab is cast to GameObject. This
		// replaces any inspector value.
		shineEffect = (GameObject)Resources.Load("Particle/ShineEffect");

		rootPosition = this.transform.position;

		speed = 0.09f;
	
	}

	void FixedUpdate(){

		// The step is per tick and not scaled by time. At Unity's default 0.02 s fixed timestep,
		// 0.09 per tick is 4.5 units per second.
		this.transform.position += new Vector3 (speed,0,0);

	}
		

	/// <summary>
	/// Unity calls this when another 2D collider overlaps this trigger. col is the other object's
	/// collider.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D col){


		// Any collider other than FinishCollider must carry a KarmaReleaseStringController,
		// because both calls below go through GetComponent on it.
		if (col.name != "FinishCollider") {

			// The particle is spawned with this object's rotation and is not parented, so it stays
			// where the hit happened.
			Instantiate (shineEffect, this.transform.position, this.transform.rotation);

			//KarmaReleaseStringControllerスクリプトのStringJumpメソッドを呼び出す
			col.GetComponent<KarmaReleaseStringController> ().StringJump ();

			//KarmaReleaseStringControllerスクリプトのReturnAlphaメソッドを呼び出す
			col.GetComponent <KarmaReleaseStringController> ().ReturnAlpha ();


		} else if (col.transform.root.name == "KarmaReleaseEffect_5(Clone)") {

			// Reached only for FinishCollider. GameObject.Find looks the clone up again by name
			// instead of using col's root, so it resolves to whichever active object carries that
			// name. Each lookup walks a ColliderOf container down to the string object inside it.
			GameObject.Find ("KarmaReleaseEffect_5(Clone)").transform.FindChild ("ColliderOfMinus").transform.FindChild ("Minus").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_5(Clone)").transform.FindChild ("ColliderOfSecondDigits").transform.FindChild ("SecondDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_5(Clone)").transform.FindChild ("ColliderOfFirstDigits").transform.FindChild ("FirstDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_5(Clone)").transform.FindChild ("ColliderOfPercent").transform.FindChild ("Percent").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();


		} else if (col.transform.root.name == "KarmaReleaseEffect_15(Clone)") {

			// Same four ChangeMoveState calls as above, applied to the _15 effect clone.
			GameObject.Find ("KarmaReleaseEffect_15(Clone)").transform.FindChild ("ColliderOfMinus").transform.FindChild ("Minus").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_15(Clone)").transform.FindChild ("ColliderOfSecondDigits").transform.FindChild ("SecondDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_15(Clone)").transform.FindChild ("ColliderOfFirstDigits").transform.FindChild ("FirstDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_15(Clone)").transform.FindChild ("ColliderOfPercent").transform.FindChild ("Percent").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();


		} else if (col.transform.root.name == "KarmaReleaseEffect_30(Clone)") {

			// Same four calls again, for the _30 effect clone.
			GameObject.Find ("KarmaReleaseEffect_30(Clone)").transform.FindChild ("ColliderOfMinus").transform.FindChild ("Minus").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_30(Clone)").transform.FindChild ("ColliderOfSecondDigits").transform.FindChild ("SecondDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_30(Clone)").transform.FindChild ("ColliderOfFirstDigits").transform.FindChild ("FirstDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_30(Clone)").transform.FindChild ("ColliderOfPercent").transform.FindChild ("Percent").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();


		} else if (col.transform.root.name == "KarmaReleaseEffect_50(Clone)") {

			// Last branch, for the _50 clone. A FinishCollider under any other root name matches
			// no branch and nothing happens.
			GameObject.Find ("KarmaReleaseEffect_50(Clone)").transform.FindChild ("ColliderOfMinus").transform.FindChild ("Minus").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_50(Clone)").transform.FindChild ("ColliderOfSecondDigits").transform.FindChild ("SecondDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_50(Clone)").transform.FindChild ("ColliderOfFirstDigits").transform.FindChild ("FirstDigits").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

			GameObject.Find ("KarmaReleaseEffect_50(Clone)").transform.FindChild ("ColliderOfPercent").transform.FindChild ("Percent").gameObject.GetComponent<KarmaReleaseStringController> ().ChangeMoveState ();

		}

	}

}
