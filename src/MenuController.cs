using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu buttons of the main screen, and the karma caution window that GameManager opens.
/// </summary>
public class MenuController : MonoBehaviour {
	[SerializeField] private Idol idol;
	[SerializeField] private Canvas karmaCautionCanvas;

	public void CanvasEnableChangeTrue () {
		karmaCautionCanvas.enabled = true;
	}

	/// <summary>
	/// A talk costs one of the talk chances; with none left nothing happens.
	/// </summary>
	public void OnClickTalkButton () {
		if (idol.restTalkTimes > 0) {
			idol.UpdateRestTalkCount (-1);
			SceneManager.LoadScene ("Talk");
		}
	}

	public void OnClickDictionaryButton () {
		SceneManager.LoadScene ("Dictionary");
	}

	public void OnClickConfigButton () {
		SceneManager.LoadScene ("Config");
	}
}
