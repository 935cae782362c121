/*
 * Runs the reward-video buttons on a screen and pays out rewards after a video finishes. Each
 * frame, GetReward checks AdMobManager.CompleteFlag first. SetButtonChoose then offers either the
 * money reward or the coin reward, based on Database.Money, and colours the offered button by
 * whether a video is loaded. SetButtonsPosition slides the buttons. The reward is granted as
 * PlayFab virtual currency, and the local Database balances are refreshed only when the server
 * replies.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using PlayFab;
using PlayFab.ClientModels;

public class AdManager : MonoBehaviour
{
    [SerializeField] private AudioSource audButtonClick;
    [SerializeField] private GameObject pnlShowAD;
    [SerializeField] private GameObject btnAD_Money;
    [SerializeField] private GameObject btnAD_Coin;
    [SerializeField] private GameObject imgAdError_Money;
    [SerializeField] private GameObject imgAdError_Coin;
    [SerializeField] private Text log;

    private bool loadFlag;
    private bool completeFlag;
    /// <summary>
    /// SetButtonChoose rewrites coinAdFlag and moneyAdFlag on every frame, leaving exactly one of
    /// them true; GetReward reads them to pick the reward.
    /// </summary>
    private bool coinAdFlag;
    private bool moneyAdFlag;

    public float moveSpeed;
    public float moneyButtonTargetPosition;
    public float moneyButtonPosition;

    void Awake()
    {
        completeFlag = false;
        log.text = TutorialManager.TutorialMode.ToString();

        imgAdError_Money.SetActive(false);
        imgAdError_Coin.SetActive(false);
    }

    void Start()
    {
        coinAdFlag = false;
        moneyAdFlag = false;

        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_OVER)
        {
            AdMobManager.LoadVideoAD();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetReward runs before SetButtonChoose, so it uses the flags from the previous frame; the
        // flag it clears is set again one line later.
        GetReward();
        SetButtonChoose();
        SetButtonsPosition();
    }

    void SetButtonChoose()
    {
        // Money at or below 20000 offers the money reward: 20000 picks money, 20001 picks coin.
        // The offered button turns green and clickable when a video is loaded, or red and disabled
        // if not; the other button is only tinted white.
        if (Database.Money <= 20000)
        {
            coinAdFlag = false;
            moneyAdFlag = true;

            if (AdMobManager.RewardBasedAd.IsLoaded())
            {
                btnAD_Money.GetComponent<Image>().color = Color.green;
                btnAD_Money.GetComponent<Button>().interactable = true;
            }
            else
            {
                btnAD_Money.GetComponent<Button>().interactable = false;
                btnAD_Money.GetComponent<Image>().color = Color.red;
            }

            btnAD_Coin.GetComponent<Image>().color = Color.white;

        }
        else
        {
            coinAdFlag = true;
            moneyAdFlag = false;

            btnAD_Money.GetComponent<Image>().color = Color.white;

            if (AdMobManager.RewardBasedAd.IsLoaded())
            {
                btnAD_Coin.GetComponent<Image>().color = Color.green;
                btnAD_Coin.GetComponent<Button>().interactable = true;
            }
            else
            {
                btnAD_Coin.GetComponent<Button>().interactable = false;
                btnAD_Coin.GetComponent<Image>().color = Color.red;
            }
        }

    }

    private void SetButtonsPosition()
    {
        if (moneyAdFlag == true)
        {
            // While y is above the target it drops by deltaTime*moveSpeed; with moveSpeed 500 at
            // 0.02 s per frame that is 10 units. A step can pass the target, and the next frame's
            // else branch then sets y exactly to it.
            if (btnAD_Money.transform.localPosition.y > moneyButtonTargetPosition)
            {
                float posY = btnAD_Money.transform.localPosition.y - Time.deltaTime * moveSpeed;
                btnAD_Money.transform.localPosition = new Vector3(btnAD_Money.transform.localPosition.x, posY, btnAD_Money.transform.localPosition.z);
            }
            else
            {
                btnAD_Money.transform.localPosition = new Vector3(btnAD_Money.transform.localPosition.x, moneyButtonTargetPosition, btnAD_Money.transform.localPosition.z);
            }
        }
        else
        {
            if (btnAD_Money.transform.localPosition.y < moneyButtonPosition)
            {
                float posY = btnAD_Money.transform.localPosition.y + Time.deltaTime * moveSpeed;
                btnAD_Money.transform.localPosition = new Vector3(btnAD_Money.transform.localPosition.x, posY, btnAD_Money.transform.localPosition.z);
            }
            else
            {
                btnAD_Money.transform.localPosition = new Vector3(btnAD_Money.transform.localPosition.x, moneyButtonPosition, btnAD_Money.transform.localPosition.z);
            }
        }
        

        // Both buttons share the same two heights: the offered one goes to
        // moneyButtonTargetPosition and the other returns to moneyButtonPosition.
        if (coinAdFlag == true)
        {
            if (btnAD_Coin.transform.localPosition.y > moneyButtonTargetPosition)
            {
                float posY = btnAD_Coin.transform.localPosition.y - Time.deltaTime * moveSpeed;
                btnAD_Coin.transform.localPosition = new Vector3(btnAD_Coin.transform.localPosition.x, posY, btnAD_Coin.transform.localPosition.z);
            }
            else
            {
                btnAD_Coin.transform.localPosition = new Vector3(btnAD_Coin.transform.localPosition.x, moneyButtonTargetPosition, btnAD_Coin.transform.localPosition.z);
            }
        }
        else
        {
            if (btnAD_Coin.transform.localPosition.y < moneyButtonPosition)
            {
                float posY = btnAD_Coin.transform.localPosition.y + Time.deltaTime * moveSpeed;
                btnAD_Coin.transform.localPosition = new Vector3(btnAD_Coin.transform.localPosition.x, posY, btnAD_Coin.transform.localPosition.z);
            }
            else
            {
                btnAD_Coin.transform.localPosition = new Vector3(btnAD_Coin.transform.localPosition.x, moneyButtonPosition, btnAD_Coin.transform.localPosition.z);
            }
        }
    }

    public void ShowADPanel()
    {
        audButtonClick.Play();
        pnlShowAD.SetActive(true);
    }
    public void UnShowADPanel()
    {
        audButtonClick.Play();
        pnlShowAD.SetActive(false);
    }

    /// <summary>
    /// If no video is loaded, ShowVideoAD only requests one, so the player has to press again after
    /// it loads.
    /// </summary>
    public void ShowAD()
    {
        audButtonClick.Play();
        pnlShowAD.SetActive(false);
        AdMobManager.ShowVideoAD();
    }

    public void GetReward()
    {
        // The flag is cleared here before paying, so one completed video pays out once even though
        // this runs every frame.
        if (AdMobManager.CompleteFlag == true)
        {
            AdMobManager.CompleteFlag = false;

            if(moneyAdFlag == true)
            {
                AddCurrency2Server(20000, GameConstants.CURRENCY_MONEY);

                moneyAdFlag = false;
            }
            else if(coinAdFlag == true)
            {
                // The coin reward also raises the local Database.Price by 300, with no cap in this
                // method.
                AddPrice(300);
                AddCurrency2Server(20, GameConstants.CURRENCY_COIN);

                coinAdFlag = false;
            }
            
        }
    }

    // 가격 수정
    public void AddPrice(int amount)
    {
        Database.Price += amount;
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

        // The account info is fetched again by the returned PlayFab id; Money and Coin are
        // overwritten only when their currency key is present, otherwise they keep their old
        // values.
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
