// Stand-in for the ad service's wrapper: there is no ad network. It records what the game asked
// for and logs it.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public bool bannerHidden;
    public int interstitialsShown;

    public void HideBannerAds()
    {
        bannerHidden = true;
        Debug.Log("Ads: banner hidden");
    }

    public void showIV()
    {
        interstitialsShown++;
        Debug.Log("Ads: interstitial shown");
    }
}
