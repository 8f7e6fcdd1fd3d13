/*
 * Sends an Android local notification by calling a static Java method through a JNI class wrapper
 * from a button handler.
 */
using UnityEngine;


public class LocalPushAndroid:MonoBehaviour
{
	[SerializeField]
	GameObject araer;

	//送信処理を書くクラス名
	static string JAVA_CLASS_NAME = "com.example.androidlocalpush.localNotification";
	//送信処理を書くメソッド名
	static string JAVA_METHOD_NAME = "sendNotification";


	void Start()
	{
	}
	void Update()
	{
	}

	// Buttonに割当てるメソッド
	public void OnClickAndroidTest()
	{
		// The using block disposes the JNI class reference after the call.
		using(AndroidJavaClass plugin = new AndroidJavaClass (JAVA_CLASS_NAME))
		{
			plugin.CallStatic(
				JAVA_METHOD_NAME, //java側のメソッド名
				"おっさんMAX",       //java側に渡したいデータ
				20,
				Random.Range(1,5)
			);
		}
	}
}
