/*
 * Keeps a countdown, in seconds, to the next fever ticket and restores it at start and on resume
 * from PlayerPrefs. It also credits the idol with the tickets earned while the app was closed.
 * Each ticket takes recoveryTimePerTicket (28800) seconds, and a self-repeating Invoke lowers the
 * countdown once a second. Every frame the countdown and the current time are saved. On pause or
 * destroy the same values are saved, and an Android local notification is scheduled for when the
 * held tickets would reach maxTicket.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TicketTimeManager : MonoBehaviour {
	[SerializeField] private GameObject idolObject;
	[SerializeField] private GameObject spawnerObject;
	[SerializeField] private Idol idol;
	[SerializeField] private SelectSpawner selectSpawner;
	[SerializeField] public int restTicketTime;
	[SerializeField] public int recoveryTimePerTicket;
	[SerializeField] public int maxTicket;
	[SerializeField] private LocalPushIOS localPushIOS;
	[SerializeField] private int isStopNotification;
	[SerializeField] private string CLOSED_TIME = "closedTime";
	[SerializeField] private static string JAVA_CLASS_NAME = "com.example.androidlocalpush.localNotification";
	[SerializeField] private static string JAVA_METHOD_NAME = "sendNotification";

	void Awake(){
		// This is set in Awake so the value is already in place when Start's restore uses it as a
		// default and a divisor.
		this.recoveryTimePerTicket = 28800;
	}

	// Use this for initialization
	void Start () {
		this.maxTicket = 3;

			// The restore runs before the countdown starts. TicketDecrease reschedules itself, so
			// this single call keeps it going.
			this.AwakeTicketDefine ();
		this.TicketDecrease ();

		this.isStopNotification = PlayerPrefs.GetInt("isStopNotification",1);
	}

	// Update is called once per frame
	void Update () {
		this.UpdateDate ();
	}

	void AwakeTicketDefine(){
		// With no saved countdown, a full period is assumed. With no saved closing time, the
		// current time is used, which gives zero elapsed seconds.
		this.restTicketTime = PlayerPrefs.GetInt (this.idol.REST_TICKET_ADD_TIME, recoveryTimePerTicket);


		string closedTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString());
		System.DateTime dt = System.DateTime.Parse (closedTime);
		TimeSpan ts = (System.DateTime.Now - dt);
		double tsTotalSeconds = ts.TotalSeconds;

		// For example, 30000 elapsed seconds give 1 ticket and 1200 leftover seconds. A saved
		// countdown of 1000 is below 1200, so a second ticket is added and the countdown becomes
		// 28800 + 1000 - 1200 = 28600.
		int recoveryTicket = (int)tsTotalSeconds / recoveryTimePerTicket;
		int decreaseTime = (int)tsTotalSeconds % recoveryTimePerTicket;

		this.idol.UpdateFeverTicket (recoveryTicket);
		if (this.restTicketTime >= decreaseTime) {
			this.restTicketTime -= decreaseTime;
		} else {
			this.idol.UpdateFeverTicket (1);
			this.restTicketTime = recoveryTimePerTicket + this.restTicketTime - decreaseTime;
		}

		if (this.maxTicket < recoveryTicket) {
			recoveryTicket = this.maxTicket;
			decreaseTime = 0;
		}
	}

	void TicketDecrease(){
		this.restTicketTime--;
		Invoke ("TicketDecrease", 1f);
	}

	void UpdateDate(){
		System.DateTime dt = System.DateTime.Now;

		this.idol.restTicketAddTime = this.restTicketTime;

		// While more than 2 tickets are held, the countdown is reset to a full period every frame,
		// so it only runs down with 2 or fewer.
		if (idol.feverTicket > 2) {
			restTicketTime = recoveryTimePerTicket;	
		}

		// DateTime.ToString and DateTime.Parse both use the current culture's format.
		PlayerPrefs.SetString(CLOSED_TIME ,dt.ToString());
		PlayerPrefs.SetInt (this.idol.REST_TICKET_ADD_TIME, restTicketTime);
	}


	void OnApplicationPause(bool pauseStatus){
		if (pauseStatus == true) {
			System.DateTime dt = System.DateTime.Now;
			this.idol.restTicketAddTime = this.restTicketTime;

			if (idol.feverTicket > 2) {
				restTicketTime = recoveryTimePerTicket;
			}

			PlayerPrefs.SetString (CLOSED_TIME, dt.ToString ());
			PlayerPrefs.SetInt (this.idol.REST_TICKET_ADD_TIME, restTicketTime);

			// isStopNotification defaults to 1 when unsaved, so the notification is sent unless
			// that key holds another value.
			if (idol.feverTicket < 3 && isStopNotification == 1) {
				using (AndroidJavaClass jc = new AndroidJavaClass (JAVA_CLASS_NAME)) {
					// The delay is the current countdown plus a full period for each further
					// missing ticket. For example, with 1 ticket held and 100 seconds left, the
					// delay is 100 + (3 - 1 - 1) × 28800 = 28900 seconds.
					jc.CallStatic (JAVA_METHOD_NAME, "Liveの準備ができてるよ！", restTicketTime + (maxTicket - idol.feverTicket - 1) * recoveryTimePerTicket, 2);
				}
			}
		} else {
			// On resume, the same restore as at start runs.
			this.restTicketTime = PlayerPrefs.GetInt (this.idol.REST_TICKET_ADD_TIME, recoveryTimePerTicket);


			string closedTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString());
			System.DateTime dt = System.DateTime.Parse (closedTime);
			TimeSpan ts = (System.DateTime.Now - dt);
			double tsTotalSeconds = ts.TotalSeconds;

			int recoveryTicket = (int)tsTotalSeconds / recoveryTimePerTicket;
			int decreaseTime = (int)tsTotalSeconds % recoveryTimePerTicket;

			this.idol.UpdateFeverTicket (recoveryTicket);
			if (this.restTicketTime >= decreaseTime) {
				this.restTicketTime -= decreaseTime;
			} else {
				this.idol.UpdateFeverTicket (1);
				this.restTicketTime = recoveryTimePerTicket + this.restTicketTime - decreaseTime;
			}

			if (this.maxTicket < recoveryTicket) {
				recoveryTicket = this.maxTicket;
				decreaseTime = 0;
			}
		}
	}

	void OnDestroy(){
		// Destroying the object saves the state and schedules the notification just as pausing
		// does.
		OnApplicationPause (true);
	}
}
