/*
 * Keeps one Google Mobile Ads rewarded-video object alive across scenes and exposes it through
 * static members. Awake initializes the SDK and hooks four ad events. The reward event raises
 * completeFlag, which AdManager polls and clears. Closing a video requests the next one, so a
 * video is usually ready again. The PlayFab currency methods duplicate AdManager's, except that
 * AddPrice here caps the price.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using PlayFab;
using PlayFab.ClientModels;

public class AdMobManager : MonoBehaviour
{
    private static AdMobManager instance;
    private RewardBasedVideoAd rewardBasedAd;

    private bool loadFlag;
    [SerializeField] private bool completeFlag;
    private bool coinAdFlag;
    private bool moneyAdFlag;

    [SerializeField] private string appID = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    [SerializeField] private string videoID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    public static AdMobManager Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public static RewardBasedVideoAd RewardBasedAd
    {
        // These static accessors go through instance, so an AdMobManager must have run Awake
        // before they are used.
        get { return instance.rewardBasedAd; }
        set { instance.rewardBasedAd = value; }
    }

    public static bool CompleteFlag
    {
        get { return instance.completeFlag; }
        set { instance.completeFlag = value; }
    }

    void Awake()
    {
        // A second copy destroys itself and returns before touching the SDK, so the ad events are
        // hooked only once.
        DontDestroyOnLoad(gameObject);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        completeFlag = false;

        MobileAds.Initialize(appID);
  
        rewardBasedAd = RewardBasedVideoAd.Instance;
        RewardBasedAd.OnAdLoaded += RewardAD_OnAdLoaded;
        RewardBasedAd.OnAdFailedToLoad += RewardAd_OnAdFailedToLoad;
        RewardBasedAd.OnAdRewarded += RewardAd_OnCompleted;
        RewardBasedAd.OnAdClosed += RewardAd_OnAdClosed;
    }


    public static void LoadVideoAD()
    {
        // A video is requested only when none is ready, so the repeated calls from ShowVideoAD and
        // OnAdClosed don't reload a loaded video.
        if (!RewardBasedAd.IsLoaded())
        {
            AdRequest request = new AdRequest.Builder().Build();
            RewardBasedAd.LoadAd(request, instance.videoID);
        }
    }

    public static void ShowVideoAD()
    {
        if (RewardBasedAd.IsLoaded())
        {
            RewardBasedAd.Show();
        }
        else
        {
            LoadVideoAD();
        }
    }

    private static void RewardAD_OnAdLoaded(object sender, EventArgs e)
    {
    }

    private static void RewardAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        instance.loadFlag = false;
    }

    private static void RewardAd_OnCompleted(object sender, EventArgs e)
    {
        instance.completeFlag = true;
    }

    private static void RewardAd_OnAdClosed(object sender, EventArgs e)
    {
        // Closing a video, whether it was watched or not, starts loading the next one.
        LoadVideoAD();
    }


    // 가격 수정
    public void AddPrice(int amount)
    {
        Database.Price += amount;

        // The price is capped at 999: 800 plus 300 gives 999.
        if (Database.Price > 999)
        {
            Database.Price = 999;
        }
    }

    // DB 입력 ( 돈, 코인 )
    public void AddCurrency2Server(int amount, string currency)
    {
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest()
        {
            Amount = amount,
            VirtualCurrency = currency
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request,
            (result) => OnAddUserMoney(result),
            GameFunctions.OnAPIError
        );
    }

    private void OnAddUserMoney(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Update Currency");

        GetDataBase gameInfo = new GettingAccountInfoData(result.PlayFabId);
        gameInfo.GetAccountInfoData((_result) =>
        {
            Debug.Log("계정 정보 변경!");

            Database.Info = _result.InfoResultPayload;

            int temp = -1;
            if (Database.Info.UserVirtualCurrency.TryGetValue(GameConstants.CURRENCY_MONEY, out temp))
            {
                Database.Money = temp;
            }
            if (Database.Info.UserVirtualCurrency.TryGetValue(GameConstants.CURRENCY_COIN, out temp))
            {
                Database.Coin = temp;
            }
        });
    }
}
