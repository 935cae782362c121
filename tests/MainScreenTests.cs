/*
 * Covers sign-in and the main menu. Each test launches through Play, waits for the Main scene and
 * then checks three things: Database statics, the PlayFabTitle player record, and the text lines
 * that the show command prints. New players are checked against fixed starting balances. Returning
 * players come from Play.Returning, which edits the saved JSON between two launches. Menu actions
 * are driven by tap, scroll, type and back commands, with frames run in between for saving or
 * animation.
 */
using System;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The sign-in and main screens, played through the example.
public class MainScreenTests
{
    [Fact]
    public void SignIn_NewPlayer_SetsUpTheAccount_AndOpensMainWithItsBalances()
    {
        var play = new Play("--account", "alice", "--seed", "1");

        // Progress reaches 100% while still in the Loading scene, and Main follows.
        Assert.True(play.Until(() => Play.Find<Text>("progressNum").text == "100%"));
        Assert.Equal(GameConstants.SCENE_LOADING, Engine.Scene);
        Assert.True(play.Until(() => Engine.Scene == GameConstants.SCENE_MAIN));
        play.Run("frames 1");

        PlayFabTitle.Player server = Play.Server;
        Assert.Equal((10, 20000, 0), (server.Currencies["CO"], server.Currencies["MO"], server.Statistics["HighScore"]));
        // Saved values are strings in the player's Data and are compared key by key in this order.
        Assert.Equal(new[] { "0", "200", "200", "0", "0", "0" },
            new[] { "CardIndex", "Price", "PriceTarget", "Tutorial", "BGM", "SFX" }.Select(key => server.Data[key]));
        // Four cards, and one leaderboard row for the only player.
        Assert.Equal((4, 1), (Database.Cards.Count, Database.LeaderBoard.Count));
        string[] screen = play.Show();
        Assert.Contains("coin: 10", screen);
        Assert.Contains("money: 20000", screen);
        Assert.Contains("highScore: 0", screen);
        Assert.Contains("playerID: PlayerID : " + server.PlayFabId, screen);
    }

    [Fact]
    public void SignIn_ReturningPlayer_ReadsBackTheSavedSettingsAndBalances()
    {
        var play = Play.Returning(player =>
        {
            player.Data["CardIndex"] = "2";
            player.Data["Price"] = "321";
            player.Data["PriceTarget"] = "400";
            player.Data["Tutorial"] = "100";
            player.Data["BGM"] = "1";
            player.Data["SFX"] = "1";
            player.Currencies["CO"] = 7;
            player.Currencies["MO"] = 12345;
        });

        // Each saved string comes back as a number on the matching static. Tutorial 100 lands in
        // TutorialManager.TutorialMode.
        Assert.Equal((2, 321, 400, 100, 1, 1),
            (Database.CardIndex, Database.Price, Database.PriceTarget, TutorialManager.TutorialMode, Database.OnBGM, Database.OnSFX));
        string[] screen = play.Show();
        Assert.Contains("coin: 7", screen);
        Assert.Contains("money: 12345", screen);
        Assert.Contains("marketPrice: 321", screen);
    }

    [Fact]
    public void SignIn_WithNoGoogleAccount_RetriesAndStaysOnLoading()
    {
        // With no --account, sign-in keeps failing. A Split into more than 3 pieces means the log
        // holds at least 3 "Login Fail" lines.
        var play = new Play("--seed", "1");

        play.Run("frames 30");

        Assert.True(Play.Find<Text>("Log").text.Split("Login Fail").Length > 3);
        Assert.Equal(GameConstants.SCENE_LOADING, Engine.Scene);
    }

    [Fact]
    public void MainScreen_ListsTheCards_ShowsTheSelectedCard_AndThePlayersPosition()
    {
        var play = Play.MainScreen();

        string[] screen = play.Show();

        foreach (CardStats card in Database.Cards)
        {
            Assert.Contains($"item{card.Index} name: {card.Name}", screen);
            Assert.Contains($"item{card.Index} price: {card.Price}", screen);
        }
        CardStats selected = Database.Cards[0];
        // Each gauge is the count of active objects with that name, equal to the first card's
        // stat.
        Assert.Equal(new[] { selected.Speed, selected.Cooler, selected.OverClock, selected.HeatSpeed },
            new[] { "gauge_Speed", "gauge_Cooler", "gauge_OverClock", "gauge_HeatSpeed" }.Select(Play.ActiveCount));
        Assert.Contains("coinCount: " + selected.CoinCount, screen);
        Assert.Contains("scoreCount: " + selected.ScoreCount, screen);
        Assert.Contains("position: 1", screen);
    }

