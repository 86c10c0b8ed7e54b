/*
 * Loads an interstitial ad when the component starts and loads a new one after each close.
 * OnBtnViewAdClicked shows the ad once it has loaded, and otherwise starts the load again. In test
 * mode with a device id, the request names test devices; without an id, the unit id is replaced by
 * a fixed test unit.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobEntireAd : MonoBehaviour
{
    private InterstitialAd ad;
    [SerializeField]
    private string appId;
    [SerializeField]
    private string unitId;
    [SerializeField]
    private string deviceId = "";
    [SerializeField]
    private bool isTest;

    private void Start()
    {
        MobileAds.Initialize(appId);
        LoadAd();
    }
    /// <summary>
    /// An interstitial is shown once, so every load makes a new one.
    /// </summary>
    private void LoadAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        if (isTest)
        {
            if (deviceId.Length > 0)
            {
                request = new AdRequest.Builder()
                    .AddTestDevice("SIMULATOR")
                    .AddTestDevice(deviceId)
                    .Build();
            }
            else
            {
                // Overwrites the serialized unitId, so every later load in this component also
                // uses this unit.
                unitId = "ca-app-pub-3940256099942544/1033173712";
            }
        }
        ad = new InterstitialAd(unitId);
        ad.OnAdClosed += OnAdClosed;
        ad.LoadAd(request);
    }
    public void OnBtnViewAdClicked()
    {
        if (ad.IsLoaded())
        {
            Debug.Log("View Ad");
            ad.Show();
        }
        else
        {
            Debug.Log("Ad is Not Loaded");
            LoadAd();
        }
    }
    private void OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("OnAdClosed");
        LoadAd();
    }
}
