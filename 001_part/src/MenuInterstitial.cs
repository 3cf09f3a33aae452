/*
 * Asks the static handler to show the menu interstitial when this object starts.
 */
using UnityEngine;

public class MenuInterstitial : MonoBehaviour
{
    void Start()
    {
        ChartboostHandler.ShowMenuInterstitial();
    }
}
