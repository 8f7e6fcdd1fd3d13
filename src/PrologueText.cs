/*
 * Runs the prologue. The text image scrolls upward until it passes endPoint.y, then fades out, and
 * then the black background fades before the tutorial and BGM start. Each fade step multiplies an
 * Image colour by addAlphaValue, whose alpha is 0.96. Start overrides the inspector values for the
 * sprites, end point, scroll rate and fade factor. The fades repeat because Update keeps
 * scheduling them through Invoke once the text has stopped.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エスケープした情報をアニメーションで表示するスクリプト
/// </summary>
public class PrologueText : MonoBehaviour
{
	//スクロールをとめる位置
	[SerializeField] Vector3 endPoint;

	//移動距離を計算し、medeiatrから受け取った移動倍率をかける
	[SerializeField] Vector3 scrollVelocity;

	//背景オブジェクト
	[SerializeField] GameObject backGround;

	//初回起動時キャンバス
	[SerializeField] GameObject firstTimeCanvas;

	//ゲームマネージャー
	[SerializeField] GameObject gameManagerObject;

	//名前入力キャンバス
	[SerializeField] GameObject nameInputCanvasObject;

	//スポーナー
	[SerializeField] GameObject spawnerObject;

	//黒背景のイメージ
	[SerializeField] Image backGroundImage;

	//backGroundの透明度を受け取る
	[SerializeField] Color addAlphaValue;

	//文章のイメージ
	[SerializeField] Image scrollTextImage;

	/// <summary>
	/// Supplies the PlayerPrefs key that SaveFirstTime writes.
	/// </summary>
	[SerializeField] StageController stageController;

	//medeiatorから受け取った移動倍率
	public float scrollMagnification;

	/// <summary>
	/// Compared against the flag passed to NameInputCompleted.
	/// </summary>
	[SerializeField] bool isNameInputCompleted;

	//InputPanelのDecisionsButtonObjのInputCompletedを受け取る、true = InputPanel表示
	[SerializeField] bool InputCompleted;

	//ゲームマネージャーのキャンバス
	[SerializeField] Canvas nameInputCanvas;

	[SerializeField] GameManager gameManager;

	[SerializeField] bool isPrologue;

	[SerializeField] Canvas tutorialCanvas;

	[SerializeField] TutorialImageController tutorialImageController;

	//プロローグの開始時に行う（背景や情報の設定）
	private void Start ()
	{     
		//プロローグの背景画像を読み込む
		backGroundImage.sprite = Resources.Load<Sprite>("Texture/BackGround/27");

		//プロローグの文章画像を読み込む
		scrollTextImage.sprite = Resources.Load<Sprite>("Texture/Prologue");

		//プロローグスクロールの終着点を設定する
		endPoint = new Vector3 (0, 4, 90);

		//scrollMagnificationの倍率を決める
		scrollMagnification = 0.2f; 

		//透明の実数値の用意
		addAlphaValue = new Color (1f, 1f, 1f, 0.96f);
	}

	//毎フレームに行う（文章の移動）
	private void Update ()
	{
		// Scrolls upward at scrollMagnification units per second, which is 0.2 after Start. A
		// position exactly at endPoint.y still takes this branch.
		if (this.transform.position.y <= endPoint.y) {

			scrollVelocity =	new Vector3 (0, Time.deltaTime * scrollMagnification, 0);

			//文章のポジションからスクロール速度を足し算していく
			this.transform.position += scrollVelocity;

		} else if (this.transform.position.y >= endPoint.y) {
		
			scrollVelocity = new Vector3 (0, 0, 0);

			// This runs on every frame in this state, so after the 5 second delay one fade step
			// lands per frame.
			Invoke ("ScrollTextImageAddAlpha", 5);

		}

	}

	//名前を入力し、入力を確定させたら
	private void NameInputCompleted (bool InputCompleted){

		// The fade is scheduled only when the passed flag equals isNameInputCompleted, whichever
		// value both hold.
		if (isNameInputCompleted == InputCompleted) {
		
			//入力が完了したらBackGroundAddAlphaメソッド
			Invoke("BackGroundAddAlpha",2);

		}

	}

	//背景の色を読み込み、透明度を上げるメソッド
	private void BackGroundAddAlpha(){

		//先ほど読み込んだ実数値を掛けていく
		backGroundImage.color *= addAlphaValue;

		//十分に透明になったら背景を消し、チュートリアルを表示
		if (backGroundImage.color.a <= 0.2f) {
			
			// Starting from alpha 1, a factor of 0.96 reaches 0.2 or below after 40 steps (0.96^40
			// ≈ 0.195). Multiplying by 0 then zeroes every channel.
			backGroundImage.color *= 0;

			tutorialCanvas.enabled = true;

			tutorialImageController.enabled = true;

			tutorialImageController.currentPage = 1;

			// The first-launch canvas is destroyed only after the tutorial canvas and controller
			// are enabled.
			Destroy(firstTimeCanvas);

			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM ("BGM1",0.5f);

		}
	}

	private void ScrollTextImageAddAlpha(){

		//先ほど読み込んだ実数値を掛けていく
		scrollTextImage.color *= addAlphaValue;

		//十分に透明になったら文章を消し、背景の透明化を始める
		if (scrollTextImage.color.a <= 0.2f) {

			scrollTextImage.color *= 0;
					
			// Once the text alpha is zero, every later call lands here again. Each one schedules
			// another background fade step 2 seconds later, so the background also fades one step
			// per frame.
			Invoke("BackGroundAddAlpha",2);

		}
	}

	/// <summary>
	/// Records the first startup by storing 1 under the key held in stageController.FIRST_STARTUP,
	/// then flushes PlayerPrefs to disk.
	/// </summary>
	private void SaveFirstTime (){

	PlayerPrefs.SetFloat (stageController.FIRST_STARTUP, 1f);
		PlayerPrefs.Save ();


	}
		
}
