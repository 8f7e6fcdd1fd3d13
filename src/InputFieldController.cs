/*
 * Runs the first-launch name-entry window. It fades the background in, stores the typed idol name,
 * and on closing it starts the game. Closing enables the spawner and main canvas, destroys the
 * intro canvases after delays, grants starting money and marks the first startup as done. Update
 * then fades the background and texts out.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldController : MonoBehaviour
{
	[SerializeField]
	private GameObject idolObject;
	[SerializeField]
	private GameObject nameInputCanvas;
	[SerializeField]
	private GameObject spawnerObject;
	[SerializeField]
	private GameObject firstTimeCanvasObject;
	[SerializeField]
	private GameObject tutorialCanvasObject;

	[SerializeField]
	private Idol idol;
	
	[SerializeField]
	private NameInputCompletedCallback nameInputCompletedCallback;

	[SerializeField]
	private SelectSpawner spawner;

	[SerializeField]
	private Text nameText;
	[SerializeField]
	private Text noticeText;
	[SerializeField]
	private Text warningText;
	[SerializeField]
	private StageController stageController;
	[SerializeField]
	private Image backGround;
	[SerializeField]
	private Image blackBackGround;

	[SerializeField]
	private bool isClosingWindow;
	[SerializeField]
	private Canvas mainCanvas;


	void Start()
	{
		backGround.sprite=Resources.Load<Sprite>("Texture/BackGround/bg_start_name@2x");
		backGround.color=new Color(1,1,1,0.1f);
		isClosingWindow=false;
	}

	void Update()
	{
		if(backGround.color.a<1 && !isClosingWindow)
		{
			// Starting from alpha 0.1, growth of ×1.1 per frame takes 25 frames to reach 1,
			// because 0.1 × 1.1^25 ≈ 1.08.
			backGround.color *=new Color(1,1,1,1.1f);
		}
		if(isClosingWindow==true)
		{

			// The fade-out keeps going every frame until the canvas is destroyed one second after
			// closing.
			backGround.color *=new Color(1,1,1,0.9f);
			nameText.color *=new Color(1,1,1,0.9f);
			noticeText.color *=new Color(1,1,1,0.9f);
			warningText.color *=new Color(1,1,1,0.9f);
		}
	}

	public void GetName(string idolName)
	{
		idolName=idolName.Trim();
		// A blank or whitespace-only name removes the stored key, so Idol falls back to its
		// default name on the next load.
		if(0==idolName.Length)
		{

			PlayerPrefs.DeleteKey(idol.IDLE_NAME);
		}else
		{
			PlayerPrefs.SetString(idol.IDLE_NAME,idolName);
		}

	}
	public void UpdateText(string name)
	{
		nameText.text =name;
	}

	public void CloseWindow()
	{
		spawner.enabled=true;
		Destroy(firstTimeCanvasObject,0.5f);
		Destroy(tutorialCanvasObject,0.5f);
		mainCanvas.enabled=true;
		Destroy(nameInputCanvas,1.0f);
		// Starting money goes through the round multiplier, so it is 500 only at ×1.
		idol.UpdateMoney(500);
		idol.UpdateCurrentMoney(500);
		SaveFirstTime();

		Instantiate(Resources.Load("Particle/SceneChangeEffectFlash"),transform.position,transform.rotation);
		// The background is reset to opaque so that the fade-out begins from full alpha.
		backGround.color=new Color(1,1,1,1);
		blackBackGround.enabled=false;
		spawner.UpdateManNumber(1);
		isClosingWindow=true;

	}
	public void AddCallback(NameInputCompletedCallback callback)
	{
		// Delegates combine, so each registered callback is kept.
		nameInputCompletedCallback +=callback;
	}

	public void SaveFirstTime()
	{
		PlayerPrefs.SetFloat(stageController.FIRST_STARTUP,1);
		PlayerPrefs.Save();
	}

	public void UpdateNameWindowClose()
	{
		Destroy(nameInputCanvas,1.0f);
		isClosingWindow=true;
	}

	[SerializeField]
	public delegate void NameInputCompletedCallback(bool isnameInputCompleted);
}
