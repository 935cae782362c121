/*
 * Keeps one persistent component as a global store of tuning values, player and enemy state, game
 * flags and PlayFab-derived lists, exposed through static properties that each read or write a
 * field of the singleton instance. Awake registers the first instance and destroys later copies,
 * and Start then loads movement, score-rate and enemy defaults from GameConstants. SetCardData and
 * SetLeaderBoardData read Info, CatalogCards and LeaderBoardEntry, so those must be filled first,
 * and turn them into CardStats and LeaderBoardStats lists. GetDataBase is a separate abstract base
 * whose public methods forward to protected hooks that subclasses implement, passing results to a
 * caller's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;

public class Database : MonoBehaviour
{
    /// <summary>
    /// Null until the first Awake runs; every static property dereferences it, so any access before
    /// then throws NullReferenceException.
    /// </summary>
    private static Database instance;

    /// <summary>
    /// SetCardData reads UserData from this payload, so it must be assigned through Info before
    /// that call.
    /// </summary>
    [SerializeField] GetPlayerCombinedInfoResultPayload info;
    [SerializeField] EntityKey entityKey;

    [SerializeField] float    x;
    [SerializeField] float    y;
    [SerializeField] float    z;
    [SerializeField] float    speed;
    [SerializeField] float    weight_Speed;
    [SerializeField] float    accel;
    [SerializeField] float    decel;
    [SerializeField] float    maxMoveSpeed;
    [SerializeField] float    maxRotationSpeed;
    [SerializeField] float    coolerSize;
    [SerializeField] float    overClock;
    [SerializeField] int      coinCount;
    [SerializeField] float    scoreCount;
    //Enemy
    [SerializeField] float    enemySpeed;
    [SerializeField] float    enemyRate;
    [SerializeField] float    enemyMaxSpeed;
    [SerializeField] int      enemySpawnRate;
    [SerializeField] int      enemySpawnRateIncrease;
    [SerializeField] int      maxEnemySpawnRateIncrease;
    //Player
    [SerializeField] float    playerSpeed;
    [SerializeField] float    playerRotate;
    [SerializeField] int      playerScore;
    [SerializeField] int      playerCoin;
    [SerializeField] int      coin;
    [SerializeField] int      money;
    [SerializeField] int      highScore;
    [SerializeField] int      price;
    [SerializeField] int      priceTarget;
    [SerializeField] bool     getCoinStatus;

    [SerializeField] bool     gameStartFlag;
    [SerializeField] bool     overClockFlag;
    [SerializeField] bool     overClockGaugeFlag;
    [SerializeField] bool     spawnManagerOnFlag;
    [SerializeField] int      onBGM;
    [SerializeField] int      onSFX;
    [SerializeField] int      combo;
    //Controller
    [SerializeField] bool     mode_Tilt;
    [SerializeField] bool     mode_JoyStick;

    [SerializeField] int cardIndex;
    /// <summary>
    /// Raw entries go here, and SetLeaderBoardData appends their converted form to leaderBoard.
    /// </summary>
    [SerializeField]List<PlayerLeaderboardEntry> leaderBoardEntry = new();
    [SerializeField]List<LeaderBoardStats> leaderBoard = new();
    /// <summary>
    /// Unlike the other lists this has no initializer, so it stays null until assigned through
    /// CatalogCards, and both GetCatalogCardItem and SetCardData iterate it.
    /// </summary>
    [SerializeField]List<CatalogItem> catalogCards;
    [SerializeField]List<CardStats> cards = new();
    [SerializeField]bool updateDataFlag;

    /// <summary>
    /// The setter replaces the singleton directly, skipping the duplicate check that Awake
    /// performs.
    /// </summary>
    public static Database Instance
    {
        get {return instance;}
        set {instance = value;}
    }
    /// <summary>
    /// Each static property from here on forwards to the matching field of the current instance, so
    /// all scripts share one set of values.
    /// </summary>
    public static GetPlayerCombinedInfoResultPayload Info
    {
        get {return instance.info;}
        set {instance.info = value;}
    }
    public static EntityKey EntityKey
    {
        get {return instance.entityKey;}
        set {instance.entityKey = value;}
    }

    public static float X
    {
        get {return instance.x;}
        set {instance.x = value;}
    }
    public static float Y
    {
        get {return instance.y;}
        set {instance.y = value;}
    }
    public static float Z
    {
        get {return instance.z;}
        set {instance.z = value;}
    }
    public static float Speed
    {
        get {return instance.speed;}
        set {instance.speed = value;}
    }
    public static float Weight_Speed
    {
        get {return instance.weight_Speed;}
        set {instance.weight_Speed = value;}
    }
    public static float Accel
    {
        get {return instance.accel;}
        set {instance.accel = value;}
    }
    public static float Decel
    {
        get {return instance.decel;}
        set {instance.decel = value;}
    }
    public static float MaxMoveSpeed
    {
        get {return instance.maxMoveSpeed;}
        set {instance.maxMoveSpeed = value;}
    }
    public static float MaxRotationSpeed
    {
        get {return instance.maxRotationSpeed;}
        set {instance.maxRotationSpeed = value;}
    }
    public static float CoolerSize
    {
        get {return instance.coolerSize;}
        set {instance.coolerSize = value;}
    }
    public static float OverClock
    {
        get {return instance.overClock;}
        set {instance.overClock = value;}
    }
    public static float ScoreCount
    {
        get {return instance.scoreCount;}
        set {instance.scoreCount = value;}
    }
    public static int CoinCount
    {
        get {return instance.coinCount;}
        set {instance.coinCount = value;}
    }

    public static float EnemySpeed
    {
        get {return instance.enemySpeed;}
        set {instance.enemySpeed = value;}
    }
    public static float EnemyRate
    {
        get {return instance.enemyRate;}
        set {instance.enemyRate = value;}
    }
    public static float EnemyMaxSpeed
    {
        get {return instance.enemyMaxSpeed;}
        set {instance.enemyMaxSpeed = value;}
    }
    public static int EnemySpawnRate
    {
        get {return instance.enemySpawnRate;}
        set {instance.enemySpawnRate = value;}
    }
    public static int EnemySpawnRateIncrease
    {
        get {return instance.enemySpawnRateIncrease;}
        set {instance.enemySpawnRateIncrease = value;}
    }
    public static int MaxEnemySpawnRateIncrease
    {
        get {return instance.maxEnemySpawnRateIncrease;}
        set {instance.maxEnemySpawnRateIncrease = value;}
    }

    public static float PlayerSpeed
    {
        get {return instance.playerSpeed;}
        set {instance.playerSpeed = value;}
    }
    public static float PlayerRotate
    {
        get {return instance.playerRotate;}
        set {instance.playerRotate = value;}
    }
    public static int PlayerScore
    {
        get {return instance.playerScore;}
        set {instance.playerScore = value;}
    }
    public static int PlayerCoin
    {
        get {return instance.playerCoin;}
        set {instance.playerCoin = value;}
    }
    public static int Coin
    {
        get {return instance.coin;}
        set {instance.coin = value;}
    }
    public static int Money
    {
        get {return instance.money;}
        set {instance.money = value;}
    }
    public static int HighScore
    {
        get {return instance.highScore;}
        set {instance.highScore = value;}
    }
    public static int Price
    {
        get {return instance.price;}
        set {instance.price = value;}
    }
    public static int PriceTarget
    {
        get {return instance.priceTarget;}
        set {instance.priceTarget = value;}
    }
    public static bool GetCoinStatus
    {
        get {return instance.getCoinStatus;}
        set {instance.getCoinStatus = value;}
    }

    /// <summary>
    /// AudioScript polls this every frame, playing music while it is true and stopping it while
    /// false.
    /// </summary>
    public static bool GameStartFlag
    {
        get {return instance.gameStartFlag;}
        set {instance.gameStartFlag = value;}
    }
    public static bool OverClockFlag
    {
        get {return instance.overClockFlag;}
        set {instance.overClockFlag = value;}
    }
    public static bool OverClockGaugeFlag
    {
        get {return instance.overClockGaugeFlag;}
        set {instance.overClockGaugeFlag = value;}
    }
    public static bool SpawnManagerOnFlag
    {
        get {return instance.spawnManagerOnFlag;}
        set {instance.spawnManagerOnFlag = value;}
    }


    public static int OnBGM
    {
        get {return instance.onBGM;}
        set {instance.onBGM = value;}
    }
    public static int OnSFX
    {
        get {return instance.onSFX;}
        set {instance.onSFX = value;}
    }
    public static int Combo
    {
        get {return instance.combo;}
        set {instance.combo = value;}
    }
    public static bool Mode_Tilt
    {
        get {return instance.mode_Tilt;}
        set {instance.mode_Tilt = value;}
    }
    public static bool Mode_JoyStick
    {
        get {return instance.mode_JoyStick;}
        set {instance.mode_JoyStick = value;}
    }

    public static int CardIndex
    {
        get {return instance.cardIndex;}
        set {instance.cardIndex = value;}
    }
    public static List<PlayerLeaderboardEntry> LeaderBoardEntry
    {
        get {return instance.leaderBoardEntry;}
        set {instance.leaderBoardEntry = value;}
    }
    public static List<LeaderBoardStats> LeaderBoard
    {
        get {return instance.leaderBoard;}
        set {instance.leaderBoard = value;}
    }

    public static List<CatalogItem> CatalogCards
    {
        get {return instance.catalogCards;}
        set {instance.catalogCards = value;}
    }
    public static List<CardStats> Cards
    {
        get {return instance.cards;}
        set {instance.cards = value;}
    }

    public static bool UpdateDataFlag
    {
        get {return instance.updateDataFlag;}
        set {instance.updateDataFlag = value;}
    }

    /// <summary>
    /// DontDestroyOnLoad runs before the check, so the first instance survives scene loads; when a
    /// reloaded scene creates a second Database, instance is already set and that copy is
    /// destroyed, leaving the original values intact.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroys the whole GameObject, including any other components attached to it.
            Destroy(gameObject);
        }
    }
    void Start()
    {
        // Runs after Awake, so the defaults overwrite whatever values were serialized in the
        // inspector for the fields SetData touches.
        SetData();
    }


    void SetData()
    {
        // Writes go through the static properties into the singleton instance, not necessarily
        // this component; position, cooler, overclock, coin, player and flag fields are not set
        // here and keep their serialized values.
        Speed               = GameConstants.DEFAULT_SPEED;
        Weight_Speed        = GameConstants.DEFAULT_R_SPEED;
        Accel               = GameConstants.DEFAULT_ACCEL;
        Decel               = GameConstants.DEFAULT_DECEL;
        MaxMoveSpeed        = GameConstants.DEFAULT_MAXMOVESPEED;
        MaxRotationSpeed    = GameConstants.DEFAULT_MAXROTATIONSPEED;
        ScoreCount          = GameConstants.DEFAULT_SCORESPEED;
        EnemySpeed          = GameConstants.DEFAULT_ENEMY_SPEED;
        EnemyRate           = GameConstants.DEFAULT_ENEMY_RATE;
        EnemyMaxSpeed       = GameConstants.DEFAULT_ENEMY_MAX_SPEED;
        EnemySpawnRate      = GameConstants.DEFAULT_ENEMY_SPAWNRATE;
        EnemySpawnRateIncrease= GameConstants.DEFAULT_ENEMY_SPAWNRATE_INCREASE;
        MaxEnemySpawnRateIncrease = GameConstants.DEFAULT_MAX_ENEMY_SPAWNRATE_INCREASE;
    }

    /// <summary>
    /// Linear search by ItemId that returns the first match, so with duplicate ids the earliest
    /// catalog entry wins; item must be non-null because its ItemId is read, including on the
    /// not-found log path.
    /// </summary>
    public static CatalogItem GetCatalogCardItem(CatalogItem item)
    {
        foreach(var i in CatalogCards)
        {
            if(item.ItemId == i.ItemId)
            {
                return i;
            }
        }
        Debug.Log(string.Format("Item : {0} was not found", item.ItemId));

        // Callers receive null when no ItemId matches, after the message above has been logged.
        return null;
    }
    /// <summary>
    /// The lookup result, null when no ItemId matches, goes unchanged to GameFunctions.CreateCard
    /// along with the index.
    /// </summary>
    public static CardStats GetCardInfo(CatalogItem item, int i)
    {
        return GameFunctions.CreateCard(GetCatalogCardItem(item), i);
    }
    /// <summary>
    /// Cards is appended to and never cleared, so each call adds one entry per catalog item on top
    /// of any already present.
    /// </summary>
    public static void SetCardData()
    {
        // Each item comes from CatalogCards itself, so the lookup always finds an entry with that
        // ItemId; index i is passed along so card i lines up with catalog position i, for example
        // three catalog items produce cards built with indices 0, 1 and 2.
        for(int i = 0; i < CatalogCards.Count; ++i)
        {
            Cards.Add(GetCardInfo(CatalogCards[i], i));
        }
        
        // Info and its UserData must be non-null; when the key is absent cardIndex keeps its
        // current value, and a stored value that is not an integer makes int.Parse throw
        // FormatException.
        if(Info.UserData.TryGetValue(GameConstants.DATA_CARDINDEX, out var cardData))
        {
            // Writes the field through Instance, which has the same effect as setting CardIndex.
            Instance.cardIndex = int.Parse(cardData.Value);
        }
        
    }
    /// <summary>
    /// item.Profile is dereferenced, so every entry passed in needs a profile; the score and rank
    /// are stored as strings.
    /// </summary>
    public static LeaderBoardStats GetLeaderBoardInfo(PlayerLeaderboardEntry item)
    {
        return new LeaderBoardStats()
        {
            ID = item.Profile.PlayerId,
            Score = item.StatValue.ToString(),
            Position = (item.Position + 1).ToString()
        };
    }
    /// <summary>
    /// Converts entries in their existing order and appends to LeaderBoard without clearing it, so
    /// repeated calls add repeated rows.
    /// </summary>
    public static void SetLeaderBoardData()
    {
        for(int i = 0; i < LeaderBoardEntry.Count; ++i)
        {
            LeaderBoard.Add(GetLeaderBoardInfo(LeaderBoardEntry[i]));
        }
    }
}


/// <summary>
/// Callers use the public methods, which only delegate to the protected abstract hooks; each
/// concrete subclass decides how a request is made and must invoke the supplied callback with its
/// result.
/// </summary>
public abstract class GetDataBase
{
    protected abstract void GetAccountInfoProcess(System.Action<GetPlayerCombinedInfoResult> result);

    /// <summary>
    /// Overload with no callback, so any handling of the account result is left entirely to the
    /// subclass.
    /// </summary>
    protected abstract void GetAccountInfoProcess();
    protected abstract void GetUserDataProcess(System.Action<GetUserDataResult> result);
    protected abstract void GetStoreDataProcess(System.Action<GetStoreItemsResult> result);
    protected abstract void GetCatalogDataProcess(System.Action<GetCatalogItemsResult> result);
    protected abstract void GetLeaderBoardProcess(System.Action<GetLeaderboardResult> result);
    /// <summary>
    /// Passes the caller's callback straight through to the account hook, which receives it
    /// unchanged.
    /// </summary>
    public void GetAccountInfoData(System.Action<GetPlayerCombinedInfoResult> _result)
    {
        GetAccountInfoProcess(_result);
    }
    public void GetAccountInfoData()
    {
        GetAccountInfoProcess();
    }
    public void GetUserData(System.Action<GetUserDataResult> _result)
    {
        GetUserDataProcess(_result);
    }
   
    public void GetStoreData(System.Action<GetStoreItemsResult> _result)
    {
        GetStoreDataProcess(_result);
    }
  
    public void GetCatalogData(System.Action<GetCatalogItemsResult> _result)
    {
        GetCatalogDataProcess(_result);
    }
    public void GetLeaderBoardData(System.Action<GetLeaderboardResult> _result)
    {
        GetLeaderBoardProcess(_result);
    }
}
