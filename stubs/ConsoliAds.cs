// Stand-in for the ConsoliAds ad network: no ad is shown; each call is recorded in Engine.log and printed.
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void initialize(bool userConsent) => Debug.Log("ConsoliAds.initialize " + userConsent);
    public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds.ShowInterstitial " + sceneIndex);
}
