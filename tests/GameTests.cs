/*
 * Plays the Game scene end to end through Play. Each test signs in to the main screen and taps
 * into the Game scene. It picks a start mode, then steers the ship by feeding tilt or stick
 * commands and running frames. It asserts on shared statics such as Database, TutorialManager and
 * SpawnManager2, and on objects found by name. Play's constructor restores the statics to their
 * launch values, so tests that read and write the same globals each begin from a fresh launch. The
 * helpers build on each other: EnterGame reaches the scene, Started also starts a run, FlyTo
 * steers until a condition holds, and DeliverThenDie chains a coin delivery and a crash.
 */
using System;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Game scene, played through the example.
public class GameTests
{
    /// <summary>
    /// Looked up by name on every access. The death tests read its position after the ship is
    /// disabled, so they rely on Play.Find returning the inactive object.
    /// </summary>
    private static Transform Ship => Play.Find("Player").transform;

    /// <summary>
    /// Unity reports Euler angles in 0 to 360, so a ship facing left reads 180 and one facing up
    /// reads 90, as the flight tests assert.
    /// </summary>
    private static float Heading => Ship.rotation.eulerAngles.z;

    private static void EnterGame(Play play)
    {
        // Taps the main screen's start button, then waits up to Until's default 600 frames for the
        // Game scene. One more frame runs before anything in the scene is looked up.
        play.Run("tap UIManager.ClickGameStart");
        Assert.True(play.Until(() => Engine.Scene == GameConstants.SCENE_GAME));
        play.Run("frames 1");
    }

    // A new player's run with the first card, started in that mode; no enemies unless asked for.
    private static Play Started(bool enemies = false, string mode = "GameManager.OnClickGameStart", Play play = null)
    {
        // A fresh sign-in is made only when no Play is passed. The tilt, revive and tutorial tests
        // pass their own, because they set tilt or change the saved player before the run starts.
        play ??= Play.MainScreen();
        if (!enemies)
        {
            // An interval this large keeps enemies from spawning within any test's frame count.
            // TakingTheCooler asserts 100000 plus the increase, so it depends on this exact value.
            Database.EnemySpawnRate = 100000;
        }
        EnterGame(play);
        // mode is the tap target for the start button. The joystick test passes
        // OnClickJoyStickGameStart instead of the tilt default.
        play.Run("tap " + mode);
        // ChoosingAMode shows the flag turns on about 130 frames after this tap, well within
        // Until's 600.
        Assert.True(play.Until(() => Database.GameStartFlag));
        play.Run("frames 1");
        return play;
    }

    // Tilts the phone toward the target every frame until the condition holds.
    private static bool FlyTo(Play play, Func<Vector3> target, Func<bool> until)
    {
        // Until evaluates the lambda before each frame, so the tilt written here takes effect in
        // the frame that follows. The cap is 900 frames rather than 600 because flights cross the
        // field. The last tilt stays set after this returns, which is why callers follow with tilt
        // 0 0 -1.
        return play.Until(() =>
        {
            // A fixed-length 0.3 tilt in the XY plane pointing from ship to target. For example, a
            // target at (3, 4) from a ship at the origin gives (0.18, 0.24). Unity normalizes a
            // zero vector to zero, so a ship sitting on the target gets no tilt.
            Vector2 d = ((Vector2)target() - (Vector2)Ship.position).normalized * 0.3f;
            // Writes the acceleration directly instead of through a tilt command. z stays -1,
            // matching the level pose "tilt 0 0 -1" used elsewhere.
            Input.acceleration = new Vector3(d.x, d.y, -1);
            return until();
        }, 900);
    }

    private static GameObject[] ActiveEnemies(string container)
    {
        Transform t = Play.Find(container).transform;
        // Only children whose own active flag is set are counted. Child order is kept, which the
        // Trackers test relies on to pair an enemy with its tracker by sibling index.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Where(e => e.activeSelf).ToArray();
    }

    private static float AngleTo(Vector3 from, Vector3 to)
    {
        // Goes through Quaternion.Euler so the angle lands in 0 to 360, like eulerAngles.z, and
        // compares directly. For example, from (0,0) to (0,-1), Atan2 gives -90, which is reported
        // as about 270.
        return Quaternion.Euler(0, 0, Mathf.Rad2Deg * MathF.Atan2(to.y - from.y, to.x - from.x)).eulerAngles.z;
    }

