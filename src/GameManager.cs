/*
 * Runs one play session. The scene starts with mode-select music and a randomly chosen track, and
 * a tilt or joystick button then begins a two-step ready/start countdown that enables spawning and
 * the player. Each frame it handles the Android back key, tutorial prompts raised through static
 * flags, overclock while the button is held and the gauge flag allows it, and the death sequence
 * that shows score, high score and coins. Returning to the menu sends coins to PlayFab, then
 * through chained callbacks it may post the high score, reloads account info, picks a new price
 * target, saves user data and loads the main scene, filling a loading bar in 25% steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource audSelectModeBackGroundMusic;

    [SerializeField]
    private AudioSource audBackGroundMusic_0;

    [SerializeField]
    private AudioSource audBackGroundMusic_1;

    private AudioSource playedBGM;

    [SerializeField]
    private AudioSource audReady;

    [SerializeField]
    private AudioSource audStart;

    [SerializeField]
    private AudioSource audClick;

    [SerializeField]
    private AudioSource audPlayerDeath;

    [SerializeField]
    private AudioSource audOverClock;

    [SerializeField]
    private AudioSource audHighScore;

    [SerializeField]
    private GameObject soundManager;

    [SerializeField]
    private GameObject txtHighScore;

    [SerializeField]
    private GameObject imgHighScore;

    [SerializeField]
    private Button btnReturn;

    [SerializeField]
    private GameObject SelectModePanel;

    [SerializeField]
    private GameObject SetTilt;

    [SerializeField]
    private GameObject SetJoyStick;

    [SerializeField]
    private GameObject spawnManager;

    [SerializeField]
    private GameObject player;

    [SerializeField]
    private GameObject returnMenu;

    [SerializeField]
    private GameObject loadingPanel;

    [SerializeField]
    private Text progressNum;

    [SerializeField]
    private Slider progressGauge;

    [SerializeField]
    private GameObject txtReady;

    [SerializeField]
    private GameObject txtStart;

    [SerializeField]
    private GameObject pnlExit;

    [SerializeField]
    private Text txtScore;

    [SerializeField]
    private Text txtCoins;

    public float progressValue;

    private Gyroscope gyro;
    private bool gyroEnabled;

    public bool gameStart;

    /// <summary>
    /// Other code sets this to signal a death. Update consumes it and clears it, so the death
    /// coroutine starts once per signal.
    /// </summary>
    public static bool playerDeath;

    /// <summary>
    /// Tutorial triggers raised elsewhere. tute_CoinGet is cleared when it is read; tute_CoinInsert
    /// is not, so ShowTutorial_6 is called every frame while it stays true.
    /// </summary>
    public static bool tute_CoinGet;
    public static bool tute_CoinInsert;

    private bool showedTute4 = false;

    private bool joystickMode = false;

    /// <summary>
    /// A static get/set wrapper around instance; this class never assigns it itself.
    /// </summary>
    public static GameManager Instance // 케릭터를 컨트롤 할 수 있는 Manager
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private static GameManager instance = null;


    void Start()
    {   
        SetBGM();

        // In the first tutorial mode the step 2 prompt appears as soon as the scene starts.
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_FIRST)
        {
            TutorialSupporter.Tutorial_2();
        }

        // GameStartFlag and playerDeath are static, so they are reset here to keep values from a
        // previous session from carrying over.
        Database.GameStartFlag = false;

        progressValue = 0f;

        returnMenu.SetActive(false);

        loadingPanel.SetActive(false);

        playerDeath = false;

        audSelectModeBackGroundMusic.Play(); // 음악 재생
    }

    private void SetBGM()
    {
        // Range(0, 120) returns 0 to 119, so track 0 is chosen for 50 of the 120 values (about
        // 42%). The track that is not chosen is muted rather than stopped.
        int randInt = UnityEngine.Random.Range(0, 120);

        if(randInt < 50)
        {
            playedBGM = audBackGroundMusic_0;
            audBackGroundMusic_1.volume = 0.0f;
        }
        else
        {
            playedBGM = audBackGroundMusic_1;
            audBackGroundMusic_0.volume = 0.0f;
        }
    }

    bool buttonPressed; // overclock 버튼 누르면 true

    void Update()
    {
        GetOutofGame();

        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            if (tute_CoinGet == true)
            {
                ShowTutorial_5();
            }
            
            if(tute_CoinInsert == true)
            {
                ShowTutorial_6();
            }
        }

        // Overclock is active only while the button is held and the gauge flag allows it.
        // Releasing the button clears OverClockFlag on the next frame.
        if (buttonPressed == true)
        {
            OverClocking();
        }
        else
        {
            Database.OverClockFlag = false;
        }

        if (playerDeath == true)
        {   
            // Play is shut down before the coroutine starts: the player is hidden and coin pickup
            // and spawning are turned off, so nothing happens during the two-second delay.
            Accelerometer.calibFlag = false;
            SpawnManager2.ActiveOffItem_Cooler();
            player.SetActive(false);

            Database.GetCoinStatus = false;
            Database.SpawnManagerOnFlag = false;

            StartCoroutine(SetPlayerDeath());
            playerDeath = false;
        }

        // This runs only during play. A pause pauses the track, and whenever play is running and
        // the track is silent it is started with Play.
        if(Database.GameStartFlag)
        {
            if(PauseScript.paused)
            {
                playedBGM.Pause();
            }
            else
            {
                if (!playedBGM.isPlaying)
                {
                    playedBGM.Play();
                }
            }
        }
    }

    private void GetOutofGame()
    {
        // The Android back button arrives as KeyCode.Escape; it opens the exit confirmation panel
        // instead of quitting.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                audClick.Play();
                pnlExit.SetActive(true);
            }
        }
    }

    public void ExitGame()
    {
        audClick.Play();
        Application.Quit();
    }

    public void NonExitGame()
    {
        audClick.Play();
        pnlExit.SetActive(false);
    }


    /// <summary>
    /// Shows the result panel two seconds after the death sound. The high-score text shows the
    /// gain: a score of 1500 over a best of 1200 displays +300.
    /// </summary>
    IEnumerator SetPlayerDeath()
    {
        playedBGM.Stop();
        audPlayerDeath.Play(); // 플레이어 사망 소리 재생
        yield return new WaitForSeconds(2f);
        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_9();
        }
        audSelectModeBackGroundMusic.Play();
        returnMenu.SetActive(true);
        txtScore.text = Database.PlayerScore.ToString();
        if (Database.HighScore < Database.PlayerScore)
        {
            txtHighScore.GetComponent<Text>().text = "+" + (Database.PlayerScore - Database.HighScore).ToString();
            txtHighScore.SetActive(true);
            imgHighScore.SetActive(true);
            audHighScore.Play();
        }
        else
        {
            txtHighScore.SetActive(false);
            imgHighScore.SetActive(false);
        }
        txtCoins.text = "+" + Database.PlayerCoin.ToString();
    }

    /// <summary>
    /// Play begins about 2 s after the button: this waits 1 s and chains to GameStartGo, which
    /// waits another 1 s and calls GameStartSettings.
    /// </summary>
    IEnumerator GameStartReady()
    {
        player.transform.position = Vector3.zero;
        txtReady.SetActive(true);
        Database.GameStartFlag = false;
        Database.GetCoinStatus = false;

        audReady.Play();
        spawnManager.SetActive(true);
        yield return new WaitForSeconds(1f);

        StartCoroutine(GameStartGo());
    }

    IEnumerator GameStartGo()
    {
        txtReady.SetActive(false);
        txtStart.SetActive(true);
        SpawnManager2.SetCoins();
        SpawnManager2.SetItem_Cooler();
        player.SetActive(true);
        audReady.Play();
        // The track is stopped here and again in GameStartSettings; Update starts it once
        // GameStartFlag becomes true.
        playedBGM.Stop();

        yield return new WaitForSeconds(1f);
        GameStartSettings();
    }

    private void GameStartSettings()
    {
        playedBGM.Stop();
        audStart.Play();
        txtStart.SetActive(false);
        // This flag lets EnemyUpdateManager start moving enemies and lets Update start the
        // background track.
        Database.GameStartFlag = true;
        Database.OverClockGaugeFlag = true;
        Database.Combo = 0;

        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            StartCoroutine(ShowTutorial_3());
        }
    }

    IEnumerator ShowTutorial_3()
    {
        // The short delay lets the prompt appear after the start text is hidden; joystickMode
        // picks the joystick or tilt variant.
        yield return new WaitForSeconds(0.2f);
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_SECOND)
        {
            if (joystickMode)
            {
                TutorialSupporter.Tutorial_3_Joy();
            }
            else
            {
                TutorialSupporter.Tutorial_3_Tilt();
            }
            
        }
    }

    public void ShowedTutorial_3()
    {
        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_Off();
        }
        // The step 4 prompt follows 1.5 s later, but only if the tutorial mode is THIRD at that
        // moment.
        StartCoroutine(ShowTutorial_4());
    }

    IEnumerator ShowTutorial_4()
    {
        yield return new WaitForSeconds(1.5f);

        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_THIRD)
        {
            TutorialSupporter.Tutorial_4();
        }
    }

    public void ShowedTutorial_4()
    {
        TutorialSupporter.Tutorial_Off();
    }

    private void ShowTutorial_5()
    {
        // The flag is cleared first so each coin-pickup signal requests the prompt once.
        tute_CoinGet = false;
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_FOURTH)
        {
            TutorialSupporter.Tutorial_5();
        }
    }

    public void ShowedTutorial_5()
    {
        TutorialSupporter.Tutorial_Off();
    }

    private void ShowTutorial_6()
    {
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_FIFTH)
        {
            TutorialSupporter.Tutorial_6();
        }
    }

    public void ShowedTutorial_6()
    {
        TutorialSupporter.Tutorial_Off();
        // Dismissing step 6 leads straight into step 7, which shows only in SIXTH mode.
        ShowTutorial_7();
    }

    private void ShowTutorial_7()
    {
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_SIXTH)
        {
            TutorialSupporter.Tutorial_7();
        }
    }

    public void ShowedTutorial_7()
    {
        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_Off();
        }
    }

    private void ShowTutorial_8()
    {   
        if(TutorialManager.TutorialMode == GameConstants.TUTORIAL_SEVENTH)
        {
            TutorialSupporter.Tutorial_8();
        }   
    }

    /// <summary>
    /// Clears enemies, opens the loading panel at 25% (progressValue starts at 0 in Start), stops
    /// play, then hands the session's coins to PlayFab. The rest of the bar is filled by the
    /// callbacks that follow.
    /// </summary>
    public void OnClickReturn()
    {
        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_Off();
        }

        audClick.Play();

        SpawnManager2.ActiveOffAllEnemies4Revive();
        SpawnManager2.ActiveOffAllEnemy1_4Revive();

        loadingPanel.SetActive(true);

        progressValue += 25f;
        progressNum.text = progressValue.ToString() + "%";
        progressGauge.value = (progressValue) / 100;

        Database.GetCoinStatus = false;
        Database.GameStartFlag = false;

        AddCoin2Server(Database.PlayerCoin);
    }


    public void AddCoin2Server(int amount)
    {
        var request = new AddUserVirtualCurrencyRequest { Amount = amount, VirtualCurrency = GameConstants.CURRENCY_COIN };
        
        // On success the flow continues in OnAddUserVirtualCurrency; on failure it goes to
        // GameFunctions.OnAPIError, and the bar stays at 25%.
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrency, GameFunctions.OnAPIError);
    }

    /// <summary>
    /// Both branches reach 75% before SetPlayerTargetPrice. A new high score adds 25 after the
    /// statistic update and 25 after the account info, while otherwise the account info alone adds
    /// 50. The PlayFab id is taken from the currency result.
    /// </summary>
    private void OnAddUserVirtualCurrency(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Update Coin");

        if (Database.HighScore < Database.PlayerScore)
        {
            UpdateDataBase UD = new UpdatingStatisticsData(Database.PlayerScore);
            UD.UpdateStatisticData((UpdatePlayerStatisticsResult _result) =>
            {
                Debug.Log("Set HighScore");
                progressValue += 25f;
                progressNum.text = progressValue.ToString() + "%";
                progressGauge.value = (progressValue) / 100;
                GetDataBase GD = new GettingAccountInfoData(result.PlayFabId);
                GD.GetAccountInfoData((GetPlayerCombinedInfoResult __result) =>
                {
                    Debug.Log("계정 정보 변경!");
                    progressValue += 25f;
                    progressNum.text = progressValue.ToString() + "%";
                    progressGauge.value = (progressValue) / 100;
                    
                    Database.PlayerCoin = 0;

                    SpawnManager2.ActiveOffCoin();
                    SpawnManager2.ActiveOffAllEnemies4Revive();
                    SpawnManager2.ActiveOffAllEnemy1_4Revive();

                    Database.Info = __result.InfoResultPayload;

                    // SetPlayerTargetPrice reads PlayerScore, so it must run before the score is
                    // reset.
                    SetPlayerTargetPrice();
                    Database.PlayerScore = 0;
                });
            });
        }
        else
        {
            GetDataBase GD = new GettingAccountInfoData(result.PlayFabId);
            GD.GetAccountInfoData((GetPlayerCombinedInfoResult __result) =>
            {
                Debug.Log("계정 정보 변경!");
                progressValue += (50f);
                progressNum.text = progressValue.ToString() + "%";
                progressGauge.value = (progressValue) / 100;
                
                Database.PlayerCoin = 0;

                SpawnManager2.ActiveOffCoin();
                SpawnManager2.ActiveOffAllEnemies4Revive();
                SpawnManager2.ActiveOffAllEnemy1_4Revive();

                Database.Info = __result.InfoResultPayload;
                
                SetPlayerTargetPrice();
                Database.PlayerScore = 0;
            });
        }
    }

    private void SetPlayerTargetPrice()
    {
        int targetPrice;
        
        // Range(1, 100) returns 1 to 99. Values 91 to 99 pick a base of 251 to 349, values 76 to
        // 90 pick 50 to 149, and values 1 to 75 pick 151 to 249, because the int upper bound is
        // exclusive.
        int randInt = UnityEngine.Random.Range(1, 100);
        
        

        if (randInt > 90)
        {
            targetPrice = UnityEngine.Random.Range(251, 350);
        }
        else if(randInt > 75)
        {
            targetPrice = UnityEngine.Random.Range(50, 150);
        }
        else
        {
            targetPrice = UnityEngine.Random.Range(151, 250);
        }

        int increasePrice = 0;

        // The bonus follows the session score. Below 1000 it adds 0; 1000 to 1999 adds 5; 2000 to
        // 3999 adds 10; 4000 to 6999 adds 15; 7000 to 11999 adds 20; 12000 and up adds 30. For
        // example, a score of 2500 with a base of 200 gives a target of 210.
        if(Database.PlayerScore >= 1000 && Database.PlayerScore < 2000)
        {
            increasePrice = 5;
        }
        else if (Database.PlayerScore >= 2000 && Database.PlayerScore < 4000)
        {
            increasePrice = 10;
        }
        else if (Database.PlayerScore >= 4000 && Database.PlayerScore < 7000)
        {
            increasePrice = 15;
        }
        else if (Database.PlayerScore >= 7000 && Database.PlayerScore < 12000)
        {
            increasePrice = 20;
        }
        else if (Database.PlayerScore >= 7000 && Database.PlayerScore < 12000)
        {
            increasePrice = 25;
        }
        else if (Database.PlayerScore >= 12000)
        {
            increasePrice = 30;
        }
        else
        {
            increasePrice = 0;
        }

        Database.PriceTarget = targetPrice + increasePrice;

        // Saves the card index, price, new target, tutorial mode and sound settings as user data.
        // On success the bar reaches 100% and the main scene loads.
        UpdateDataBase UD = new UpdatingUserSetupData(Database.CardIndex.ToString(), Database.Price.ToString(), Database.PriceTarget.ToString(), TutorialManager.TutorialMode.ToString(), Database.OnBGM.ToString(), Database.OnSFX.ToString());
        UD.UpdateUserData((UpdateUserDataResult updateResult) =>
        {
            progressValue += 25f;
            progressNum.text = progressValue.ToString() + "%";
            progressGauge.value = (progressValue) / 100;
            StartCoroutine(SceneChange());
        });


    }


    /// <summary>
    /// The load runs from a coroutine after a 0.01 s wait rather than directly inside the PlayFab
    /// callback.
    /// </summary>
    IEnumerator SceneChange()
    {
        yield return new WaitForSeconds(0.01f);
        SceneManager.LoadScene(GameConstants.SCENE_MAIN);
    }

    public void OnClickGameStart()
    {
        // joystickMode is kept here because ShowTutorial_3 later uses it to pick the prompt
        // variant.
        joystickMode = false;
        audSelectModeBackGroundMusic.Stop();
        StartCoroutine(GameStartReady());

        Database.Mode_Tilt = true;
        Database.Mode_JoyStick = false;

        SelectModePanel.SetActive(false);
        SetTilt.SetActive(true);

        if(TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_Off();
        }
    }

    public void OnClickJoyStickGameStart()
    {
        joystickMode = true;
        audSelectModeBackGroundMusic.Stop();
        StartCoroutine(GameStartReady());

        Database.Mode_Tilt = false;
        Database.Mode_JoyStick = true;
        
        SelectModePanel.SetActive(false);
        SetJoyStick.SetActive(true);

        if(TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_Off();
        }
    }

    public void OnClickOverClock()
    {   
        // With OnBGM at 0 the track drops to 0.2 while overclock is held, and OffClickOverClock
        // raises it to 0.5. Any other OnBGM value keeps it at 0.
        if(Database.OnBGM == 0)
        {
            playedBGM.volume = 0.2f;
        }
        else
        {
            playedBGM.volume = 0.0f;
        }
        
        audOverClock.Play(); // 오버클락 버튼 누를때 소리 재생해주기
        buttonPressed = true;
        if(TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            TutorialSupporter.Tutorial_Off();
        }
    }

    public void OffClickOverClock()
    {
        if (Database.OnBGM == 0)
        {
            playedBGM.volume = 0.5f;
        }
        else
        {
            playedBGM.volume = 0f;
        }

        buttonPressed = false;
    }

    /// <summary>
    /// OverClockGaugeFlag is set true in GameStartSettings. While it is false, holding the button
    /// does nothing.
    /// </summary>
    private void OverClocking()
    {
        if(Database.OverClockGaugeFlag)
        {
            Database.OverClockFlag = true;
        }
        else
        {
            Database.OverClockFlag = false;
        }
    }
}
