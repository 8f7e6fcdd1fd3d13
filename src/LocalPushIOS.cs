/*
 * Declares iOS notification type aliases and defines an empty component whose Start does nothing.
 */
using UnityEngine;
using NotificationServices = UnityEngine.iOS.NotificationServices;
using LocalNotification = UnityEngine.iOS.LocalNotification;


public class LocalPushIOS : MonoBehaviour
{
	void Start()
	{
	}

}