    [Fact]
    public void ChoosingAMode_ShowsReadyThenStart_PlacesTheShipAndItems_AndStartsAfterTwoSeconds()
    {
        var play = Play.MainScreen();
        EnterGame(play);

        // Ready shows 30 frames after the mode tap, and Start at 70. By then the ship is at the
        // origin with a coin and a cooler placed, yet GameStartFlag is still false. At 130 frames
        // the flag is set and Start is gone.
        play.Run("tap GameManager.OnClickGameStart", "frames 30");
        Assert.Contains("txtReady: Ready", play.Show());
        string[] start = play.Run("frames 40", "show").Split(Environment.NewLine);
        Assert.Contains("txtStart: Start", start);
        Assert.Contains("Player (0.00, 0.00)", start);
        Assert.Contains(start, line => line.StartsWith("Coin ("));
        Assert.Contains(start, line => line.StartsWith("CoolerItem ("));
        Assert.False(Database.GameStartFlag);
        play.Run("frames 60");
        Assert.True(Database.GameStartFlag);
        Assert.DoesNotContain("txtStart: Start", play.Show());
    }

    [Fact]
    public void FlyingByTilt_FromTheRestPose_MovesAndTurnsTheShipTowardTheTilt_ButNotUnderTheThreshold()
    {
        var play = Play.MainScreen();
        // Set before the run starts. The later tilts change only x, and for the first 30 frames
        // the ship stays within 0.01 of the origin, so this pose counts as no tilt.
        play.Run("tilt 0 -0.5 -0.866");
        Started(play: play);

        play.Run("frames 30");
        Assert.True(((Vector2)Ship.position).magnitude < 0.01f);
        // x lowered by 0.3 from the rest pose drives the ship toward negative x with heading 180.
        // A later x of 0.01 is too small to turn it, so the heading stays at 180.
        play.Run("tilt -0.3 -0.5 -0.866", "frames 30");
        Assert.True(Ship.position.x < -1 && Mathf.Abs(Ship.position.y) < 0.05f);
        Assert.Equal(180, Heading, 1);
        play.Run("tilt 0.01 -0.5 -0.866", "frames 10");
        Assert.Equal(180, Heading, 1);
    }

    [Fact]
    public void FlyingByJoystick_MovesAndTurnsTheShip_AndLettingGoStopsIt()
    {
        var play = Started(mode: "GameManager.OnClickJoyStickGameStart");

        // stick 150 0 points right, giving heading 0, and stick 0 300 points up, giving heading
        // 90. x is read one frame after the new stick input, so the upward move is checked for no
        // x drift.
        play.Run("stick 150 0", "frames 30");
        Assert.True(Ship.position.x > 1);
        Assert.Equal(0, Heading, 1);
        play.Run("stick 0 300", "frames 1");
        float x = Ship.position.x;
        play.Run("frames 30");
        Assert.True(Ship.position.y > 1 && Mathf.Abs(Ship.position.x - x) < 0.01f);
        Assert.Equal(90, Heading, 1);
        // Two frames pass after release before the position is recorded. The next 30 frames must
        // leave it exactly unchanged.
        play.Run("stick up", "frames 2");
        Vector3 stopped = Ship.position;
        play.Run("frames 30");
        Assert.Equal(stopped, Ship.position);
    }

    [Fact]
    public void TakingTheCoin_TheShipCarriesIt_AndItsTrackerHides()
    {
        var play = Started();
        GameObject coin = GameObject.FindWithTag("Coin");

        // Flies onto the coin until GetCoinStatus turns true. The two extra frames give the hiding
        // of coin and tracker time to show.
        Assert.True(FlyTo(play, () => coin.transform.position, () => Database.GetCoinStatus));
        play.Run("frames 2");

        Assert.False(coin.activeSelf);
        Assert.True(Play.Find("Player/coin").activeSelf);
        Assert.False(Play.Find("coinTracker").activeSelf);
    }

