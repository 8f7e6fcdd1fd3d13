/*
 * Starts the move to the Main scene when the title button is clicked. It plays a sound, spawns a
 * blackout and a loading effect, and loads the scene in the background with activation held back.
 * The scene switches only when the LoadingColliderMove on ToJumpCollider calls SceneJump with
 * true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class StartButton : MonoBehaviour {
	[SerializeField] private AudioClip se;
	[SerializeField] private GameObject blackOut;
	[SerializeField] private GameObject loadingEffect;
	[SerializeField] private GameObject startButton;
	[SerializeField] private Image buttonImage;
	[SerializeField] private Canvas startImageCanvas;
	public AsyncOperation asyncOperation;

	// Use this for initialization
	void Start () {
		buttonImage.sprite = Resources.Load<Sprite>("Texture/BackGround/title");
	}

	public void OnClickStartButton(){
		GetComponent<AudioSource>().PlayOneShot(se);
		Instantiate(blackOut, transform.position, transform.rotation);
		StartCoroutine("LoadScene");
	}

	IEnumerator LoadScene () {
		// Disabling the Button keeps further clicks from starting a second load.
		GameObject.Find ("StartButton").GetComponent<Button> ().enabled = false;
		asyncOperation = SceneManager.LoadSceneAsync ("Main");
		// シーン遷移をしない
		asyncOperation.allowSceneActivation = false;
		// ローディング画面を表示
		Instantiate(Resources.Load("Prefabs/LoadingEFfect"),
			transform.position,
			transform.rotation);

		GameObject.Find("ToJumpCollider").GetComponent<LoadingColliderMove>().addCallback(new LoadingColliderMove.SceneLoadCallback(SceneJump));

		// シーンのロードが終わるまでループする
		while (!asyncOperation.isDone) {
			Debug.Log(asyncOperation.progress * 100 + "%");

			// 1フレーム後に再開
			yield return new WaitForSeconds(0f);
		}

	}
	private void SceneJump(bool isLoadFinished){
		// Passing false keeps the loaded scene waiting.
		asyncOperation.allowSceneActivation = isLoadFinished;
	}
}
