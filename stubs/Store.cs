// Stand-in for the phone's app-store billing (not rebuilt): answers every purchase with "pays", false unless a test sets it.
using System;
using UnityEngine;

public static class Store
{
	public static bool pays;

	public static void Purchase(string productId, Action<bool> onDone)
	{
		Debug.Log("Store: purchase of \"" + productId + "\" requested, " + (pays ? "paid" : "not paid"));
		if (onDone != null) onDone(pays);
	}
}