    [Fact]
    public void DeliveringTheCoin_ScoresACombo_AndTheCoins_FillsTheGauge_ClearsTheEnemies_AndSpawnsFaster()
    {
        var play = Started(enemies: true);
        // Set right after the start. The Enemies test shows that 1 spawns chasers into
        // EnemyContainer, while 0 spawns aimers into Enemy1Container.
        Database.EnemyRate = 1;
        GameObject coin = GameObject.FindWithTag("Coin");
        Assert.True(FlyTo(play, () => coin.transform.position, () => Database.GetCoinStatus));
        // Stops within 2 units of the base, so the gauge can be fixed and enemies checked before
        // the third flight lands the delivery.
        Assert.True(FlyTo(play, () => Vector3.zero, () => ((Vector2)Ship.position).magnitude < 2));
        var gauge = Play.Find<OverClockManager>("OverClockManager");
        // Fixed at 0.5 just before delivery, so the 0.8 asserted below means the delivery added
        // 0.3.
        gauge.gaugeValue = 0.5f;
        Assert.NotEmpty(ActiveEnemies("EnemyContainer"));

        Assert.True(FlyTo(play, () => Vector3.zero, () => Database.Combo == 1));
        // Levels the tilt that FlyTo left behind, then runs a frame so the combo text and the
        // cleared enemies show.
        play.Run("tilt 0 0 -1", "frames 1");

        Assert.Contains("txtCombo: x1", play.Show());
        Assert.Equal(Database.CoinCount, Database.PlayerCoin);
        Assert.Equal(0.8f, gauge.gaugeValue, 3);
        Assert.Empty(ActiveEnemies("EnemyContainer"));
        Assert.Contains(Engine.Objects, o => o.name == "deathEffect(Clone)");
        Assert.True(coin.activeSelf && GameObject.FindWithTag("CoolerItem") != null);
        // After a delivery, the spawn counter equals EnemySpawnRate minus the integer part of
        // EnemyMaxSpeed. EnemyMaxSpeed is the card's HeatSpeed, per MainScreenTests.
        Assert.Equal(Database.EnemySpawnRate - (int)Database.EnemyMaxSpeed, SpawnManager2.enemySpawnRateFrame);
    }

    [Fact]
    public void TakingTheCooler_ScoresACombo_FillsTheGauge_ClearsTheHeat_AndSpawnsSlower()
    {
        var play = Started();
        GameObject cooler = GameObject.FindWithTag("CoolerItem");
        var gauge = Play.Find<OverClockManager>("OverClockManager");
        // Starts from 0, so reading 1 afterwards shows the pickup filled the gauge.
        gauge.gaugeValue = 0;
        Image heat = Play.Find<Image>("heatPanel");

        // The first flight stops within 1 unit so the heat built on the way out can be checked
        // before the pickup clears it.
        Assert.True(FlyTo(play, () => cooler.transform.position, () => Vector2.Distance(cooler.transform.position, Ship.position) < 1));
        Assert.True(heat.color.a > 0.02f);
        Assert.True(FlyTo(play, () => cooler.transform.position, () => Database.Combo == 1));
        play.Run("tilt 0 0 -1", "frames 1");

        Assert.False(cooler.activeSelf);
        Assert.Equal(1, gauge.gaugeValue);
        Assert.True(heat.color.a < 0.005f);
        // The spawn interval grows by EnemySpawnRateIncrease from the 100000 that Started set.
        Assert.Equal(100000 + Database.EnemySpawnRateIncrease, SpawnManager2.enemySpawnRateFrame);
    }

