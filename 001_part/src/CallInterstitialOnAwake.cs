/*
 * Asks the static handler to show the level interstitial as soon as this object wakes.
 */
using UnityEngine;

public class CallInterstitialOnAwake : MonoBehaviour
{
	void Awake() 
	{
		ChartboostHandler.ShowLevelIterstitial();	
	}
}
