using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// UI 매니저 스크립트
/// : Main SCENE 의 함수들 구현
/// : 효과음 제어
/// : 메인 UI(재화 정보, 최고점수 등) 제어
/// : 판매 버튼 제어
/// : Server와 통신하기 위한 함수
/// </summary>

public class UIManager : MonoBehaviour 
{
    /// <summary>
    /// This class never assigns it and only the Instance setter does.
    /// </summary>
    private static UIManager instance;   // Main UIManager

    [SerializeField] private AudioSource audShowSound_0;     // UI 오픈 시 재생되는 효과음 0
    [SerializeField] private AudioSource audShowSound_1;     // UI 오픈 시 재생되는 효과음 1
    [SerializeField] private AudioSource audShowSound_2;     // UI 오픈 시 재생되는 효과음 2
    [SerializeField] private AudioSource audBackGround;      // 배경음악   
    [SerializeField] private AudioSource audGameStartButton; // 배경음악 정지 시 재생되는 효과음   
    [SerializeField] private AudioSource audNotEnough;       // [시작 불가] 재생되는 효과음
    [SerializeField] private AudioSource audButtonClick;     // [버튼 클릭] UI 클릭 시 재생되는 효과음
    [SerializeField] private AudioSource audTypeDate;        // 로고 재생되는 효과음
    [SerializeField] private Button btnGameStart;            // [게임 시작] 버튼

    [SerializeField] private GameObject pnl_Money;                 // [Money 항목] 패널
    [SerializeField] private GameObject pnl_Coin;                  // [Coin 항목] 패널

    [SerializeField] private GameObject sellCoinText;              // [Coin 감소] 플로팅 텍스트 Prefab
    [SerializeField] private GameObject getCoinText;               // [Coin 증가] 플로팅 텍스트 Prefab
    [SerializeField] private GameObject getMoneyText;              // [Money 변화] 플로팅 텍스트 Prefab
    [SerializeField] private GameObject priceDOWN;                 // [가격 하락] 플로팅 텍스트 Prefab

    [SerializeField] private GameObject floatingTextParent;        // 플로팅 텍스트의 Parent

    [SerializeField] private GameObject pnlLeaderBoard_Main;       // [리더보드 패널] - 메인 화면 (최고 순위, 최고 점수)
    [SerializeField] private GameObject pnlLeaderBoard;            // [리더보드 패널] - 전체 순위

    [SerializeField] private GameObject preLeaderBoardContent;     // [리더보드 컨텐츠] Prefab
    [SerializeField] private Transform leaderBoardParent;          // [리더보드 항목] List의 Parent

    [SerializeField] private GameObject pnlExit;                   // [종료 패널] 게임 종료 되물어보기

    [SerializeField] private Scrollbar scrollbar;                  // ScrollBar 컴포넌트 (스크롤 뷰 안에 있는 컴포넌트)
    /// <summary>
    /// Panel i shows card i, with child 1 holding the price text and child 2 the name.
    /// </summary>
    [SerializeField] private List<GameObject> itemPanels;          // 카드 등급 패널 List       
    [SerializeField] private List<float> itemPositions;            // 스크롤 패널 위치 List

    [SerializeField] private float scroll_speed;                   // 스크롤 속도
    [SerializeField] private float scroll_gap;                     // 스크롤 간격
    private bool moveScrollFlag;                                   // "NEXT" 버튼으로 인해 스크롤 자동 이동을 알리는 Flag
                                                                   
    [SerializeField] private Text marketPrice;                     // 마켓 수익률 표시 UI
    [SerializeField] private Text price;                           // [카드 가격] UI 항목
    [SerializeField] private Text coin;                            // [Coin Count] UI 항목
    [SerializeField] private Text money;                           // [Money Count] UI 항목
    [SerializeField] private Text playerID;                        // [Player ID] UI 항목
    [SerializeField] private Text highScore;                       // [High Score] UI 항목
    [SerializeField] private Text position;                        // [Position] UI 항목
    [SerializeField] private Text playerID_Panel;                  // [Player ID] UI 항목
    [SerializeField] private Text highScore_Panel;                 // [High Score] UI 항목
    [SerializeField] private Text position_Panel;                  // [Position] UI 항목