    [Fact]
    public void Enemies_SpawnAtTheRate_ChasersTurnToTheShip_AimersAimThenDash_AndTheBaseOrOutlineRemovesThem()
    {
        var play = Started(enemies: true);
        Database.EnemyRate = 1;

        // Exactly one spawn interval after the start yields a single chaser, 6 units from the
        // ship.
        play.Run($"frames {Database.EnemySpawnRate}");
        GameObject chaser = Assert.Single(ActiveEnemies("EnemyContainer"));
        Assert.Equal(6, Vector2.Distance(chaser.transform.position, Ship.position), 1);
        // Turned 90 degrees off the ship. After 20 frames its right axis must be 30 to 50 degrees
        // off, which means it turned 40 to 60 degrees toward the ship.
        chaser.transform.rotation = Quaternion.Euler(0, 0, AngleTo(chaser.transform.position, Ship.position) + 90);
        play.Run("frames 20");
        Assert.InRange(Vector2.Angle(chaser.transform.right, Ship.position - chaser.transform.position), 30, 50);

        Database.EnemyRate = 0;
        // With the rate at 0, the next spawn is an aimer. Until gets one spawn interval as its
        // frame limit.
        Assert.True(play.Until(() => ActiveEnemies("Enemy1Container").Length == 1, Database.EnemySpawnRate));
        var aimer = ActiveEnemies("Enemy1Container")[0].GetComponent<Enemy_1Script>();
        Assert.False(aimer.enemyMoveStart);
        // The aimer is still holding after 35 frames and moving after 65, dashing at speed 10.
        play.Run("frames 35");
        Assert.False(aimer.enemyMoveStart);
        play.Run("frames 30");
        Assert.True(aimer.enemyMoveStart);
        Assert.Equal(10, aimer.enemy_rb.velocity.magnitude, 2);

        // At x 1.4 the chaser is inside the base and goes within a frame. Re-enabled at y -9.8,
        // outside the outline (9 to 10 units, per DeathByTheOutline), it goes again.
        chaser.transform.position = new Vector3(1.4f, 0, 0);
        play.Run("frames 1");
        Assert.False(chaser.activeSelf);
        chaser.SetActive(true);
        chaser.transform.position = new Vector3(0, -9.8f, 0);
        play.Run("frames 1");
        Assert.False(chaser.activeSelf);
    }

    [Fact]
    public void Heat_BuildsAwayFromTheBase_AndClearsBackAtIt()
    {
        var play = Started();
        Image heat = Play.Find<Image>("heatPanel");

        // 40 frames tilted away and then 10 level frames, still off the base. Heat keeps rising,
        // and only the alpha of the pure red panel changes.
        play.Run("tilt 0.3 0 -1", "frames 40");
        float warm = heat.color.a;
        play.Run("tilt 0 0 -1", "frames 10");
        Assert.True(warm > 0 && heat.color.a > warm);
        Assert.Equal(new Color(1, 0, 0, heat.color.a), heat.color);

        // Back within 0.3 of the base, 30 level frames bring alpha to exactly 0.
        Assert.True(FlyTo(play, () => Vector3.zero, () => ((Vector2)Ship.position).magnitude < 0.3f));
        play.Run("tilt 0 0 -1", "frames 30");
        Assert.Equal(0, heat.color.a);
    }

    [Fact]
    public void Trackers_PointAtTheCoinTheBaseAndFarEnemies_AndHideWhenNear()
    {
        var play = Started(enemies: true);
        Database.EnemyRate = 1;
        // One frame past the spawn interval, so the chaser and its tracker exist.
        play.Run($"frames {Database.EnemySpawnRate + 1}");
        GameObject coin = GameObject.FindWithTag("Coin");
        GameObject chaser = Assert.Single(ActiveEnemies("EnemyContainer"));
        GameObject coinTracker = Play.Find("coinTracker"), baseTracker = Play.Find("baseTracker");
        // Trackers under enemyTrackers are matched to enemies by the same sibling index.
        GameObject enemyTracker = Play.Find("enemyTrackers").transform.GetChild(chaser.transform.GetSiblingIndex()).gameObject;

        // The ship starts on the base, so the base tracker is hidden while the coin and enemy
        // trackers show.
        Assert.True(coinTracker.activeSelf && !baseTracker.activeSelf && enemyTracker.activeSelf);
        Assert.Equal(AngleTo(Ship.position, coin.transform.position), coinTracker.transform.rotation.eulerAngles.z, 1);
        Assert.Equal(AngleTo(Ship.position, chaser.transform.position), enemyTracker.transform.rotation.eulerAngles.z, 1);

        Assert.True(FlyTo(play, () => coin.transform.position, () => Vector2.Distance(coin.transform.position, Ship.position) < 2));
        play.Run("tilt 0 0 -1", "frames 1");
        Assert.False(coinTracker.activeSelf);
        Assert.Equal(AngleTo(Ship.position, Vector3.zero), baseTracker.transform.rotation.eulerAngles.z, 1);
        // Checked against wherever the flight stopped. The base tracker shows at 4 or more units
        // from the origin and hides below that.
        Assert.Equal(((Vector2)Ship.position).magnitude >= 4, baseTracker.activeSelf);
    }

