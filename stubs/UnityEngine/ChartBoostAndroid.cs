// Stands in for the ChartBoost Android plug-in: an ad service that prints what it was asked and shows nothing.
using UnityEngine;

public static class ChartBoostAndroid {
	public static void init(string appId, string appSignature) { Engine.Log("ChartBoostAndroid init " + appId); }
	public static void showInterstitial(string location) { Engine.Log("ChartBoostAndroid showInterstitial" + (location == null ? string.Empty : " " + location)); }
}
