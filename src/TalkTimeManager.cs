/*
 * Counts down the seconds until the Idol recovers one talk, 28800 seconds (8 hours) each, up to 3.
 * On Start and on resume it credits one talk per full period since the saved close time through
 * Idol.UpdateRestTalkCount, then subtracts the remainder from the timer. Every frame it saves the
 * timer and the close time. On pause or destroy it saves them and, if enabled, schedules one
 * Android notification for when all talks will be back.
 */
using UnityEngine;

public class TalkTimeManager : MonoBehaviour {

	[SerializeField]
	private GameObject idolObject;
	[SerializeField]
	private GameObject spawnerObject;
	[SerializeField]
	private Idol idol;
	[SerializeField]
	private SelectSpawner selectSpawner;
	[SerializeField]
	public int restTalkTime;
	[SerializeField]
	public int recoveryTimePerTalk;
	[SerializeField]
	public int maxTalk;
	[SerializeField]
	private LocalPushIOS localPushIOS;
	[SerializeField] private string CLOSED_TIME = "closedTime";
	[SerializeField] private static string JAVA_CLASS_NAME = "com.example.androidlocalpush.localNotification";	// 通知の送信を行うJavaクラス名
	[SerializeField] private static string JAVA_METHOD_NAME = "sendNotification";	// 通知の送信を行うJavaのメソッド名
	[SerializeField]
	private int isStopNotification;

	void Awake() {
		// Set in Awake because AwakeTalkDefine, run from Start, divides by it.
		recoveryTimePerTalk = 60*60*8;
	}
	void Start () {
		maxTalk = 3;
		AwakeTalkDefine ();
		TalkDecrease ();
		// Setting画面で通知停止有無を判断するために
		isStopNotification = PlayerPrefs.GetInt ("isStopNotification",1);
	}

	void Update () {
		UpdateDate ();
	}

	void AwakeTalkDefine() {
		restTalkTime = PlayerPrefs.GetInt (idol.REST_TALK_ADD_TIME, recoveryTimePerTalk);
		string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
		System.DateTime closeTime = System.DateTime.Parse (strCloseTime);
		System.TimeSpan timeSpan = System.DateTime.Now - closeTime;
		double restTime = timeSpan.TotalSeconds;
		// For example, 30000 seconds away give 1 talk and a remainder of 1200.
		int addTimes = (int)restTime / recoveryTimePerTalk;
		int addTime = (int)restTime % recoveryTimePerTalk; 
		idol.UpdateRestTalkCount (addTimes);
		// If the remainder exceeds the saved timer, one more talk was earned; a saved 100 against
		// 1200 gives one extra talk and a timer of 28800 + 100 - 1200 = 27700.
		if (restTalkTime >= addTime) {
			restTalkTime -= addTime;
		} else {
			idol.UpdateRestTalkCount (1);
			restTalkTime = recoveryTimePerTalk + restTalkTime - addTime;
		}
		if (maxTalk < addTimes) {
			addTimes = maxTalk;
			addTime = 0;
		}
	}

	void TalkDecrease () {
		restTalkTime--;
		Invoke ("TalkDecrease", 1.0f);
	}

	void UpdateDate() {
		System.DateTime now = System.DateTime.Now;
		idol.restTalkAddTime = restTalkTime;
		// With 3 or more talks the timer is held at a full period, so it only runs while a talk is
		// missing.
		if (idol.restTalkTimes > 2) {
			restTalkTime = recoveryTimePerTalk;
		}
		if (idol.restTalkTimes < 3 && isStopNotification == 1) {
		} 
		PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
		PlayerPrefs.SetInt (idol.REST_TALK_ADD_TIME, restTalkTime);
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			// アプリケーションを閉じた時
			System.DateTime now = System.DateTime.Now;
			idol.restTalkAddTime = restTalkTime;
			if (idol.restTalkTimes > 2) {
				restTalkTime = recoveryTimePerTalk;
			}
			PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
			PlayerPrefs.SetInt (idol.REST_TALK_ADD_TIME, restTalkTime);
			// 設定によるローカル通知設定
			if (idol.restTalkTimes < 3 && isStopNotification == 1) {
				/*============== Android下用プッシュ通知========================*/
				using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
					// The delay is the current timer plus one full period for each further talk
					// still missing; for example, 1 talk left and 1000 seconds on the timer give
					// 1000 + (3 - 1 - 1) * 28800 = 29800.
					plugin.CallStatic (JAVA_METHOD_NAME,"お話の準備ができてるよ！", restTalkTime + (maxTalk - idol.restTalkTimes - 1) * recoveryTimePerTalk , 1);
				}
			}
		} else {
			// アプリをアクティブにした時
			restTalkTime = PlayerPrefs.GetInt (idol.REST_TALK_ADD_TIME, recoveryTimePerTalk);
			// Resume repeats the AwakeTalkDefine restore, so changes to the catch-up rule must be
			// made in both places.
			string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
			System.DateTime closeTime = System.DateTime.Parse (strCloseTime);
			System.TimeSpan timeSpan = System.DateTime.Now - closeTime;
			double restTime = timeSpan.TotalSeconds;
			int addTimes = (int)restTime / recoveryTimePerTalk;
			int addTime = (int)restTime % recoveryTimePerTalk;
			idol.UpdateRestTalkCount (addTimes);
			if (restTalkTime >= addTime) {
				restTalkTime -= addTime;
			} else {
				idol.UpdateRestTalkCount (1);
				restTalkTime = recoveryTimePerTalk + restTalkTime - addTime;
			}
			if (maxTalk < addTimes) {
				addTimes = maxTalk;
				addTime = 0;
			}
		}
	}

	void OnDestroy() {
		// Destroying the object takes the pause path, so the timer is saved and the notification
		// is scheduled.
		OnApplicationPause(true);
	}
}