    [Fact]
    public void Score_RisesWhileTheRunLasts_AndTwiceAsFastOverclocked()
    {
        var play = Started();

        // 60 plain frames give 5 or 6 points. The 60 overclocked frames that follow give 11 to 13,
        // about double.
        play.Run("frames 60");
        int score = Database.PlayerScore;
        Assert.InRange(score, 5, 6);
        Assert.Contains("pointText: Score : " + score, play.Show());
        play.Run("tap GameManager.OnClickOverClock", "frames 60", "tap GameManager.OffClickOverClock");
        Assert.InRange(Database.PlayerScore - score, 11, 13);
    }

    [Fact]
    public void Overclock_WhileHeld_SlowsEnemiesAndShip_ZoomsIn_AndDrainsTheGaugeUntilEmpty()
    {
        var play = Started(enemies: true);
        Database.EnemyRate = 1;
        // 60 frames past the spawn, so the chaser has built up speed to compare against.
        play.Run($"frames {Database.EnemySpawnRate + 60}");
        var chaser = Assert.Single(ActiveEnemies("EnemyContainer")).GetComponent<Rigidbody2D>();
        var gauge = Play.Find<OverClockManager>("OverClockManager");
        Camera camera = Play.Find<Camera>("Main Camera");
        float speed = chaser.velocity.magnitude, size = camera.orthographicSize;
        // step is the ship's move over 3 frames at a steady tilt, measured before overclock. The
        // same 3 frames overclocked must move a third as far.
        play.Run("tilt -0.3 0 -1", "frames 1");
        float x = Ship.position.x;
        play.Run("frames 3");
        float step = x - Ship.position.x;

        play.Run("tap GameManager.OnClickOverClock", "frames 3");
        x = Ship.position.x;
        play.Run("frames 3");
        Assert.True(Database.OverClockFlag);
        Assert.Equal(step / 3, x - Ship.position.x, 2);
        Assert.True(chaser.velocity.magnitude < speed * 0.2f);
        Assert.True(camera.orthographicSize < size && gauge.gaugeValue < 1);

        // Held for 120 level frames, the gauge empties and overclock turns itself off. Adding a
        // full gauge turns it back on within 2 frames with no new tap, until OffClickOverClock.
        play.Run("tilt 0 0 -1", "frames 120");
        Assert.Equal(0, gauge.gaugeValue);
        Assert.False(Database.OverClockFlag);
        OverClockManager.AddGauge(1);
        play.Run("frames 2");
        Assert.True(Database.OverClockFlag);
        play.Run("tap GameManager.OffClickOverClock", "frames 1");
        Assert.False(Database.OverClockFlag);
    }

    [Fact]
    public void Pause_StopsEverythingAndTheMusic_AndResumeGoesOn()
    {
        var play = Started(enemies: true);
        Database.EnemyRate = 1;
        // The tilt is applied after the frames, so the ship starts moving only now. One chaser
        // exists 30 frames past its spawn.
        play.Run($"frames {Database.EnemySpawnRate + 30}", "tilt -0.2 0 -1");
        GameObject chaser = Assert.Single(ActiveEnemies("EnemyContainer"));
        AudioSource[] music = { Play.Find<AudioSource>("audBackGroundMusic_0"), Play.Find<AudioSource>("audBackGroundMusic_1") };

        play.Run("tap PauseScript.OnPauseClick", "frames 1");
        // Snapshot of ship, chaser and score, compared whole after 120 paused frames and again
        // after resuming.
        var paused = (Ship.position, chaser.transform.position, Database.PlayerScore);
        play.Run("frames 120");
        Assert.Equal(paused, (Ship.position, chaser.transform.position, Database.PlayerScore));
        Assert.Single(ActiveEnemies("EnemyContainer"));
        Assert.DoesNotContain(music, m => m.isPlaying);

        play.Run("tap PauseScript.OnResumeClick", "frames 30");
        Assert.NotEqual(paused, (Ship.position, chaser.transform.position, Database.PlayerScore));
        Assert.Contains(music, m => m.isPlaying);
    }