    [Fact]
    public void MainScreen_OnAWiderOrTallerScreen_LetterboxesTheCamera()
    {
        // The margins are worked so the visible area is 1920 by 1080 in both cases. At 2560x1080,
        // x margins of 0.125 leave 0.75 of the width. At 1440x1080, y margins of 0.125 leave 0.75
        // of the height, 810 against 1440.
        foreach (var (width, height, x, y) in new[] { (2560, 1080, 0.125f, 0f), (1440, 1080, 0f, 0.125f) })
        {
            var play = new Play("--account", "alice", "--seed", "1");
            (Screen.width, Screen.height) = (width, height);
            Assert.True(play.Until(() => Engine.Scene == GameConstants.SCENE_MAIN));

            Rect rect = Play.Find<Camera>("Main Camera").rect;
            Assert.Equal(new[] { x, y, 1 - 2 * x, 1 - 2 * y }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => MathF.Round(v, 3)));
        }
    }

    [Fact]
    public void ScrollingTheCardList_SelectsTheNearestCard_AndSnapsTheBarToIt()
    {
        var play = Play.MainScreen();

        // With 4 cards the snap points are 0, 1/3, 2/3 and 1. 0.35 is nearest 1/3, so card 1 is
        // selected and the bar settles at 1/3.
        play.Run("scroll 0.35", "frames 60");

        Assert.Equal(1, Database.CardIndex);
        Assert.Equal(Database.Cards[1].Speed, Play.ActiveCount("gauge_Speed"));
        Assert.Equal(1f / 3, Play.Find<Scrollbar>("scrollbar").value, 4);
        Assert.Contains("price: " + Database.Cards[1].Price, play.Show());
    }

    [Fact]
    public void HoldingSell_SellsCoinsAtTheMarketPrice_UntilNoneAreLeft()
    {
        var play = Play.MainScreen();
        int price = Database.Price;

        // One frame held sells one coin. Coins go from 10 to 9, money gains the price, and the
        // price drops by 1. Two more frames let the server copy catch up.
        play.Run("tap UIManager.OnClickSellCoin", "frames 1", "tap UIManager.OffClickSellCoin");
        Assert.Equal((9, 20000 + price, price - 1), (Database.Coin, Database.Money, Database.Price));
        play.Run("frames 2");
        Assert.Equal((9, 20000 + price), (Play.Server.Currencies["CO"], Play.Server.Currencies["MO"]));

        // 100 frames held sells the rest. Selling with none left plays the warning sound.
        play.Run("tap UIManager.OnClickSellCoin", "frames 100", "tap UIManager.OffClickSellCoin", "frames 2");
        Assert.Equal((0, 0), (Database.Coin, Play.Server.Currencies["CO"]));
        Assert.Equal(Database.Money, Play.Server.Currencies["MO"]);
        Assert.True(Play.Find<AudioSource>("UIManager/audNotEnough").isPlaying);
    }

    [Fact]
    public void MarketPrice_MovesTowardItsTarget_IsSaved_AndStaysWithinBounds()
    {
        var play = Play.MainScreen();
        Database.Price = 100;
        Database.PriceTarget = 900;

        // After 630 frames a price starting at 100 has risen toward 900, stays under 1000 and is
        // saved.
        play.Run("frames 630");
        Assert.InRange(Database.Price, 101, 999);
        Assert.Equal(Database.Price.ToString(), Play.Server.Data["Price"]);

        Database.Price = 5000;
        Database.PriceTarget = 5000;
        // Both start at 5000. After 2160 frames the target is held at 999 and the price is within
        // 0 to 999.
        play.Run("frames 2160");
        Assert.Equal(999, Database.PriceTarget);
        Assert.InRange(Database.Price, 0, 999);
    }

    [Fact]
    public void LeaderBoardPanel_OpensWithTheRows_AndCloses_SettingsSound()
    {
        var play = Play.MainScreen();
        AudioSource click = Play.Find<AudioSource>("UIManager/audButtonClick");

        Assert.False(click.isPlaying);
        // Opening and closing settings plays the click sound.
        play.Run("tap UIManager.OnSettingClick", "tap UIManager.OffSettingClick");
        Assert.True(click.isPlaying);

        play.Run("tap UIManager.OnLeaderBoardClick");
        string[] open = play.Show();
        Assert.Contains("rowId: " + Play.Server.PlayFabId, open);
        Assert.Contains("rowScore: 0", open);
        Assert.Contains("rowPosition: 1", open);
        play.Run("tap UIManager.OffLeaderBoardClick");
        Assert.DoesNotContain(play.Show(), line => line.StartsWith("row"));
    }

    [Fact]
    public void StartingARun_TakesTheCardsPrice_AndOpensTheGameWithItsStats()
    {
        var play = Play.MainScreen();
        play.Run("scroll 0.35", "frames 60");

        play.Run("tap UIManager.ClickGameStart");

        Assert.True(play.Until(() => Engine.Scene == GameConstants.SCENE_GAME));
        CardStats card = Database.Cards[1];
        // Max move speed is 2.5 plus 0.3 per speed point, so speed 3 gives 3.4. The other stats
        // are copied straight from the card.
        Assert.Equal((2.5f + card.Speed * 0.3f, card.Cooler, card.OverClock, card.CoinCount, card.ScoreCount, card.HeatSpeed),
            (Database.MaxMoveSpeed, Database.CoolerSize, Database.OverClock, Database.CoinCount, Database.ScoreCount, Database.EnemyMaxSpeed));
        Assert.Equal(20000 - card.Price, Play.Server.Currencies["MO"]);
        Assert.Equal("1", Play.Server.Data["CardIndex"]);
    }

    [Fact]
    public void StartingARun_WithoutTheMoney_ChangesNothing_ButTheWarningSound()
    {
        var play = Play.MainScreen();
        // Too little for the card's price, so the start is refused and the saved money stays at
        // 20000.
        Database.Money = 100;

        play.Run("tap UIManager.ClickGameStart", "frames 60");

        Assert.Equal(GameConstants.SCENE_MAIN, Engine.Scene);
        Assert.Equal(20000, Play.Server.Currencies["MO"]);
        Assert.False(Play.Find("loadingPanel").activeSelf);
        Assert.True(Play.Find<AudioSource>("UIManager/audNotEnough").isPlaying);
    }

    [Fact]
    public void SettingsPanel_ShowsTheTuning_AndItsStartWritesItBackAndOpensTheGame_AnEmptyFieldKeepingItsValue()
    {
        var play = Play.MainScreen();

        play.Run("tap UIManager.OnSettingClick", "frames 1");
        Assert.Contains("speed: " + GameConstants.DEFAULT_SPEED, play.Show());
        // in_accel is typed empty and keeps DEFAULT_ACCEL. The settings start button opens the
        // game without the card purchase.
        play.Run("type in_speed 0.5", "type in_accel", "type in_EnemySpawnRate 40", "tap SettingManager.ClickGameStart", "frames 1");

        Assert.Equal((0.5f, 40, GameConstants.DEFAULT_ACCEL), (Database.Speed, Database.EnemySpawnRate, Database.Accel));
        Assert.Equal(GameConstants.SCENE_GAME, Engine.Scene);
    }

    [Fact]
    public void RewardedVideo_DuringTheTutorial_NoAdLoads_AndTheButtonsStayOff()
    {
        var play = Play.MainScreen();

        // During the tutorial, no ad has loaded after 30 frames and both ad buttons stay off.
        play.Run("frames 30");

        Assert.False(AdMobManager.RewardBasedAd.IsLoaded());
        Assert.False(Play.Find<Button>("btnAD_Money").interactable);
        Assert.False(Play.Find<Button>("btnAD_Coin").interactable);
    }

    [Fact]
    public void RewardedVideo_AfterTheTutorial_GivesMoney_ThenCoinsAndAHigherPrice()
    {
        var play = Play.Returning(player => player.Data["Tutorial"] = "100");

        play.Run("frames 2");
        Assert.True(Play.Find<Button>("btnAD_Money").interactable);
        // The money ad adds 20000, from 20000 to 40000. The coin ad then adds 20 coins, from 10 to
        // 30, and raises the price by 300.
        play.Run("tap AdManager.ShowADPanel", "tap AdManager.ShowAD", "frames 5");
        Assert.Equal((40000, 40000), (Database.Money, Play.Server.Currencies["MO"]));

        int price = Database.Price;
        Assert.True(Play.Find<Button>("btnAD_Coin").interactable);
        play.Run("tap AdManager.ShowAD", "frames 5");
        Assert.Equal((30, 30, price + 300), (Database.Coin, Play.Server.Currencies["CO"], Database.Price));
    }

    [Fact]
    public void BackKey_OpensTheExitPanel_NoClosesIt_YesQuits()
    {
        var play = Play.MainScreen();

        // Back opens the exit panel. No closes it, and Yes asks the engine to quit.
        play.Run("back");
        Assert.True(Play.Find("pnlExit").activeSelf);
        play.Run("tap UIManager.NonExitGame");
        Assert.False(Play.Find("pnlExit").activeSelf);
        play.Run("tap UIManager.ExitGame");
        Assert.True(Engine.QuitRequested);
    }
}
