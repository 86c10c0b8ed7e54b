/*
 * Shows a rewarded video ad and reports its outcome to the GameCtrl on the same object. Start
 * initializes the ad SDK with appId, hooks handlers onto the shared RewardBasedVideoAd instance
 * and starts the first load. A failed load calls gameCtrl.adFail, a granted reward calls
 * gameCtrl.adComplate, and closing the ad loads the next one, so one is usually ready by the next
 * request.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobRewardAd : MonoBehaviour
{
    private RewardBasedVideoAd ad;
    [SerializeField]
    private string appId;
    [SerializeField]
    private string unitId;
    [SerializeField]
    private string deviceId = "";
    [SerializeField]
    private bool isTest;
    private GameCtrl gameCtrl;

    private void Start()
    {
        MobileAds.Initialize(appId);
        ad = RewardBasedVideoAd.Instance;
        ad.OnAdLoaded += OnAdLoaded;
        ad.OnAdFailedToLoad += OnAdFailedToLoad;
        ad.OnAdOpening += OnAdOpening;
        ad.OnAdStarted += OnAdStarted;
        ad.OnAdRewarded += OnAdRewarded;
        ad.OnAdClosed += OnAdClosed;
        ad.OnAdLeavingApplication += OnAdLeavingApplication;
        // gameCtrl is assigned only after the first load has been started.
        LoadAd();
        gameCtrl = GetComponent<GameCtrl>();
    }
    /// <summary>
    /// The ad is one for the whole app, so a destroyed scene lets go of its handlers; else a later
    /// reward would reach this object too.
    /// </summary>
    private void OnDestroy()
    {
        ad.OnAdLoaded -= OnAdLoaded;
        ad.OnAdFailedToLoad -= OnAdFailedToLoad;
        ad.OnAdOpening -= OnAdOpening;
        ad.OnAdStarted -= OnAdStarted;
        ad.OnAdRewarded -= OnAdRewarded;
        ad.OnAdClosed -= OnAdClosed;
        ad.OnAdLeavingApplication -= OnAdLeavingApplication;
    }
    /// <summary>
    /// In test mode with a deviceId, the request registers test devices and unitId is kept; with an
    /// empty deviceId, unitId is replaced by a fixed unit id that then stays for every later load
    /// in this object's life. Outside test mode a plain request goes to unitId.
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
                unitId = "ca-app-pub-3940256099942544/5224354917";
            }
        }
        ad.LoadAd(request, unitId);
    }
    /// <summary>
    /// When no ad is loaded yet, this starts a load and shows nothing, so the player must tap again
    /// once it has arrived.
    /// </summary>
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
    /// <summary>
    /// Returns true only when an ad can be shown right away; otherwise it starts a load and returns
    /// false, so callers can poll it.
    /// </summary>
    public bool OnReady()
    {
        if (ad.IsLoaded())
        {
            return true;
        }
        else
        {
            LoadAd();
            return false;
        }
    }
    private void OnAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("OnAdLoaded");
    }
    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        gameCtrl.adFail();
        Debug.Log("OnAdFailedToLoad");
    }
    private void OnAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("OnAdOpening");
    }
    private void OnAdStarted(object sender, System.EventArgs e)
    {
        Debug.Log("OnAdStarted");
    }
    private void OnAdRewarded(object sender, Reward e)
    {
        gameCtrl.adComplate();
        Debug.Log("OnAdRewarded");
    }
    /// <summary>
    /// Loading again on close means the next request finds an ad ready without waiting.
    /// </summary>
    private void OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("OnAdClosed");
        LoadAd();
    }
    private void OnAdLeavingApplication(object sender, System.EventArgs e)
    {
        Debug.Log("OnAdLeavingApplication");
    }
}
