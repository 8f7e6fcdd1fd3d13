// Stand-in for the app store's in-app purchase: no store can be reached here, so a purchase answers
// unpaid, prints a line such as "[store] invincible mode: not paid" and calls nothing. Only a test's
// own call (PayNextPurchase, seen by the tests alone) lets the next purchase complete.
using System;
using UnityEngine;

public static class AppStore
{
	private static bool payNext;

	internal static void PayNextPurchase()
	{
		payNext = true;
	}

	/// <summary>Hands the purchase to the store; completed runs only once it is paid.</summary>
	public static void Buy(string product, Action completed)
	{
		if (!payNext)
		{
			Debug.Log("[store] " + product + ": not paid");
			return;
		}
		payNext = false;
		Debug.Log("[store] " + product + ": paid");
		completed();
	}
}
