/*
 * Counts down seconds until the next man spawns, 5 seconds per man, and credits the men earned
 * while the app was closed. On Start, and on resume once the "isFirst" key exists, it divides the
 * seconds since the saved close time by the period and hands the whole count to SelectSpawner
 * after a 0.5-second wait. While the "Main" scene is active it saves the timer and close time
 * every frame. When focus is lost it saves again and, if enabled, schedules Android local
 * notifications chosen by the time of day. With the default key, the close time is shared with the
 * other managers, so a restore reads whichever one wrote last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ManSpawnTimeManager : MonoBehaviour {

	[SerializeField]
	private GameObject idolObject;
	[SerializeField]
	private GameObject spawnerObject;
	[SerializeField]
	private Idol idol;
	[SerializeField]
	private SelectSpawner selectSpawner;
	[SerializeField]
	public int restSpawnTime;
	[SerializeField]
	private string CLOSED_TIME = "closedTime";
	[SerializeField]
	public int noticeNoonHour;
	[SerializeField]
	public int noticeNoonMinute;
	[SerializeField]
	public int noticeNightHour;
	[SerializeField]
	public int noticeNightMinute;
	[SerializeField]
	public int spanDay;
	[SerializeField]
	public int spanWeek;
	[SerializeField]
	public int spawnTimePerMan;
	[SerializeField]
	public int maxMen;
	[SerializeField]
	private LocalPushIOS localPushIOS;
	/// <summary>
	/// Unity does not serialize static fields, so these names cannot be changed from the inspector
	/// despite the attribute.
	/// </summary>
	[SerializeField] private static string JAVA_CLASS_NAME = "com.example.androidlocalpush.localNotification";	// 通知の送信を行うJavaクラス名
	[SerializeField] private static string JAVA_METHOD_NAME = "sendNotification";	// 通知の送信を行うJavaのメソッド名
	[SerializeField] private static string JAVA_METHOD_NAME2 = "getPendingIntent";
	[SerializeField]
	private int isStopNotification;

	void Awake(){
		// Set in Awake because AwakeManDefine, run from Start, divides by it; a zero here would
		// throw on the division.
		spawnTimePerMan = 5;
	}
	void Start () {
		noticeNoonHour = 11; // 12時間の昼夜どっちかの時にプッシュ通知
		noticeNoonMinute = 30;
		noticeNightHour = 22;
		noticeNightMinute = 30;
		spanDay = 1;
		spanWeek = 7;
		// Must be set before AwakeManDefine below, which reads it to cap the catch-up.
		maxMen = 14;
		AwakeManDefine();
		ManDecrease ();
		// Setting画面で通知停止有無を判断するために
		isStopNotification = PlayerPrefs.GetInt ("isStopNotification",1);
	}
	void Update () {
		// メインゲームで動作中に「タイム切れ通知」の通知が来ないように
		Scene scene = SceneManager.GetActiveScene();
		if(scene.name == "Main") {
			// メインゲーム動作中のみ
			UpdateDate();
		}
	}

	void AwakeManDefine() {
		// A missing key starts a fresh 5-second period.
		restSpawnTime = PlayerPrefs.GetInt (selectSpawner.REST_SPAWN_TIME, spawnTimePerMan);
		string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
		System.DateTime closeTime = System.DateTime.Parse (strCloseTime);
		System.TimeSpan timeSpan = System.DateTime.Now - closeTime;
		double restTime = timeSpan.TotalSeconds;
		// For example, a saved timer of 3 and 23 seconds away give 4 men and a remainder of 3, so
		// the timer drops to 0 and SetMan receives 4.
		int addTimes = (int)restTime / spawnTimePerMan;
		int addTime = (int)restTime % spawnTimePerMan;
		// More than 14 periods away drops only the remainder, so the timer keeps its saved value;
		// the man count itself is passed on as computed.
		if (maxMen < addTimes) {
			addTime = 0;
		}
		if (restSpawnTime >= addTime) {
			restSpawnTime -= addTime;
		} else {
			// When the remainder exceeds the saved timer, one more man was earned and it wraps
			// into the next period, e.g. 2 left and 3 elapsed gives 5 + 2 - 3 = 4.
			addTimes++;
			restSpawnTime = spawnTimePerMan + restSpawnTime - addTime;
		}
		// The count is applied after a 0.5-second wait through SetMan rather than in this frame.
		StartCoroutine (SetMan (0.5f, addTimes));
	}

	void ManDecrease () {
		restSpawnTime--;
		Invoke ("ManDecrease", 1f);
	}

	void UpdateDate() {
		System.DateTime now = System.DateTime.Now;
		// The spawner gets the timer before any reset below, so on a reset frame it still sees the
		// old value.
		selectSpawner.spawnInterval = restSpawnTime;
		// With nothing left to spawn, the timer is held at a full period instead of counting down.
		if (selectSpawner.restSpawnNumber <= 0) {
			restSpawnTime = spawnTimePerMan;
		}
		PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
		PlayerPrefs.SetInt (selectSpawner.REST_SPAWN_TIME, restSpawnTime);
	}

	void OnApplicationPause(bool pauseStatus) {
		// 設定によるローカル通知設定
		if(pauseStatus) {
			// アプリケーションを閉じた時
			System.DateTime now = System.DateTime.Now;
			// Same save as UpdateDate, done here so it also happens outside the "Main" scene.
			selectSpawner.spawnInterval = restSpawnTime;
			if (selectSpawner.restSpawnNumber <= 0) {
				restSpawnTime = spawnTimePerMan;
			}
			PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
			PlayerPrefs.SetInt (selectSpawner.REST_SPAWN_TIME, restSpawnTime);
			if (selectSpawner.restSpawnNumber > 0 && isStopNotification == 1) {
			}
		} else {
			// Without this key the resume restore is skipped and the timer continues from its
			// in-memory value.
			if (PlayerPrefs.HasKey ("isFirst")) {
				// 下記初期起動時以外の場合
				restSpawnTime = PlayerPrefs.GetInt (selectSpawner.REST_SPAWN_TIME, spawnTimePerMan);
				string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
				System.DateTime closeTime = System.DateTime.Parse (strCloseTime);
				System.TimeSpan timeSpan = System.DateTime.Now - closeTime;
				double restTime = timeSpan.TotalSeconds;
				int addTimes = (int)restTime / spawnTimePerMan;
				int addTime = (int)restTime % spawnTimePerMan;
				if (maxMen < addTimes) {
					addTime = 0;
				}
				if (restSpawnTime >= addTime) {
					restSpawnTime -= addTime;
				} else {
					addTimes++;
					restSpawnTime = spawnTimePerMan + restSpawnTime - addTime;
				}
				StartCoroutine (SetMan (0.5f, addTimes));
			}
		}
	}

	void OnApplicationFocus(bool focusStatus) {
		// 「タイム切れ」通知のためにアプリ優先に遷移時に通知
		if(!focusStatus) {
			// CLOSED_TIME is written just before the notification methods read it, so their
			// offsets are measured from about now.
			System.DateTime now = System.DateTime.Now;
			selectSpawner.spawnInterval = restSpawnTime;
			if (selectSpawner.restSpawnNumber <= 0) {
				restSpawnTime = spawnTimePerMan;
			}
			PlayerPrefs.SetString (CLOSED_TIME, now.ToString ());
			PlayerPrefs.SetInt (selectSpawner.REST_SPAWN_TIME, restSpawnTime);
			// 設定によるローカル通知設定
			if (isStopNotification == 1) {
				// Scheduling happens only when the stored setting is 1, which is also its value
				// when the key is absent.
				System.DateTime presentTime = System.DateTime.Now;
				// With the default 11:30 and 22:30, the three branches split the day with no
				// overlap: before 11:30 uses Morning, 11:30 to 22:29 uses Noon, and 22:30 onward
				// uses Night; for example, 14:05 falls only in the Noon window.
				if (presentTime.Hour < noticeNoonHour) {
					MorningTimeZoneNotification ();
				} else if(presentTime.Hour == noticeNoonHour) {
					if (presentTime.Minute < noticeNoonMinute) {
						MorningTimeZoneNotification ();
					}
				} 

				if (presentTime.Hour > noticeNoonHour && presentTime.Hour < noticeNightHour) {
					NoonTimeZoneNotification ();
				} else if(presentTime.Hour == noticeNoonHour) {
					if (presentTime.Minute >= noticeNoonMinute) {
						NoonTimeZoneNotification();
					}
				} else if(presentTime.Hour == noticeNightHour) {
					if(presentTime.Minute < noticeNightMinute) {
						NoonTimeZoneNotification();
					}
				}

				if (presentTime.Hour > noticeNightHour) {
					NightTimeZoneNotification ();
				} else if(presentTime.Hour == noticeNightHour) {
					if (presentTime.Minute >= noticeNightMinute) {
						NightTimeZoneNotification();
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores a full period without touching PlayerPrefs; the next save writes it.
	/// </summary>
	public void ResetSpawnTime() {
		restSpawnTime = spawnTimePerMan;
	}

	void OnDestroy() {
		// PlayerPref更新
		UpdateDate();
		// Saves regardless of scene, then reuses the focus-loss path so notifications are
		// scheduled when this object is destroyed.
		OnApplicationFocus (false);
	}

	/// <summary>
	/// Schedules today's 11:30 and 22:30, the same two times on each of the next two days, and one
	/// a week from now; each call passes the seconds from the saved close time to the target, for
	/// example 9000 when closed at 09:00 and aimed at 11:30.
	/// </summary>
	void MorningTimeZoneNotification() {
		// 過不足時間
		string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
		System.DateTime closeTime = System.DateTime.Parse(strCloseTime);
		// 指定時間：今日一日の時間から指定時間までの足し算
		System.DateTime today = System.DateTime.Today;
		System.DateTime spanTime = today.AddHours(noticeNoonHour);
		spanTime = spanTime.AddMinutes(noticeNoonMinute);
		System.TimeSpan span = spanTime - closeTime;
		double restTime = span.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic (JAVA_METHOD_NAME,"おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime , 201);
		}

		System.DateTime spanTime2 = today.AddHours (noticeNightHour);
		spanTime2 = spanTime2.AddMinutes(noticeNightMinute);
		System.TimeSpan span2 = spanTime2 - closeTime;
		double restTime2 = span2.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime2, 202);
		}

		// Each later slot is the matching earlier slot plus spanDay, so days alternate 11:30 and
		// 22:30 targets through the chain.
		System.DateTime span3Time = spanTime.AddDays (spanDay);
		System.TimeSpan span3 = span3Time - closeTime;
		double restTime3 = span3.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime3 , 203);
		}

		System.DateTime span4Time = spanTime2.AddDays (spanDay);
		System.TimeSpan span4 = span4Time - closeTime;
		double restTime4 = span4.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime4 , 204);
		}

		System.DateTime span5Time = span3Time.AddDays (spanDay);
		System.TimeSpan span5 = span5Time - closeTime;
		double restTime5 = span5.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime5 , 205);
		}

		System.DateTime span6Time = span4Time.AddDays (spanDay);
		System.TimeSpan span6 = span6Time - closeTime;
		double restTime6 = span6.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime6 , 206);
		}

		// Measured from Now rather than a fixed hour, so this offset is about 604800 seconds with
		// the default spanWeek.
		System.DateTime span7Time = System.DateTime.Now.AddDays (spanWeek);
		System.TimeSpan span7 = span7Time - closeTime;
		double restTime7 = span7.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime7 , 207);
		}
	}

	/// <summary>
	/// Starts from today's 22:30 because 11:30 has already passed; it covers the next six
	/// 11:30/22:30 slots, ending with 11:30 three days on, then one a week out, using the same last
	/// arguments 201 to 207.
	/// </summary>
	void NoonTimeZoneNotification() {
		// 過不足時間
		string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
		System.DateTime closeTime = System.DateTime.Parse(strCloseTime);
		// 指定時間：今日一日の時間から指定時間までの足し算
		System.DateTime today = System.DateTime.Today;
		// For example, closed at 14:00 gives 30600 seconds until 22:30.
		System.DateTime spanTime = today.AddHours(noticeNightHour);
		spanTime = spanTime.AddMinutes(noticeNightMinute);
		System.TimeSpan span = spanTime - closeTime;
		double restTime = span.TotalSeconds;
		Debug.Log ("スパンタイム１:"+restTime);
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic (JAVA_METHOD_NAME,"おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime , 201);
		}

		System.DateTime spanTime2 = today.AddDays (spanDay);
		spanTime2 = spanTime2.AddHours (noticeNoonHour);
		spanTime2 = spanTime2.AddMinutes(noticeNoonMinute);
		System.TimeSpan span2 = spanTime2 - closeTime;
		double restTime2 = span2.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime2, 202);
		}

		System.DateTime span3Time = spanTime.AddDays (spanDay);
		System.TimeSpan span3 = span3Time - closeTime;
		double restTime3 = span3.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime3 , 203);
		}

		System.DateTime span4Time = spanTime2.AddDays (spanDay);
		System.TimeSpan span4 = span4Time - closeTime;
		double restTime4 = span4.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime4 , 204);
		}

		System.DateTime span5Time = span3Time.AddDays (spanDay);
		System.TimeSpan span5 = span5Time - closeTime;
		double restTime5 = span5.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime5 , 205);
		}

		System.DateTime span6Time = span4Time.AddDays (spanDay);
		System.TimeSpan span6 = span6Time - closeTime;
		double restTime6 = span6.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime6 , 206);
		}

		System.DateTime span7Time = System.DateTime.Now.AddDays (spanWeek);
		System.TimeSpan span7 = span7Time - closeTime;
		double restTime7 = span7.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime7 , 207);
		}
	}

	/// <summary>
	/// Both daily times have passed today, so the chain starts at tomorrow's 11:30 and ends with
	/// 22:30 three days on, plus the week-out one.
	/// </summary>
	void NightTimeZoneNotification() {
		// 過不足時間
		string strCloseTime = PlayerPrefs.GetString (CLOSED_TIME, System.DateTime.Now.ToString ());
		System.DateTime closeTime = System.DateTime.Parse(strCloseTime);
		// 指定時間：今日一日の時間から指定時間までの足し算
		System.DateTime today = System.DateTime.Today;
		System.DateTime spanTime = today.AddDays(spanDay);
		spanTime = spanTime.AddHours (noticeNoonHour);
		spanTime = spanTime.AddMinutes(noticeNoonMinute);
		System.TimeSpan span = spanTime - closeTime;
		double restTime = span.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic (JAVA_METHOD_NAME,"おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime , 201);
		}

		System.DateTime spanTime2 = today.AddDays (spanDay);
		spanTime2 = spanTime2.AddHours (noticeNightHour);
		spanTime2 = spanTime2.AddMinutes(noticeNightMinute);
		System.TimeSpan span2 = spanTime2 - closeTime;
		double restTime2 = span2.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime2, 202);
		}

		System.DateTime span3Time = spanTime.AddDays (spanDay);
		System.TimeSpan span3 = span3Time - closeTime;
		double restTime3 = span3.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime3 , 203);
		}

		System.DateTime span4Time = spanTime2.AddDays (spanDay);
		System.TimeSpan span4 = span4Time - closeTime;
		double restTime4 = span4.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime4 , 204);
		}

		System.DateTime span5Time = span3Time.AddDays (spanDay);
		System.TimeSpan span5 = span5Time - closeTime;
		double restTime5 = span5.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime5 , 205);
		}

		System.DateTime span6Time = span4Time.AddDays (spanDay);
		System.TimeSpan span6 = span6Time - closeTime;
		double restTime6 = span6.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime6 , 206);
		}

		System.DateTime span7Time = System.DateTime.Now.AddDays (spanWeek);
		System.TimeSpan span7 = span7Time - closeTime;
		double restTime7 = span7.TotalSeconds;
		using(var plugin = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			plugin.CallStatic(JAVA_METHOD_NAME, "おじさんがいっぱいかも。そろそろ様子を見に行こう！", (int)restTime7 , 207);
		}
	}

	/// <summary>
	/// WaitForSeconds follows scaled time, so the delay stretches if the time scale is lowered.
	/// </summary>
	IEnumerator SetMan(float waitTime, int spawnMan) {
		yield return new WaitForSeconds (waitTime);
		selectSpawner.UpdateManNumber (spawnMan);
	}
}
