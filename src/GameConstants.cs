/*
 * Shared constants: scene indices, first-time account defaults, currency codes, catalog and
 * user-data key names, statistic names, tutorial steps, positions of values in catalog custom
 * data, and tuning numbers for movement and enemies.
 */
using UnityEngine;
using PlayFab.ClientModels;

public static class GameConstants
{
    /// <summary>
    /// GameScene and Main Scene
    /// </summary>
    public static int 
        SCENE_LOADING = 0, 
        SCENE_GAME = 1,
        SCENE_MAIN = 2;

    /// <summary>
    /// String defaults, matching the string-valued user data that UpdatingUserSetupData sends under
    /// the DATA_* keys below.
    /// </summary>
    public static string
        SETUP_CARDINDEX = "0",
        SETUP_PRICE = "200",
        SETUP_PRICETARGET = "200",
        SETUP_TUTORIAL = "0",
        SETUP_EXP = "0",
        SETUP_MAX_EXP = "100",
        SETUP_LEVEL = "1"
        ;

    public static int
        SETUP_HIGHSCORES = 0,
        SETUP_COIN = 10,
        SETUP_MONEY = 20000
        ;



    /// <summary>
    /// Virtual currency codes; PlayFab identifies each currency by a two-letter code.
    /// </summary>
    public static string
        CURRENCY_COIN = "CO",
        CURRENCY_MONEY = "MO"
        ;

    public static string
        CATALOG_ITEMS = "Items",
        CATALOG_CARDS = "Cards",
        ITEM_CARDS = "Card",
        CATALOG_CAPTAINS = "Captains",
        ITEM_CAPTAINS = "Captain",
        CATALOG_SOLDIERS = "Soldiers",
        ITEM_SOLDIERS = "Soldier",
        CATALOG_SKILLS = "Skills",
        ITEM_SKILLS = "Skill",
        DATA_CARDINDEX = "CardIndex",
        DATA_PRICE = "Price",
        DATA_PRICETARGET = "PriceTarget",
        DATA_TUTORIAL = "Tutorial",
        DATA_BGM = "BGM",
        DATA_SFX = "SFX",
        DATA_EXP = "Exp",
        DATA_MAX_EXP = "Max Exp",
        DATA_LEVEL = "Level",
        DATA_DECK = "Deck",
        DATA_COUNT = "Count",
        DATA_SOLDIER = "Soldier"
        ;

    /// <summary>
    /// STAT_HIGHSCORES is the statistic UpdatingStatisticsData writes; GettingLeaderBoard takes any
    /// statistic name.
    /// </summary>
    public static string
        STAT_TROPHIES = "Trophies",
        STAT_HIGHSCORES = "HighScore"
        ;

    public static float
        DEFAULT_OVERCLOCK = 2f
        ;

    /// <summary>
    /// Tutorial steps as TutorialSupporter stores them in TutorialMode; the last step stores 100.
    /// </summary>
    public static int
        TUTORIAL_FIRST = 1,
        TUTORIAL_SECOND = 2,
        TUTORIAL_THIRD = 3,
        TUTORIAL_FOURTH = 4,
        TUTORIAL_FIFTH = 5,
        TUTORIAL_SIXTH = 6,
        TUTORIAL_SEVENTH = 7,
        TUTORIAL_OVER = 100
        ;

    /// <summary>
    /// Positions in the array GameFunctions.GetCatalogCustomData builds by splitting custom data on
    /// ',' and ':'. Keys sit at even positions and values at odd ones, so {"Index":"3","Name":"A"}
    /// gives "3" at ITEM_INDEX and "A" at ITEM_NAME. A comma or colon inside a value shifts every
    /// later position.
    /// </summary>
    public static int
        ITEM_INDEX = 1,
        ITEM_NAME = 3,
        ITEM_PRICE = 5,
        ITEM_SPEED = 7,
        ITEM_COOLER = 9,
        ITEM_OVERCLOCK = 11,
        ITEM_COINCOUNT = 13,
        ITEM_SCORECOUNT = 15,
        ITEM_HEATSPEED = 17,
        ITEM_PREFAB = 19
        ;



    public static float
        DEFAULT_SPEED = 0.25f,
        DEFAULT_R_SPEED = 5.0f,
        DEFAULT_ACCEL = 0.01f,
        DEFAULT_DECEL = 0.02f,
        DEFAULT_MAXMOVESPEED = 0.3f,
        DEFAULT_MAXROTATIONSPEED = 7.0f,
        DEFAULT_SCORESPEED = 0.1f,
        DEFAULT_ENEMY_SPEED = 0.02f,
        DEFAULT_ENEMY_RATE = 0.7f,
        DEFAULT_ENEMY_MAX_SPEED = 4.0f;

    public static int
        DEFAULT_ENEMY_SPAWNRATE = 80,
		DEFAULT_ENEMY_SPAWNRATE_INCREASE = 2,
		DEFAULT_MAX_ENEMY_SPAWNRATE_INCREASE = 2;
    
    public static float
        DEFAULT_ACCEL_THRESHOLD = 0.02f;
}
