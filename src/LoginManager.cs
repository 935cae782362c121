/*
 * Signs the player in with Google Play Games, exchanges the server auth code for a PlayFab login,
 * then loads account data, the card catalog and the leaderboard into the static Database before
 * switching to the main scene. Each step runs inside the previous step's callback, so the order is
 * fixed: Awake activates Play Games, Start calls GoogleLogin, and its success leads to the PlayFab
 * login and the nested data requests. A stored card index decides whether the account is treated
 * as known or new. A new account first gets starting currency, setup data and a high-score
 * statistic, and is then read back. Each stage adds to progressValue and redraws the percent text
 * and slider.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LoginManager : MonoBehaviour
{
    /// <summary>
    /// Played once the leaderboard arrives, just before the scene change.
    /// </summary>
    [SerializeField]
    AudioSource audEndLogin;

    [SerializeField]
    Text progressNum;
    /// <summary>
    /// Driven with progressValue / 100, so 40 percent shows as a slider value of 0.4.
    /// </summary>
    [SerializeField]
    Slider progressGauge;
    /// <summary>
    /// Loading progress in percent. The existing-account path adds 20, 20, 10, 20 and 30. The
    /// new-account path adds 20, 20, 10 and then five steps of 10. Both paths total 100.
    /// </summary>
    public float progressValue;

    /// <summary>
    /// On-screen log. Most steps append a line, though the new-account branch overwrites it with
    /// one assignment.
    /// </summary>
    public Text Log;
    public PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams InfoRequestParams;

    /// <summary>
    /// Configures Play Games to request an ID token and makes it the active Social platform, which
    /// must happen before Start calls Social.localUser.Authenticate.
    /// </summary>
    void Awake(){

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .RequestServerAuthCode(false) // idToken 요청
        .RequestIdToken()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        // After Activate, Social.localUser is a PlayGamesLocalUser, which the Email cast in
        // GoogleLogin depends on.
        PlayGamesPlatform.Activate();

        Log.text = "Awake";
    }

    /// <summary>
    /// Resets the display to 0% and starts the login chain; Unity runs this after Awake, so Play
    /// Games is already active here.
    /// </summary>
    void Start()
	{
        // 처음 progress값 초기화
        progressValue = 0;
        progressNum.text = progressValue.ToString() + "%";
        progressGauge.value = progressValue / 100;
        Log.text = "Start";
        // 구글 로그인 실행
        GoogleLogin();

	}

    void GoogleLogin()
    {
        // Authentication is asynchronous; everything after it, including the PlayFab login,
        // happens inside this callback.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success == false)
            {
                Log.text += "\n Login Fail";
                // A failed sign-in retries at once with no delay or attempt limit, so the chain
                // moves on only after a success.
                GoogleLogin();
                return;
            }

            string serverAuthCode = string.Empty;
            
            // progress 퍼센트 20퍼로 수정
            progressValue += 20;
            progressNum.text = progressValue.ToString() + "%";
            progressGauge.value = progressValue / 100;

            // 인증코드 요청
            serverAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
            Debug.Log("server auth code received");
            Log.text += "\n serverAuthCode received";
            Log.text += "\n Email : "+((PlayGamesLocalUser)Social.localUser).Email;
            // 플레이팹 로그인
            OnSignInButtonClicked(serverAuthCode);
        });
    }

    /// <summary>
    /// Grants the given amount of a virtual currency to the logged-in PlayFab user; the result is
    /// only logged and errors go to GameFunctions.OnAPIError, so callers cannot wait for it.
    /// </summary>
    public void Add2Server(int amount, string currency)
    {
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest
        {
            Amount = amount,
            VirtualCurrency = currency
        };
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUser, GameFunctions.OnAPIError);
    }

    private void OnAddUser(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Update Currency");
    }

    /// <summary>
    /// Logs into PlayFab with the Google server auth code and on success runs the data-loading
    /// chain. CreateAccount = true gives a first-time Google player a new PlayFab account instead
    /// of an error. Login failures go to OnPlayFabError.
    /// </summary>
    private void OnSignInButtonClicked(string serverAuthCode)
    {
        // 로그인
        PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest() {
            TitleId = PlayFabSettings.TitleId,
            ServerAuthCode = serverAuthCode,
            CreateAccount = true
        },
        result => 
        {
            // Records the PlayFab ID before any data request; the account-info requests below are
            // built from the same ID.
            SingletoneBase<UserInfo>.Instance.SetUser(
            result.PlayFabId);
            Log.text += "\n playfabid : "+result.PlayFabId;
            Debug.Log("로그인 성공!");
            Log.text += "\n 로그인 성공";
            
            progressValue += 20;
            progressNum.text = progressValue.ToString() + "%";
            progressGauge.value = progressValue / 100;

            // Requests the combined player info; its callback fills Database and then branches on
            // whether saved setup data exists.
            GetDataBase getAccountInfoData = new GettingAccountInfoData(result.PlayFabId);
            getAccountInfoData.GetAccountInfoData((GetPlayerCombinedInfoResult accountResult) =>
            {
                Debug.Log("계정 정보 획득!");
                Database.Info = accountResult.InfoResultPayload;

                progressValue += 10;
                progressNum.text = progressValue.ToString() + "%";
                progressGauge.value = progressValue / 100;

                // 저장된 유저 데이터 불러오기
                UserDataRecord data;
                // Each saved value is optional and parsed with int.Parse, so a missing key keeps
                // the Database value while a non-numeric one throws and ends this callback.
                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_BGM, out data))
                {
                    Database.OnBGM = int.Parse(data.Value);
                }
                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_SFX, out data))
                {
                    Database.OnSFX = int.Parse(data.Value);
                }
                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_TUTORIAL, out data))
                {
                    TutorialManager.TutorialMode = int.Parse(data.Value);
                }
                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_PRICETARGET, out data))
                {
                    Database.PriceTarget = int.Parse(data.Value);
                }
                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_PRICE, out data))
                {
                    Database.Price = int.Parse(data.Value);
                }

                // A stored card index marks an account that was already set up; without it the
                // else branch registers starting values.
                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_CARDINDEX, out data))
                {
                    Database.CardIndex = int.Parse(data.Value);

                    // 카드 카탈로그 불러오기
                    GetDataBase getCatalogData = new GettingCatalogData(GameConstants.CATALOG_CARDS);
                    getCatalogData.GetCatalogData((GetCatalogItemsResult cardResult) =>
                    {
                        // Only catalog items whose ItemClass matches ITEM_CARDS are appended to
                        // CatalogCards, which is added to rather than cleared.
                        for (int i = 0; i < cardResult.Catalog.Count; i++)
                        {
                            if (cardResult.Catalog[i].ItemClass == GameConstants.ITEM_CARDS)
                            {
                                Database.CatalogCards.Add(cardResult.Catalog[i]);
                            }
                        }
                        Database.SetCardData();
                        Debug.Log("카드 데이터 획득!");

                        progressValue += 20;
                        progressNum.text = progressValue.ToString() + "%";
                        progressGauge.value = progressValue / 100;

                        // 리더보드 불러오기
                        GetDataBase getLeaderBoard = new GettingLeaderBoard(GameConstants.STAT_HIGHSCORES);
                        getLeaderBoard.GetLeaderBoardData((GetLeaderboardResult leaderboardResult) =>
                        {
                            Database.LeaderBoardEntry = leaderboardResult.Leaderboard;
                            Database.SetLeaderBoardData();
                            Log.text += "\n 리더보드 획득 : " + Database.LeaderBoardEntry.Count.ToString();

                            progressValue += 30;
                            progressNum.text = progressValue.ToString() + "%";
                            progressGauge.value = progressValue / 100;

                            audEndLogin.Play();
                            // Loads the main scene only after every request on this path has
                            // returned.
                            StartCoroutine(SceneChange());
                        });
                    });
                }
                else
                {
                    // 처음 접속한 계정이면 초기값 등록
                    Log.text = "계정등록 실행";
                    // Both currency grants are sent without waiting for them; the setup-data
                    // request below starts at once.
                    Add2Server(GameConstants.SETUP_COIN, GameConstants.CURRENCY_COIN);
                    Add2Server(GameConstants.SETUP_MONEY, GameConstants.CURRENCY_MONEY);

                    // Arguments follow the order SavePrice uses (card index, price, price target,
                    // tutorial mode, BGM, SFX), so a new account starts with BGM and SFX stored as
                    // "0".
                    UpdateDataBase updateSetupData = new UpdatingUserSetupData(GameConstants.SETUP_CARDINDEX, GameConstants.SETUP_PRICE, GameConstants.SETUP_PRICETARGET,
                    GameConstants.SETUP_TUTORIAL, "0", "0");
                    updateSetupData.UpdateUserData((UpdateUserDataResult setupResult) =>
                    {
                        Log.text += "\n 초기값 등록 성공";
                        progressValue += 10;
                        progressNum.text = progressValue.ToString() + "%";
                        progressGauge.value = progressValue / 100;

                        // Sets the starting high-score statistic; the account is re-read only
                        // after this succeeds.
                        UpdateDataBase updateStatisticsData = new UpdatingStatisticsData(GameConstants.SETUP_HIGHSCORES);
                        updateStatisticsData.UpdateStatisticData((UpdatePlayerStatisticsResult statisticsResult) =>
                        {
                            Log.text += "\n 통계 등록 성공";
                            progressValue += 10;
                            progressNum.text = progressValue.ToString() + "%";
                            progressGauge.value = progressValue / 100;

                            // Reads the account again so Database.Info holds the setup values just
                            // written rather than the payload fetched before they existed.
                            GetDataBase getNewAccountInfoData = new GettingAccountInfoData(result.PlayFabId);
                            getNewAccountInfoData.GetAccountInfoData((GetPlayerCombinedInfoResult newAccountResult) =>
                            {
                                Debug.Log("계정 정보 획득!");
                                Log.text += "계정 정보 획득";
                                progressValue += 10;
                                progressNum.text = progressValue.ToString() + "%";
                                progressGauge.value = progressValue / 100;

                                Database.Info = newAccountResult.InfoResultPayload;

                                UserDataRecord newData;
                                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_BGM, out newData))
                                {
                                    Database.OnBGM = int.Parse(newData.Value);
                                }
                                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_SFX, out newData))
                                {
                                    Database.OnSFX = int.Parse(newData.Value);
                                }
                                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_TUTORIAL, out newData))
                                {
                                    TutorialManager.TutorialMode = int.Parse(newData.Value);
                                }
                                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_PRICETARGET, out newData))
                                {
                                    Database.PriceTarget = int.Parse(newData.Value);
                                }
                                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_PRICE, out newData))
                                {
                                    Database.Price = int.Parse(newData.Value);
                                }
                                // If the card index still isn't returned, no catalog or
                                // leaderboard request follows and the scene does not change.
                                if (Database.Info.UserData.TryGetValue(GameConstants.DATA_CARDINDEX, out newData))
                                {
                                    Database.CardIndex = int.Parse(newData.Value);

                                    GetDataBase getNewCatalogData = new GettingCatalogData(GameConstants.CATALOG_CARDS);
                                    getNewCatalogData.GetCatalogData((GetCatalogItemsResult newCardResult) =>
                                    {
                                        for (int j = 0; j < newCardResult.Catalog.Count; j++)
                                        {
                                            if (newCardResult.Catalog[j].ItemClass == GameConstants.ITEM_CARDS)
                                            {
                                                Database.CatalogCards.Add(newCardResult.Catalog[j]);
                                            }
                                        }
                                        Database.SetCardData();
                                        Debug.Log("카드 데이터 획득!");
                                        Log.text += "카드 데이터 획득";
                                        progressValue += 10;
                                        progressNum.text = progressValue.ToString() + "%";
                                        progressGauge.value = progressValue / 100;

                                        GetDataBase getNewLeaderBoard = new GettingLeaderBoard(GameConstants.STAT_HIGHSCORES);
                                        getNewLeaderBoard.GetLeaderBoardData((GetLeaderboardResult newLeaderboardResult) =>
                                        {
                                            Database.LeaderBoardEntry = newLeaderboardResult.Leaderboard;
                                            Database.SetLeaderBoardData();
                                            progressValue += 10;
                                            progressNum.text = progressValue.ToString() + "%";
                                            progressGauge.value = progressValue / 100;

                                            audEndLogin.Play();
                                            StartCoroutine(SceneChange());
                                        });
                                    });
                                }
                            });
                        });
                    });
                }
            });

            // Runs right after the account-info request is sent, without waiting for its reply, so
            // EntityKey is set from the login result independently of the data chain.
            EntityTypes? entityType;
            try 
            {
                // Converts the entity type string to the EntityTypes enum; a null type, or a name
                // Enum.Parse can't match, leaves Type null instead of throwing.
                entityType = result.EntityToken.Entity.Type != null ? (EntityTypes)Enum.Parse(typeof(EntityTypes), result.EntityToken.Entity.Type.ToString()) : default(EntityTypes?);
            } 
            catch (Exception) 
            {
                entityType = default(EntityTypes?);
            }
            Database.EntityKey = new EntityKey
            {
                Id = result.EntityToken.Entity.Id,
                Type = entityType
            };
        }, OnPlayFabError);
    }

    /// <summary>
    /// Waits 0.01 seconds before loading the main scene; as a coroutine it needs this component to
    /// stay enabled until then.
    /// </summary>
    IEnumerator SceneChange(){
        
        yield return new WaitForSeconds(0.01f);
        SceneManager.LoadScene(GameConstants.SCENE_MAIN);
    }

    /// <summary>
    /// Reports PlayFab login errors to the console and the on-screen log; nothing retries, so
    /// progress stays where it stopped.
    /// </summary>
    void OnPlayFabError(PlayFabError error){
        Debug.LogError(error.GenerateErrorReport());
        Log.text += "\n error : "+error.GenerateErrorReport();
    }


}