    [Fact]
    public void DeathByAnEnemy_TheShipGoes_AndTheReturnPanelShowsTheScoreTheNewHighScoreAndTheCoins()
    {
        var play = Started(enemies: true);
        Database.EnemyRate = 1;
        // Flies out for 40 frames and then parks. The test waits up to 900 frames for an enemy to
        // reach the ship.
        play.Run("tilt 0.3 0 -1", "frames 40", "tilt 0 0 -1");

        Assert.True(play.Until(() => !Play.Find("Player").activeSelf, 900));
        Assert.True(Play.Find<AudioSource>("audPlayerDeath").isPlaying);
        // After the death, 121 frames bring up the return panel.
        play.Run("frames 121");

        string[] panel = play.Show();
        Assert.Contains("txtScore: " + Database.PlayerScore, panel);
        // The new player's high score was 0, so the run's score shows as the new high. No coin was
        // delivered, so coins read +0.
        Assert.Contains("txtHighScore: +" + Database.PlayerScore, panel);
        Assert.Contains("txtCoins: +0", panel);
    }

    [Fact]
    public void DeathByTheOutline_TheShipGoes()
    {
        var play = Started();

        // A steady tilt toward +x until the ship vanishes. The crash happens 9 to 10 units out and
        // ends the run.
        play.Run("tilt 0.3 0 -1");

        Assert.True(play.Until(() => !Play.Find("Player").activeSelf));
        Assert.InRange(Vector2.Distance(Ship.position, Vector2.zero), 9, 10);
        Assert.False(Database.GameStartFlag);
    }

    // Takes the coin home once, then flies into the outline.
    private static void DeliverThenDie(Play play)
    {
        GameObject coin = GameObject.FindWithTag("Coin");
        Assert.True(FlyTo(play, () => coin.transform.position, () => Database.GetCoinStatus));
        // Combo reaching 1 marks the delivery at the base.
        Assert.True(FlyTo(play, () => Vector3.zero, () => Database.Combo == 1));
        play.Run("tilt 0.3 0 -1");
        Assert.True(play.Until(() => !Play.Find("Player").activeSelf));
        // The same 121 frames as the enemy death, so the return panel is up.
        play.Run("frames 121");
    }

    [Fact]
    public void ReviveByRewardedVideo_ClearsTheField_AndReopensModeSelection_KeepingScoreAndCoins()
    {
        // The tutorial is saved as finished so the rewarded ad can load, as the Tutorial test
        // shows.
        var play = Play.Returning(player => player.Data["Tutorial"] = "100");
        Started(play: play);
        DeliverThenDie(play);
        var run = (Database.PlayerScore, Database.PlayerCoin);
        Assert.True(AdMobManager.RewardBasedAd.IsLoaded());

        // Within one frame of the ad, the coin is removed, the spawn interval is back to
        // EnemySpawnRate and mode selection reopens. One more frame refills the gauge.
        play.Run("tap AdMobManagerIngame.ShowAD", "frames 1");

        Assert.Null(GameObject.FindWithTag("Coin"));
        Assert.Equal(Database.EnemySpawnRate, SpawnManager2.enemySpawnRateFrame);
        Assert.True(Play.Find("SelectModePanel").activeSelf && !Play.Find("returnMenu").activeSelf);
        play.Run("frames 1");
        Assert.Equal(1, Play.Find<OverClockManager>("OverClockManager").gaugeValue);
        // Levels the tilt left from the crash before restarting. After 30 frames the coins match
        // and the score has grown from the kept value.
        play.Run("tilt 0 0 -1", "tap GameManager.OnClickGameStart");
        Assert.True(play.Until(() => Database.GameStartFlag));
        play.Run("frames 30");
        Assert.Equal(run.PlayerCoin, Database.PlayerCoin);
        Assert.True(Database.PlayerScore > run.PlayerScore);
    }

