/*
 * Keeps a per-second countdown of invincible mode going across app closes. It writes the remaining
 * seconds and the current time to PlayerPrefs, and on Start or resume it subtracts the wall-clock
 * seconds elapsed since that saved time. The countdown runs from 172800 seconds (48 hours) and is
 * copied to the Idol every frame. Start restores the saved state only when the Idol's invincible
 * flag is stored as 1, and always starts the one-second decrement loop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class InvincibleModeManager : MonoBehaviour {

	public int restInvincibleTime;
	public int invincibleTime;
	[SerializeField]
	private Idol idol;
	[SerializeField] private string CLOSED_TIME = "closedTime";

	void Awake(){
		// Set in Awake so that Start, which uses it both as the default and as the divisor,
		// already sees it, whatever value the inspector holds.
		invincibleTime = 60*60*48;
	}
	void Start () {
		if(PlayerPrefs.GetInt (idol.IS_INVINCIBLE_MODE,0) == 1) {
			// 無敵モード時間再設定
			AwakeRestInvincibleTimeDefine ();
		}
		RestInvincibleTimeDecrease ();
	}

	void Update () {
		UpdateDate ();
	}

	void AwakeRestInvincibleTimeDefine() {
		restInvincibleTime = PlayerPrefs.GetInt (idol.INVINCIBLE_TIME, invincibleTime);
		string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
		// A missing key falls back to the current time, which makes the elapsed gap about zero;
		// the stored string is written by DateTime.ToString and read back with the same culture.
		System.DateTime closeTime = System.DateTime.Parse (strCloseTime);
		System.TimeSpan timeSpan = System.DateTime.Now - closeTime;
		double restTime = timeSpan.TotalSeconds;
		// A gap of at least one full period ends the mode; for example, 180000 seconds elapsed
		// gives 1 period and a remainder of 7200.
		int pastedTimes = (int)restTime / invincibleTime;
		int pastedTime = (int)restTime % invincibleTime;
		if(pastedTimes > 0) {
			idol.isInvincibleMode = 0;
			PlayerPrefs.SetInt (idol.IS_INVINCIBLE_MODE, idol.isInvincibleMode);
			idol.UpdateFeverTicket (3);
		}
		// The remainder comes off the countdown whatever its size; at 0 or below Idol.Update ends
		// invincible mode.
		restInvincibleTime -= pastedTime;
	}

	void RestInvincibleTimeDecrease () {
		restInvincibleTime --;
		// Invoke finds the method by its name, so renaming it silently stops the one-second tick.
		Invoke ("RestInvincibleTimeDecrease", 1.0f);
	}

	void UpdateDate() {
		System.DateTime now = System.DateTime.Now;
		// While the Idol holds 3 or fewer fever tickets the countdown is pinned at full length, so
		// it only runs down above 3 tickets.
		if(idol.feverTicket <= 3) {
			restInvincibleTime = invincibleTime;
		}
		idol.restInvincibleTime = restInvincibleTime;
		// This runs every frame, unlike the focus handler, which saves only while the flag is 1,
		// so the saved close time is at most one frame old when the app goes away.
		PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
		PlayerPrefs.SetInt (idol.INVINCIBLE_TIME, restInvincibleTime);
	}

	void OnApplicationPause(bool pauseStatus) {
		if(PlayerPrefs.GetInt (idol.IS_INVINCIBLE_MODE,0) == 1) {
			if(!pauseStatus) {
				// 無敵モード時間再設定
				restInvincibleTime = PlayerPrefs.GetInt (idol.INVINCIBLE_TIME, invincibleTime);
				string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
				System.DateTime closeTime = System.DateTime.Parse (strCloseTime);
				System.TimeSpan timeSpan = System.DateTime.Now - closeTime;
				double restTime = timeSpan.TotalSeconds;
				int pastedTimes = (int)restTime / invincibleTime;
				int pastedTime = (int)restTime % invincibleTime;
				if(pastedTimes > 0) {
					idol.isInvincibleMode = 0;
					PlayerPrefs.SetInt (idol.IS_INVINCIBLE_MODE, idol.isInvincibleMode);
					idol.UpdateFeverTicket (3);
				}
				restInvincibleTime -= pastedTime;
			}
		}
	}

	void OnApplicationFocus(bool focusStatus) {
		if (PlayerPrefs.GetInt (idol.IS_INVINCIBLE_MODE, 0) == 1) {
			if (!focusStatus) {
				System.DateTime now = System.DateTime.Now;
				if (idol.feverTicket <= 3) {
					restInvincibleTime = invincibleTime;
				}
				idol.restInvincibleTime = restInvincibleTime;
				PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
				PlayerPrefs.SetInt (idol.INVINCIBLE_TIME, restInvincibleTime);
			}
		}
	}
}
