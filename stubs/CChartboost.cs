// Stand-in for the Chartboost ad plug-in: shows no ad and prints what it was asked for.
using UnityEngine;

public class CChartboost : MonoBehaviour
{
	public void Init ()
	{
		Debug.Log ("chartboost: init");
	}

	public void ShowAds ()
	{
		Debug.Log ("chartboost: interstitial");
	}

	public void ShowMoreGames ()
	{
		Debug.Log ("chartboost: more apps");
	}
}