    [SerializeField] private List<GameObject> gauge_Speed;         // [Speed Gauge] UI 항목
    [SerializeField] private List<GameObject> gauge_Cooler;        // [Cooler Gauge] UI 항목
    [SerializeField] private List<GameObject> gauge_OverClock;     // [OverClock Gauge] UI 항목
    [SerializeField] private List<GameObject> gauge_HeatSpeed;     // [HeatSpeed Gauge] UI 항목

    [SerializeField] private Text coinCount;                       // [CoinCount Count] UI 항목
    [SerializeField] private Text scoreCount;                      // [ScoreCount Count] UI 항목

    [SerializeField] private CardStats selectedCard;               // 선택한 카드 내용

    [SerializeField] private GameObject loadingPanel;              // LoadingPanel
    [SerializeField] private Text progressNum;                     // LoadingPanel의 Progress Bar 퍼센트
    [SerializeField] private Slider progressGauge;                 // LoadingPanel의 Gauge

    public float progressValue;                                    // Progress 퍼센트

    private bool sellCoinFlag;                                     // Coin 판매 Flag
    private int counter;                                           // Coin 판매를 위한 카운터
    private int _counter = 6;                                      // Coin 판매를 위한 카운터
    private int counter_value = 20;                                // Coin 판매를 위한 카운터 값
    private int _counter_value = 2;                                // Coin 판매를 위한 카운터 값

    private int bf_coin;                                           // 재화 상승을 위한 숫자
    private int bf_money;                                          // 재화 상승을 위한 숫자

    private int serverResult;                                      // 서버 요청 결과

    [SerializeField] private Animator animCanvas;                  //[전체 Canvas]  Animator
    private Animator anim_Money;                                   //[Money 항목]  Animator
    private Animator anim_Coin;                                    //[Coin 항목]  Animator

    private bool NotEnoughMoney;                                   // 적은 Money 메시지 Flag
    private bool NotEnoughCoin;                                    // 적은 Coin 메시지 Flag

    [SerializeField] private Text nowTime;                         // 현재 시간(로고에서 시간이 보이지 않게 하기 목적)

    public static UIManager Instance                               // UIManager Instance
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

    private void Awake()
    {
        anim_Money = pnl_Money.GetComponent<Animator>();     // [Money 항목]  Animator
        anim_Coin = pnl_Coin.GetComponent<Animator>();       // [Coin 항목]  Animator

        // Runs from Awake, so the intro starts before Start reads player info.
        StartCoroutine(SetAnim());                           // Animator 설정
    }

    /// <summary>
    /// The waits add up so that SetUp fires 1.29 s after Awake and the music starts at 1.79 s, in
    /// scaled time.
    /// </summary>
    private IEnumerator SetAnim()
    {
        audTypeDate.Play();

        yield return new WaitForSeconds(0.1f);

        nowTime.gameObject.SetActive(false);
        audShowSound_0.Play();

        yield return new WaitForSeconds(0.34f);

        audShowSound_1.Play();
        yield return new WaitForSeconds(0.05f);
        audShowSound_2.Play();

        yield return new WaitForSeconds(0.35f);
        audShowSound_0.Play();
        yield return new WaitForSeconds(0.3f);
        audShowSound_1.Play();
        yield return new WaitForSeconds(0.05f);
        audShowSound_0.Play();
        yield return new WaitForSeconds(0.05f);
        audShowSound_2.Play();
        yield return new WaitForSeconds(0.05f);
        audShowSound_1.Play();

        animCanvas.SetBool("SetUp", true);

        yield return new WaitForSeconds(0.5f);
        audBackGround.Play();

        // 튜토리얼
        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            // Mode 9 resumes at step 10, and any other unfinished mode starts again at step 1.
            if (TutorialManager.TutorialMode == 9)
                TutorialSupporter.Tutorial_10();
            else
                TutorialSupporter.Tutorial_1();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // These are taken before SetPlayerInfo overwrites Coin and Money from Info, so any
        // difference shows as floating text on the first UpdateText.
        bf_coin = Database.Coin;                   // 현재 Coin 수 저장
        bf_money = Database.Money;                 // 현재 Money 수 저장

        progressValue = 0;                         // progressValue 초기화
        counter = 0;                               // Coin 판매를 위한 카운터 초기화
        // Starting at _counter_value makes the first repeat sale after the hold delay happen at
        // once.
        _counter = _counter_value;                 // Coin 판매를 위한 카운터 초기화

        SetPlayerInfo();                           // PlayerInfo 설정 
        SetCardStatus(Database.CardIndex);         // 카드 상태 설정 
        GetLeaderBoardData();                      // 리더보드 정보 가져오기
        GetScrollPosition();                       // 스크롤 위치 저장
        SetItemValues();                           // 카드 값 설정
    }

