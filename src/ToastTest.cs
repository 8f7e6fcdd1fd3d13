using UnityEngine;

public class ToastTest : MonoBehaviour {

	private static string JAVA_CLASS_NAME = "com.example.androidlocalpush.localNotification" ;
	private static string JAVA_METHOD_NAME = "sendNotification" ;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickAndroidTest(){
		// Disposing the AndroidJavaClass releases its JNI reference; calls run in order, toast
		// first, then the notification.
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS_NAME)) {
			jc.CallStatic("showToast");
			jc.CallStatic(JAVA_METHOD_NAME);
		}
	}

}