    [Fact]
    public void ReturningToMain_AddsTheCoins_SavesTheHighScoreAndTheRaisedPriceTarget_AndShowsTheNewBalances()
    {
        var play = Started();
        DeliverThenDie(play);
        // Set after the death, so 2500 is what gets saved as the high score.
        Database.PlayerScore = 2500;
        // Seeds Unity's random with 7 and replays the expected draw: a roll of 1 to 99 picks a
        // range, and max is exclusive. Above 90 picks 251 to 349, 76 to 90 picks 50 to 149,
        // otherwise 151 to 249. Reseeding with 7 makes the game draw the same numbers, and the
        // saved target is that draw plus 10.
        UnityEngine.Random.InitState(7);
        int roll = UnityEngine.Random.Range(1, 100);
        int target = roll > 90 ? UnityEngine.Random.Range(251, 350) : roll > 75 ? UnityEngine.Random.Range(50, 150) : UnityEngine.Random.Range(151, 250);
        UnityEngine.Random.InitState(7);

        play.Run("tap GameManager.OnClickReturn");
        Assert.True(play.Until(() => Play.Find<Text>("loadingPanel/progressNum").text == "100%"));
        Assert.True(play.Until(() => Engine.Scene == GameConstants.SCENE_MAIN));

        PlayFabTitle.Player server = Play.Server;
        // The new player's 10 coins plus this run's delivery.
        Assert.Equal((11, 2500), (server.Currencies["CO"], server.Statistics["HighScore"]));
        Assert.Equal(target + 10, Database.PriceTarget);
        Assert.Equal(Database.PriceTarget.ToString(), server.Data["PriceTarget"]);
        string[] screen = play.Run("frames 1", "show").Split(Environment.NewLine);
        Assert.Contains("coin: 11", screen);
        Assert.Contains("highScore: 2500", screen);
    }

    [Fact]
    public void Tutorial_RunsItsStepsInOrderFromANewPlayer_EndsAt100Saved_AndThenAdsLoad()
    {
        var play = Play.MainScreen();
        var steps = new System.Collections.Generic.List<int> { TutorialManager.TutorialMode };
        // Appends only when the mode changes, so repeated reads of the same step are not
        // duplicated.
        void Record() { if (steps.LastOrDefault() != TutorialManager.TutorialMode) steps.Add(TutorialManager.TutorialMode); }
        // Records the mode on every frame Until checks, so a step held for one frame is still
        // caught.
        bool Wait(Func<bool> until) => play.Until(() => { Record(); return until(); });

        Assert.True(Wait(() => TutorialManager.TutorialMode == 1));
        Started(play: play);
        Assert.True(Wait(() => TutorialManager.TutorialMode == 3));
        play.Run("tap GameManager.ShowedTutorial_3");
        Assert.True(Wait(() => TutorialManager.TutorialMode == 4));
        GameObject coin = GameObject.FindWithTag("Coin");
        Assert.True(FlyTo(play, () => coin.transform.position, () => { Record(); return TutorialManager.TutorialMode == 5; }));
        Assert.True(FlyTo(play, () => Vector3.zero, () => { Record(); return TutorialManager.TutorialMode == 6; }));
        // Taps through steps 6 and 7, then flies out to crash. Step 8 never appears in the
        // sequence asserted below.
        play.Run("tap GameManager.ShowedTutorial_6", "tap GameManager.ShowedTutorial_7", "tilt 0.3 0 -1");
        Record();
        Assert.True(Wait(() => TutorialManager.TutorialMode == 9));
        play.Run("tap GameManager.OnClickReturn");
        Assert.True(Wait(() => TutorialManager.TutorialMode == 10));
        // Selling a single coin on the main screen is what takes the tutorial from 10 to 100.
        play.Run("tap UIManager.OnClickSellCoin", "frames 1", "tap UIManager.OffClickSellCoin", "frames 2");
        Record();

        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 9, 10, 100 }, steps);
        Assert.Equal("100", Play.Server.Data["Tutorial"]);
        EnterGame(play);
        play.Run("frames 2");
        // Once 100 is saved, the rewarded ad loads within 2 frames of entering the game.
        Assert.True(AdMobManager.RewardBasedAd.IsLoaded());
    }

    [Fact]
    public void BackKey_InTheGame_OpensTheExitPanel()
    {
        var play = Play.MainScreen();
        EnterGame(play);

        play.Run("back");

        Assert.True(Play.Find("pnlExit").activeSelf);
    }
}