    // Update is called once per frame
    void Update()
    {
        GetOutofGame();                            // 게임 종료 설정
        
        // Uses UTC and is written every frame, even after SetAnim hides the text.
        nowTime.text = System.DateTime.UtcNow.ToString("HH : mm dd MMMM, yyyy");
        SellingProcess();                          // 코인 판매 설정
        UpdateText();                              // 텍스트 정보 갱신

        // 스크롤 이동이 아닐 경우 - 계속 현재 카드 위치 갱신
        if (!moveScrollFlag)
            SetScrollPosition();

        // NEXT 버튼을 통해 스크롤 이동 시에, 스크롤 바 이동
        if (moveScrollFlag)
            MoveScrollBar(Database.CardIndex);
    }

    private void GetOutofGame() // 게임 종료
    {
        // Escape is the Android back key, so other platforms never open the exit panel here.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            audButtonClick.Play();
            pnlExit.SetActive(true);
        }
    }

    public void ExitGame()      // 게임 종료 버튼
    {
        audButtonClick.Play();
        Application.Quit();
    }

    public void NonExitGame()   // 종료 취소 버튼
    {
        audButtonClick.Play();
        pnlExit.SetActive(false);
    }

    private void GetScrollPosition()
    {
        // Panels past the card count are hidden and get no position, so with 5 cards the positions
        // are 0, 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < itemPanels.Count; i++)
        {
            if (Database.Cards.Count > i)
                itemPositions.Add((1f / (Database.Cards.Count - 1)) * i);
            else
                itemPanels[i].SetActive(false);
        }
        // A trailing 1 is appended, so itemPositions has one more entry than there are cards.
        itemPositions.Add(1);

        // The scroll gap: 1 over (the number of cards - 1), as the positions above
        scroll_gap = (1f / (Database.Cards.Count - 1));

        // 현재 카드에 스크롤 맞추기
        scrollbar.value = itemPositions[Database.CardIndex];
    }

    private void SetItemValues()
    {
        for (int i = 0; i < Database.Cards.Count; i++)
        {
            // 스크롤 패널(1) - 가격
            itemPanels[i].transform.GetChild(1).GetComponent<Text>().text = Database.Cards[i].Price.ToString();

            // 스크롤 패널(2) - 이름
            itemPanels[i].transform.GetChild(2).GetComponent<Text>().text = Database.Cards[i].Name;
        }
    }

    /// <summary>
    /// Reads the user's drag and moves the selection once the bar passes three fifths of a gap from
    /// the current card.
    /// </summary>
    private void SetScrollPosition()
    {
        // 현재 스크롤 바의 UI 포지션 저장
        float _pos = scrollbar.value;

        // [스크롤 - next] 현재 스크롤 바의 포지션이 현재 카드 포지션보다 큰 경우
        if (((_pos - itemPositions[Database.CardIndex]) > (scroll_gap * 3 / 5f)))
        {
            // With a gap of 0.25 the threshold is 0.15, and at most one card is stepped per frame.
            Database.CardIndex++;
            if (Database.CardIndex > itemPositions.Count - 1)
                Database.CardIndex = itemPositions.Count - 1;

            // Update checks the flag in two separate ifs, so MoveScrollBar starts in the same
            // frame the flag is set.
            moveScrollFlag = true;
            SetCardStatus(Database.CardIndex);
        }

        // [스크롤 - back] 현재 스크롤 바의 포지션이 현재 카드 포지션보다 작은 경우
        else if (((_pos - itemPositions[Database.CardIndex]) < (-scroll_gap * 3 / 5f)))
        {
            Database.CardIndex--;
            if (Database.CardIndex < 0)
                Database.CardIndex = 0;

            moveScrollFlag = true;
            SetCardStatus(Database.CardIndex);
        }
    }

    private void SetGameStartButton()
    {
        if (!Database.UpdateDataFlag)
            btnGameStart.interactable = true;
        else
            btnGameStart.interactable = false;
    }

    public void SetPlayerInfo()
    {
        // PlayerID, highScore, Coin, Money, Time - Server에서 가져오기
        int num = -1;
        // A currency is written only when it is present in Info, and otherwise the text and
        // Database value stay as they were.
        if (Database.Info.UserVirtualCurrency.TryGetValue(GameConstants.CURRENCY_COIN, out num))
        {
            coin.text = num.ToString();
            Database.Coin = num;
        }
        if (Database.Info.UserVirtualCurrency.TryGetValue(GameConstants.CURRENCY_MONEY, out num))
        {
            money.text = num.ToString();
            Database.Money = num;
        }

        List<StatisticValue> statistics = Database.Info.PlayerStatistics;
        // When several stats share the name the last one wins, and with none the panel still shows
        // the existing Database.HighScore.
        foreach (var eachStat in statistics)
        {
            if (eachStat.StatisticName == GameConstants.STAT_HIGHSCORES)
            {
                highScore.text = eachStat.Value.ToString();
                Database.HighScore = eachStat.Value;
            }
        }

        playerID.text = "PlayerID : " + Database.Info.PlayerProfile.PlayerId;
        playerID_Panel.text = "PlayerID : " + Database.Info.PlayerProfile.PlayerId;
        highScore_Panel.text = Database.HighScore.ToString();
    }

    private void SellingProcess()
    {
        // Runs once per frame while held: a sale on frame 1, the counter climbs to 20 over 19
        // frames, a sale on frame 21, then one every third frame (24, 27 and so on), so the rate
        // follows the frame rate.
        if (sellCoinFlag)
        {
            if (counter == 0)
            {
                SellCoin();
                counter++;
            }
            else if (counter >= counter_value)
            {
                // _counter counts 0, 1, 2 between repeat sales.
                if (_counter == _counter_value)
                {
                    _counter = 0;
                    SellCoin();
                }
                else
                    _counter++;
            }
            else
                counter++;
        }
    }   // 코인 판매 Flag가 true인 경우 코인 판매

    public void UpdateText()
    {
        // Update Coin UI
        if (Database.Coin != bf_coin)
        {
            coin.text = Database.Coin.ToString();

            var value = Database.Coin - bf_coin;
            string getValue;

            // A value of zero never reaches here, and negative values take the minus prefix.
            if (value > 0)
            {
                getValue = "+" + Mathf.Abs(value).ToString();
                GameObject tmp = Instantiate(getCoinText, transform.position, Quaternion.identity, transform);
                // The parent setter keeps the world position set by Instantiate.
                tmp.transform.parent = floatingTextParent.transform;
                tmp.GetComponent<Text>().text = getValue;
            }
            else
            {
                getValue = "-" + Mathf.Abs(value).ToString();
                GameObject tmp = Instantiate(sellCoinText, transform.position, Quaternion.identity, transform);
                tmp.transform.parent = floatingTextParent.transform;
                tmp.GetComponent<Text>().text = getValue;
            }

            bf_coin = Database.Coin;
        }

        // Update Money UI
        if (Database.Money != bf_money)
        {
            money.text = Database.Money.ToString();

            // Money uses one prefab for both signs.
            GameObject tmp = Instantiate(getMoneyText, transform.position, Quaternion.identity, transform);
            tmp.transform.parent = floatingTextParent.transform;

            var value = Database.Money - bf_money;
            string getValue;

            if (value > 0)
                getValue = "+" + Mathf.Abs(value).ToString();
            else
                getValue = "-" + Mathf.Abs(value).ToString();
   
            tmp.GetComponent<Text>().text = getValue;

            bf_money = Database.Money;
        }
    }   // 재화 정보 - [일정 간격]으로 재화 증가 / 감소를 표시해주기 위함

    public void SellCoin()
    {
        // 튜토리얼
        if (TutorialManager.TutorialMode != GameConstants.TUTORIAL_OVER)
        {
            // Tutorial steps run before the coin check, so they move on even when no coin is sold.
            TutorialSupporter.Tutorial_Off();
            ShowTutorial_10();
        }

        // With no coins nothing changes locally or on the server, and only the warning sound
        // plays.
        if (Database.Coin > 0)
        {
            audButtonClick.Play();

            Database.Coin -= 1;   // Database상 코인 갯수 감소
            // Read before the price drops, so at price 10 the sale earns 10 and the price becomes
            // 9.
            int soldPrice = Database.Price;
            Database.Money += soldPrice;    // Database상 머니 갯수 증가

            // [UI] Coin 판매 내용
            GameObject tmp = Instantiate(priceDOWN, transform.position, Quaternion.identity, transform);
            tmp.transform.parent = floatingTextParent.transform;
            tmp.GetComponent<Text>().text = "-1";

            // 코인 판매 시, 1원 감소
            Database.Price -= 1;
            // The floor at 0 means later sales earn nothing.
            if (Database.Price < 0)
                Database.Price = 0;

            marketPrice.text = Database.Price.ToString();   // Market Price UI 표시

            // Local values have already changed, these requests are not awaited, and their errors
            // go to GameFunctions.OnAPIError.
            SubtractCoin2Server(1);   // Server에서 User Coin 갯수 갱신
            AddMoney2Server(soldPrice);  // Server에서 Money 갯수 갱신
        }
        else
        {
            audNotEnough.Play();
            Debug.Log("Not enough Coin");
        }
    }      // 코인 판매 시, [값 변경], [UI], [Data 전달] 진행

    private void ShowTutorial_10()
    {
        if (TutorialManager.TutorialMode == 10)
            TutorialSupporter.Tutorial_11();
    }

    public void OnCardSoltTouch()
    {
        // 튜토리얼
        TutorialSupporter.Tutorial_Off();
    }

    public void OnCoinAnim() //  Animator Setting
    {
        // The warning only turns on with zero or fewer coins, while OffCoinAnim always clears it.
        if (Database.Coin <= 0)
            animCanvas.SetBool("Coin", true);
    }   // Coin 경고 표시

    public void OffCoinAnim() //  Animator Setting
    {
        animCanvas.SetBool("Coin", false);
    }  // Coin 경고 표시 종료

    public void OnClickSellCoin()  // 코인 판매 시작
    {
        sellCoinFlag = true;
    }

    public void OffClickSellCoin() // 코인 판매 종료
    {
        sellCoinFlag = false;
        // Resetting both counters makes the next press sell at once and start the 20 frame delay
        // again.
        counter = 0;                               // Coin 판매를 위한 카운터 초기화
        _counter = _counter_value;                 // Coin 판매를 위한 카운터 초기화
    }

    public void SetCardStatus(int _index)          // 카드 내용 가져오기
    {
        foreach (var cardStat in Database.Cards)
        {
            // The match is on the Index field, but the card read is the one at list position
            // _index.
            if (cardStat.Index == _index)
            {
                selectedCard = Database.Cards[_index];

                SetGauge(gauge_Speed, selectedCard.Speed);
                SetGauge(gauge_Cooler, selectedCard.Cooler);
                SetGauge(gauge_HeatSpeed, selectedCard.HeatSpeed);
                SetGauge(gauge_OverClock, selectedCard.OverClock);

                coinCount.text = string.Format("{0}", selectedCard.CoinCount);
                scoreCount.text = string.Format("{0}", selectedCard.ScoreCount);
                price.text = selectedCard.Price.ToString();

                break;
            }
        }
    }   // 카드 현재 상태 갱신 (UI 갱신)

    public void SetGauge(List<GameObject> _list, int index)      // UI Gauge 적용
    {
        // Reset Gauge
        for (int i = 0; i < 10; i++)
        {
            _list[i].SetActive(false);
        }

        // Selected Gauge set active
        for (int j = 0; j < index; j++)
        {
            _list[j].SetActive(true);
        }
    }

    private void MoveScrollBar(int index)   // 선택한 카드 스크롤 바 이동    
    {
        // Moves scroll_speed per frame toward the target, and within 0.01 it snaps and clears the
        // flag so SetScrollPosition takes over again.
        if (scrollbar.value - itemPositions[index] > 0.01f)
        {
            scrollbar.value -= scroll_speed;
        }
        else if (scrollbar.value - itemPositions[index] < -0.01f)
        {
            scrollbar.value += scroll_speed;
        }
        else
        {
            scrollbar.value = itemPositions[index];
            moveScrollFlag = false;
        }
    }

    public void ClickGameStart() // 게임 시작 - btnGameStart
    {
        // 튜토리얼
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_FIRST)   // Show Tutorial_1
            TutorialSupporter.Tutorial_Off();

        // Only local Money is compared here, and the server deduction comes later in
        // SetPlayerServerData.
        if (Database.Money >= selectedCard.Price)
        {
            audBackGround.Stop();           // 답답한 분위기 음악 중지
            audGameStartButton.Play();      // 효과음 실행
            loadingPanel.SetActive(true);   // Loading UI Panel Active

            // Loading - progress update
            progressValue += 25;
            // Loading goes up 25 per step, then again after the user data write, the money
            // deduction and the account reload, reaching 100 before the scene loads.
            progressNum.text = (progressValue).ToString() + "%";
            progressGauge.value = progressValue / 100;

            // Local Database 설정
            SetPlayerData();

            // Update Data가 끝난 후 Server Database 설정
            StartCoroutine(WaitUpdateData());
        }
        else
        {
            audNotEnough.Play();
            Debug.Log("Not enough Money");
        }
    }

    private IEnumerator WaitUpdateData()
    {
        // Waits until Database.UpdateDataFlag becomes false.
        yield return new WaitUntil(isUpdateDataFlag);
        SetPlayerServerData();
    }

    private void GetLeaderBoardData()
    {
        foreach (var leaderBoardStat in Database.LeaderBoard)
        {
            // Children 0, 2 and 3 of the prefab take ID, score and position, and child 1 is not
            // written.
            GameObject tmp = Instantiate(preLeaderBoardContent, leaderBoardParent);
            tmp.transform.GetChild(0).GetComponent<Text>().text = leaderBoardStat.ID;
            tmp.transform.GetChild(2).GetComponent<Text>().text = leaderBoardStat.Score;
            tmp.transform.GetChild(3).GetComponent<Text>().text = leaderBoardStat.Position;
        }

        // Update Position UI
        for (int i = 0; i < Database.LeaderBoard.Count; ++i)
        {
            // Each entry that doesn't match sets "+100" and a match overwrites it and stops, so a
            // player not in the list shows "+100" and an empty board leaves the text alone;
            // position_Panel is set only on a match.
            if (Database.LeaderBoard[i].ID == Database.Info.PlayerProfile.PlayerId)
            {
                position.text = Database.LeaderBoard[i].Position;
                position_Panel.text = Database.LeaderBoard[i].Position;
                break;
            }
            position.text = "+100";
        }
    }

    public void OnLeaderBoardClick()    // [버튼 효과음]
    {
        audButtonClick.Play();
        pnlLeaderBoard.SetActive(true);
        animCanvas.SetBool("LeaderBoard", true);
    }

    public void OffLeaderBoardClick()   // [버튼 효과음]
    {
        audButtonClick.Play();
        pnlLeaderBoard.SetActive(false);
        animCanvas.SetBool("LeaderBoard", false);
    }

    public void OnSettingClick()    // [버튼 효과음]
    {
        audButtonClick.Play();
    }

    public void OffSettingClick()   // [버튼 효과음]
    {
        audButtonClick.Play();
    }

    public bool isUpdateDataFlag()
    {
        // Returns true only while Database.UpdateDataFlag is false, which is what WaitUntil waits
        // for.
        if (Database.UpdateDataFlag)
            return false;
        return true;
    }

    public void OnMoneyAnim()
    {
        if (Database.Money < selectedCard.Price)
            animCanvas.SetBool("Money", true);
    }   // Money 경고 표시

    public void OffMoneyAnim()
    {
        animCanvas.SetBool("Money", false);
    } // Money 경고 표시 종료

    #region Setting Local/Server Database

    // Local Database Update
    private void SetPlayerData()
    {        
        // 선택한 카드(플레이어) 정보 저장
        Database.MaxMoveSpeed = 2.5f + selectedCard.Speed * 0.3f;    // 최대 스피드
        // With the speed formula above, Speed 5 gives a MaxMoveSpeed of 4.0.
        Database.CoolerSize = selectedCard.Cooler;                   // 쿨러 개수
        Database.OverClock = selectedCard.OverClock;                 // 오버 클락 (점수 증가)
        Database.CoinCount = selectedCard.CoinCount;                 // 코인 개수
        Database.ScoreCount = selectedCard.ScoreCount;               // 스코어
        Database.EnemyMaxSpeed = selectedCard.HeatSpeed;             // 몬스터 최대 스피드
        Database.CardIndex = selectedCard.Index;                     // 저장된 카드 Index
    }

    // Server Database Update
    private void SetPlayerServerData()
    {
        // Every setting is sent as a string, and Price and PriceTarget reflect any coin sales made
        // on this screen.
        UpdateDataBase data = new UpdatingUserSetupData(
            Database.CardIndex.ToString(),                  // 선택한 카드
            Database.Price.ToString(),                      // 판매가격
            Database.PriceTarget.ToString(),                // 가격 상승 주기
            TutorialManager.TutorialMode.ToString(),        // 튜토리얼 설정
            Database.OnBGM.ToString(),                      // 배경 음악 설정
            Database.OnSFX.ToString());                     // 효과음 설정

        // Only the success callback carries on the start sequence, and no failure handler is given
        // here.
        data.UpdateUserData(
            _result => {
                // Loading - progress update
                progressValue += 25;
                progressNum.text = (progressValue).ToString() + "%";
                progressGauge.value = progressValue / 100;

                // The card price is taken from server Money only after the user data write has
                // succeeded.
                SubtractMoney2Server(selectedCard.Price);  // Server에서 Money 갯수 갱신
            });
    }
    #endregion

    #region Server Function

    public void AddMoney2Server(int amount)
    {
        var changeValue = new AddUserVirtualCurrencyRequest
        {
            Amount = amount,
            VirtualCurrency = GameConstants.CURRENCY_MONEY
        };

        // Virtual Currency 수정
        PlayFabClientAPI.AddUserVirtualCurrency(
            changeValue,
            OnAddUserMoney,
            GameFunctions.OnAPIError
        );
    }       // 판매한 만큼 Money 추가


    public void SubtractMoney2Server(int amount)
    {
        var changeValue = new SubtractUserVirtualCurrencyRequest
        {
            Amount = amount,
            VirtualCurrency = GameConstants.CURRENCY_MONEY
        };

        // Virtual Currency 수정
        PlayFabClientAPI.SubtractUserVirtualCurrency(
            changeValue,
            OnSubtractUserMoney,
            GameFunctions.OnAPIError
        );
    }  // 시작시 선택한 카드 가격만큼 Money 감소


    public void SubtractCoin2Server(int amount)
    {
        var changeValue = new SubtractUserVirtualCurrencyRequest
        {
            Amount = amount,
            VirtualCurrency = GameConstants.CURRENCY_COIN
        };

        // Virtual Currency 수정
        PlayFabClientAPI.SubtractUserVirtualCurrency(
            changeValue,
            OnSubtractUserCoin,
            GameFunctions.OnAPIError
        );
    } // 판매한 만큼 Coin 감소

    void OnSubtractUserCoin(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Update Currency");

        // 유저 데이터 다시 가져오기
        GetDataBase data = new GettingAccountInfoData(result.PlayFabId);
        // Only Database.Info is refreshed, and Database.Coin and Money are not read again from it
        // here.
        data.GetAccountInfoData(
            _result =>
            {
                Debug.Log("계정 정보 변경!");
                Database.Info = _result.InfoResultPayload;
            }
        );
    }
    void OnAddUserMoney(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Update Currency");

        // 유저 데이터 다시 가져오기
        GetDataBase data = new GettingAccountInfoData(result.PlayFabId);
        data.GetAccountInfoData(
            _result =>
            {
                Debug.Log("계정 정보 변경!");
                Database.Info = _result.InfoResultPayload;
            }
        );
    }

    void OnSubtractUserMoney(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("Update Currency");

        // Reaches 75 here and 100 after the account reload, then the scene loads 0.3 s later.
        progressValue += 25;
        progressNum.text = (progressValue).ToString() + "%";
        progressGauge.value = progressValue / 100;

        // 유저 데이터 다시 가져오기
        GetDataBase data = new GettingAccountInfoData(result.PlayFabId);
        data.GetAccountInfoData(
            _result =>
            {
                Debug.Log("계정 정보 변경!");

                progressValue += 25;
                progressNum.text = (progressValue).ToString() + "%";
                progressGauge.value = progressValue / 100;

                Database.Info = _result.InfoResultPayload;
                // The game scene loads only after both the money deduction and the account reload
                // succeed.
                StartCoroutine(SceneChange());
            }
        );
    }

    IEnumerator SceneChange()
    {
        // This uses scaled time, so it does not finish while Time.timeScale is 0.
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene(GameConstants.SCENE_GAME);
    }
    #endregion
}
