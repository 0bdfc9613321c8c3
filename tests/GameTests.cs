/*
 * Plays the game end to end. Each test opens scenes with Program.Open and feeds text commands
 * through Program.Run, then reads named scene objects, PlayerPrefs, Unity time and quality
 * settings, and the lines written to the console. The constructor resets shared static state and
 * captures console output before each test. Test parallelization is off for the assembly because
 * every test uses the same static engine, preferences and console. Helpers look objects up by
 * name, start a mission at a chosen level, and kill every enemy then wait out the fade.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the program joins it: the example's scenes and commands, from cleared
/// preferences and static state.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything the game writes through Console, and Printed searches it, so each ad
    /// line counted was emitted during the current test.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test method, so this runs before every test and clears
    /// the static values the previous test left behind.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        // The Store scene reads this as the carousel's starting weapon, and 0 shows KNIFE. Tests
        // that need another weapon set it before Program.Open, so it is put back here.
        StoreManagement.activeWeaponOnStart = 0;
        LevelLoadFade.LevelComplete = false;
        // Both ad flags are cleared so that ads behave normally unless a test sets them, as the
        // rewarded video test does near its end.
        InterstitialAd.noFill = RewardBasedVideoAd.closedEarly = false;
        Console.SetOut(output);
    }

    /// <summary>
    /// Runs the lines in order, one Program.Run call each, so a test can script a flow of waits,
    /// button presses and keys in a single statement.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so Get throws when the object is missing or
    /// hidden. Tests call it only on objects they expect to be visible.
    /// </summary>
    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static string Label(string name) { return Get<Text>(name).text; }
    /// <summary>
    /// Because Find skips inactive objects, this serves as an is-shown check for panels that are
    /// switched on and off.
    /// </summary>
    static bool Active(string name) { return GameObject.Find(name) != null; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// Counts whole output lines that match exactly once trimmed. Trim also drops a trailing
    /// carriage return, so CRLF output still matches.
    /// </summary>
    int Printed(string line) { return output.ToString().Split('\n').Count(l => l.Trim() == line); }

    static WeaponBehavior Weapon(string name)
    {
        // First throws if weaponOrder has no weapon of that name, which fails the test instead of
        // returning null.
        return Object.FindObjectOfType<PlayerWeapons>().weaponOrder.First(w => w.name == name).GetComponent<WeaponBehavior>();
    }

    static void Mission(int level)
    {
        // Written before the scene opens so the mission scene can read the chosen level while it
        // starts up.
        PlayerPrefs.SetInt("StartCommandoLevel", level);
        Program.Open("Mission");
        // The mission start test shows the level object is still inactive right after opening.
        // Spawn position, enemy count and level object are checked only after this wait.
        Do("wait 0.6");
    }

    static void KillAllAndFade(int headShots)
    {
        // The enemy count is taken once, before any kill, and i counts down, so the last headShots
        // kills are head kills. With three enemies and headShots 3, every kill is a head kill;
        // with headShots 0, none are.
        for (int i = Object.FindObjectsOfType<NPCAttack>().Length; i > 0; i--)
        {
            Do(i <= headShots ? "kill head" : "kill");
        }
        // Lets the end-of-level fade finish so that the level complete panel and its reward labels
        // exist when the caller checks them.
        Do("wait 4.2");
    }

    [Fact]
    public void MainMenuOpensWithSavedValuesAndGivesFirstLaunchAmmoOnce()
    {
        // These saved values must appear on open. Quality "high" maps to quality level 3, and
        // music "0" mutes the Music source.
        PlayerPrefs.SetInt("warcash", 700);
        PlayerPrefs.SetInt("goldcoins", 40);
        PlayerPrefs.SetString("PlayerName", "Ava");
        PlayerPrefs.SetString("qualitylevel", "high");
        PlayerPrefs.SetString("music", "0");
        Program.Open("MainMenu");
        Assert.Equal(new[] { "700", "40", "Ava" }, new[] { Label("WarCash"), Label("GoldCoins"), Label("ProfileName") });
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(Get<AudioSource>("Music").mute);
        // No Pistol Ammo was saved, so opening the menu has to write the first launch amount.
        Assert.Equal("30", PlayerPrefs.GetString("Pistol Ammo"));

        // A value that is already saved must survive a second open and not be overwritten by the
        // first launch grant.
        PlayerPrefs.SetString("Pistol Ammo", "90");
        Program.Open("MainMenu");
        Assert.Equal("90", PlayerPrefs.GetString("Pistol Ammo"));
    }

    [Fact]
    public void ProfileSavesTheTypedName()
    {
        Program.Open("MainMenu");
        // Typing into NameInput and confirming must update both the label and the saved name, and
        // must close the panel.
        Do("MenuManager.ProfileInfo", "type NameInput Ava", "MenuManager.DoneProfileInfo");
        Assert.Equal("Ava", Label("ProfileName"));
        Assert.Equal("Ava", PlayerPrefs.GetString("PlayerName"));
        Assert.False(Active("ProfilePanel"));
        // Closing without pressing Done also leaves the panel hidden.
        Do("MenuManager.ProfileInfo", "MenuManager.CloseProfileInfo");
        Assert.False(Active("ProfilePanel"));
    }

    [Fact]
    public void SettingsFollowAndSaveTheToggles()
    {
        PlayerPrefs.SetString("qualitylevel", "low");
        PlayerPrefs.SetString("music", "0");
        Program.Open("MainMenu");
        Do("MenuManager.Setting");
        // Opening settings shows exactly one interstitial, and the toggles mirror the saved "low"
        // quality and the muted music.
        Assert.Equal(1, Printed("[ads] InterstitialAd shown"));
        Assert.True(Get<Toggle>("LowGraphicsToggle").isOn);
        Assert.False(Get<Toggle>("MusicToggle").isOn);

        // Music true saves "1" and unmutes Music. Sound false saves "0" and mutes the
        // MenuManager's own source. High graphics sets level 3 and unticks the low toggle.
        Do("MenuManager.ToggleMusic true", "MenuManager.ToggleSound false", "MenuManager.ToggleHighGraphics true");
        Assert.Equal(new[] { "1", "0", "high" }, new[] { PlayerPrefs.GetString("music"), PlayerPrefs.GetString("sound"), PlayerPrefs.GetString("qualitylevel") });
        Assert.False(Get<AudioSource>("Music").mute);
        Assert.True(Get<AudioSource>("MenuManager").mute);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(Get<Toggle>("LowGraphicsToggle").isOn);

        // "mid" maps to quality level 1, and closing settings hides its panel.
        Do("MenuManager.ToggleMidGraphics true", "MenuManager.CloseSetting");
        Assert.Equal("mid", PlayerPrefs.GetString("qualitylevel"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(Active("SettingPanel"));
    }

    [Fact]
    public void RateUsAndMoreGamesPanelsOpenAndClose()
    {
        Program.Open("MainMenu");
        Do("MenuManager.RateUs", "MenuManager.MoreGames");
        Assert.True(Active("RateUsPanel") && Active("MoreGamesPanel"));
        Do("MenuManager.CloseRateUs", "MenuManager.CloseMoreGames");
        Assert.False(Active("RateUsPanel") || Active("MoreGamesPanel"));
    }

    [Fact]
    public void EscapeOpensTheQuitPanelAndQuitEndsTheProgram()
    {
        Program.Open("MainMenu");
        // Escape opens the quit prompt, and QuitApplicationClosePanel dismisses it without
        // quitting.
        Do("key Escape");
        Assert.True(Active("QuitPanel"));
        Do("MenuManager.QuitApplicationClosePanel");
        Assert.False(Active("QuitPanel"));
        // The test reads Engine.quit to observe the request to close the application.
        Do("MenuManager.ApplicationClosePanel", "MenuManager.CloseApplication");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LoadingFillsTheSliderShowsOneAdThenLoads()
    {
        Program.Open("MainMenu");
        // One second into the loading run, the slider must sit between 0.3 and 0.6, so the fill
        // follows elapsed time.
        Do("MenuManager.Play", "wait 1");
        Assert.InRange(Get<Slider>("LoadingPanel").value, 0.3f, 0.6f);
        // After 3.5 seconds in total the next scene is active, and only one interstitial was shown
        // along the way.
        Do("wait 2.5");
        Assert.Equal("LevelSelection", Scene());
        Assert.Equal(1, Printed("[ads] InterstitialAd shown"));
    }

    [Fact]
    public void EachLoadingButtonLoadsItsSceneAndMissionExitsSaveAmmo()
    {
        (string from, string command, string to)[] routes =
        {
            ("MainMenu", "MenuManager.Store", "Store"),
            ("Store", "StoreManagement.MainMenu", "MainMenu"),
            ("Store", "StoreManagement.LevelsMenu", "LevelSelection"),
            ("LevelSelection", "LevelSelectionCOntroller.Back", "MainMenu"),
            ("Mission", "GameManager.Home", "MainMenu"),
            ("Mission", "GameManager.NextLevel", "LevelSelection"),
            ("Mission", "GameManager.Store", "Store"),
        };
        // Each route opens its starting scene fresh, so one route's state cannot carry into the
        // next.
        foreach (var route in routes)
        {
            Program.Open(route.from);
            if (route.from == "Mission")
            {
                // The length of each target scene's name gives a distinct pistol ammo count: 8 for
                // MainMenu, 14 for LevelSelection, 5 for Store. The saved value therefore proves
                // that this exit wrote the current ammo.
                Weapon("Pistol").ammo = route.to.Length;
            }
            // 3.5 seconds covers the loading screen timed in the loading test.
            Do(route.command, "wait 3.5");
            Assert.Equal(route.to, Scene());
            if (route.from == "Mission")
            {
                Assert.Equal(route.to.Length.ToString(), PlayerPrefs.GetString("Pistol Ammo"));
            }
        }
    }

    [Fact]
    public void LevelIconsUnlockUpToTheCompletedCountAndStartLevelLoadsTheMission()
    {
        // With three levels completed, Level3 is playable and its first child is hidden. Level4 is
        // disabled and its first child is shown.
        PlayerPrefs.SetInt("CommandoLevelCompleted", 3);
        Program.Open("LevelSelection");
        Assert.True(Get<Button>("Level3").enabled);
        Assert.False(GameObject.Find("Level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Get<Button>("Level4").enabled);
        Assert.True(GameObject.Find("Level4").transform.GetChild(0).gameObject.activeSelf);

        // StartLevel stores the chosen level and loads the mission, where level 3 places the
        // player at x 300.
        Do("LevelSelectionCOntroller.StartLevel 3", "wait 3");
        Assert.Equal(3, PlayerPrefs.GetInt("StartCommandoLevel"));
        Assert.Equal("Mission", Scene());
        Assert.Equal(300, GameObject.Find("Player").transform.position.x);
    }

    [Fact]
    public void MissionStartPlacesThePlayerCountsEnemiesAndLoadsWeapons()
    {
        // Rifle and Katana are marked owned, Rifle has 45 saved rounds, and level 2 is chosen.
        PlayerPrefs.SetInt("Rifle", 1);
        PlayerPrefs.SetString("Rifle Ammo", "45");
        PlayerPrefs.SetInt("Katana", 1);
        PlayerPrefs.SetInt("firstaidstock", 2);
        PlayerPrefs.SetInt("StartCommandoLevel", 2);
        Program.Open("Mission");
        Assert.False(Active("Level2"));
        Do("wait 0.6");
        // Level 2 has three enemies, none of them killed yet, and it spawns the player at x 200.
        Assert.Equal("0 / 3", Label("EnemyCountText"));
        Assert.Equal(200, GameObject.Find("Player").transform.position.x);
        Assert.Equal(45, Weapon("Rifle").ammo);
        // Pistol counts as owned with no pref set, while Shotgun and Knife stay unavailable.
        Assert.True(Weapon("Pistol").haveWeapon && Weapon("Katana").haveWeapon);
        Assert.False(Weapon("Shotgun").haveWeapon || Weapon("Knife").haveWeapon);
        Assert.Equal("2", Label("FirstAidStock"));
    }

    /// <summary>
    /// Levels 11 to 15 reuse another level's spawn point and level object. For example, 11 uses x
    /// 800 and Level8, and 12 uses x 300 and Level3.
    /// </summary>
    [Theory]
    [InlineData(11, 800, "Level8")]
    [InlineData(12, 300, "Level3")]
    [InlineData(13, 700, "Level7")]
    [InlineData(14, 900, "Level9")]
    [InlineData(15, 400, "Level4")]
    public void LaterLevelsReuseSpawnPointsAndLevels(int level, float x, string levelObject)
    {
        Mission(level);
        Assert.Equal(x, GameObject.Find("Player").transform.position.x);
        Assert.True(Active(levelObject));
    }

    /// <summary>
    /// "high" enables all four effects, "mid" enables only bloom and colour correction, and "low"
    /// enables none.
    /// </summary>
    [Theory]
    [InlineData("high", true, true)]
    [InlineData("low", false, false)]
    [InlineData("mid", true, false)]
    public void ImageEffectsFollowTheQualitySetting(string quality, bool bloom, bool fog)
    {
        PlayerPrefs.SetString("qualitylevel", quality);
        Mission(1);
        Assert.Equal(bloom, Object.FindObjectOfType<BloomOptimized>().enabled);
        Assert.Equal(bloom, Object.FindObjectOfType<ColorCorrectionCurves>().enabled);
        Assert.Equal(fog, Object.FindObjectOfType<GlobalFog>().enabled);
        Assert.Equal(fog, Object.FindObjectOfType<SunShafts>().enabled);
    }

    [Fact]
    public void LastKillLeadsThroughTheFadeToTheRewards()
    {
        PlayerPrefs.SetInt("warcash", 100);
        Mission(1);
        // One head kill of level 1's two enemies moves the counter to 1 / 2 and shows the HeadShot
        // marker.
        Do("kill head");
        Assert.Equal("1 / 2", Label("EnemyCountText"));
        Assert.True(Active("HeadShot"));
        // The remaining enemy is killed without a head shot, which gives two kills and one head
        // shot.
        KillAllAndFade(0);
        Assert.True(Active("LevelCompletePanel"));
        // Rewards are 600 cash and 30 gold, added to the saved totals: 100 + 600 = 700 cash and 0
        // + 30 = 30 gold. Finishing level 1 raises the completed count to 2, and the panel freezes
        // time.
        Assert.Equal(new[] { "2", "1", "600", "30" }, new[] { Label("EnemiesKilled"), Label("HeadShots"), Label("WarCashReward"), Label("GoldCoinsReward") });
        Assert.Equal(700, PlayerPrefs.GetInt("warcash"));
        Assert.Equal(30, PlayerPrefs.GetInt("goldcoins"));
        Assert.Equal(2, PlayerPrefs.GetInt("CommandoLevelCompleted"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsTheUnlockCount()
    {
        // Finishing level 2 when five levels are already completed leaves the count at 5. Three
        // head kills of three enemies pay 800 cash and 50 gold.
        PlayerPrefs.SetInt("CommandoLevelCompleted", 5);
        Mission(2);
        KillAllAndFade(3);
        Assert.Equal(5, PlayerPrefs.GetInt("CommandoLevelCompleted"));
        Assert.Equal("800", Label("WarCashReward"));
        Assert.Equal("50", Label("GoldCoinsReward"));
    }

    [Fact]
    public void FirstAidHealsTheHurtPlayerAndSavesTheStock()
    {
        PlayerPrefs.SetInt("firstaidstock", 1);
        Mission(1);
        FPSPlayer player = Object.FindObjectOfType<FPSPlayer>();
        // At full health the kit is not used, so the stock stays at 1.
        Do("GameManager.PickUp_Health");
        Assert.Equal(1, PlayerPrefs.GetInt("firstaidstock"));

        // After 40 damage the kit heals the player to 85 hit points, and the stock drops to 0 in
        // both the label and the prefs.
        Do("hurt 40", "GameManager.PickUp_Health");
        Assert.Equal(85, player.hitPoints);
        Assert.Equal("0", Label("FirstAidStock"));
        Assert.Equal(0, PlayerPrefs.GetInt("firstaidstock"));

        // With no kits left, another use leaves the hit points unchanged.
        Do("GameManager.PickUp_Health");
        Assert.Equal(85, player.hitPoints);
    }

    [Fact]
    public void PauseResumeAndReplaySaveReserveAndLoadedRounds()
    {
        PlayerPrefs.SetInt("Rifle", 1);
        PlayerPrefs.SetInt("Katana", 1);
        Mission(1);
        // Pausing sets the time scale to 0 and shows the pause panel, and resuming restores 1 and
        // hides it.
        Do("GameManager.Paused");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PausePanel"));
        Do("GameManager.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("PausePanel"));

        // Replay saves reserve plus loaded rounds, 60 + 12 = 72, and the reloaded rifle starts
        // with 72 in reserve.
        Weapon("Rifle").ammo = 60;
        Weapon("Rifle").bulletsLeft = 12;
        Do("GameManager.Replay", "wait 0.1");
        Assert.Equal("72", PlayerPrefs.GetString("Rifle Ammo"));
        Assert.Equal("", PlayerPrefs.GetString("Katana Ammo"));
        Assert.Equal(72, Weapon("Rifle").ammo);
    }

    [Fact]
    public void GameOverShowsItsPanel()
    {
        Mission(1);
        // Game over shows its panel and freezes time, as level complete does.
        Do("GameManager.GameOver");
        Assert.True(Active("GameOverPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TimerShowsElapsedMinutesAndSeconds()
    {
        Program.Open("Mission");
        // At 59.7 seconds the timer truncates to 00:59. Another 0.5 seconds makes 60.2 seconds,
        // which rolls over to 01:00.
        Do("wait 59.7");
        Assert.Equal("00:59", Label("Timer"));
        Do("wait 0.5");
        Assert.Equal("01:00", Label("Timer"));
    }

    [Fact]
    public void StoreCarouselWrapsAndSwitchesPanels()
    {
        Program.Open("Store");
        Assert.Equal("KNIFE", Label("WeaponLabel"));
        Assert.True(Active("NoInventoryText"));
        Do("StoreManagement.NextWeapon");
        Assert.Equal("PISTOL", Label("WeaponLabel"));
        Assert.False(Active("NoInventoryText"));
        // From PISTOL, two steps back reach KNIFE and then wrap to the last entry, SHEILD. One
        // step forward then wraps back to KNIFE.
        Do("StoreManagement.PrevWeapon", "StoreManagement.PrevWeapon");
        Assert.Equal("SHEILD", Label("WeaponLabel"));
        Assert.True(Active("NoInventoryText"));
        Do("StoreManagement.NextWeapon");
        Assert.Equal("KNIFE", Label("WeaponLabel"));

        // The store panels are exclusive: showing one hides the others, and Knife is hidden
        // together with the weapon panel.
        Do("StoreManagement.ActivateGrenadePanel");
        Assert.True(Active("GrenadePanel"));
        Assert.False(Active("WeaponPanel") || Active("Knife"));
        Do("StoreManagement.ActivateFirstAidPanel");
        Assert.True(Active("FirstAidPanel") && !Active("GrenadePanel"));
        Do("StoreManagement.ActivateWeaponsPanel");
        Assert.True(Active("WeaponPanel") && Active("Knife") && !Active("FirstAidPanel"));
    }

    [Fact]
    public void WeaponsAreBoughtWithGoldAndOwnedOnesShowTheirAmmo()
    {
        PlayerPrefs.SetInt("goldcoins", 250);
        // Index 2 starts the carousel on the rifle.
        StoreManagement.activeWeaponOnStart = 2;
        Program.Open("Store");
        // The purchase takes the gold from 250 to 50, marks Rifle owned, and swaps the buy button
        // for the bullets view.
        Do("StoreManagement.BuyWeapon BuyRifle");
        Assert.Equal(50, PlayerPrefs.GetInt("goldcoins"));
        Assert.Equal("50", Label("GoldCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rifle"));
        Assert.True(Active("RifleBullets") && !Active("BuyRifle"));

        // With only 50 gold, the BuyShotgun purchase is refused with OutOfGoldPanel, and neither
        // the gold nor the ownership changes.
        Do("StoreManagement.NextWeapon", "StoreManagement.BuyWeapon BuyShotgun");
        Assert.True(Active("OutOfGoldPanel"));
        Assert.Equal(50, PlayerPrefs.GetInt("goldcoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Shotgun"));

        // Reopening the store with saved rifle ammo shows the owned view with 45 in the ammo
        // label.
        PlayerPrefs.SetString("Rifle Ammo", "45");
        StoreManagement.activeWeaponOnStart = 2;
        Program.Open("Store");
        Assert.True(Active("RifleBullets") && !Active("BuyRifle"));
        Assert.Equal("45", Label("ammo"));
    }

    [Fact]
    public void BulletsAndFirstAidKitsAreBoughtWithCash()
    {
        PlayerPrefs.SetInt("warcash", 150);
        PlayerPrefs.SetString("Pistol Ammo", "30");
        // Index 1 is the pistol, which follows KNIFE in the carousel.
        StoreManagement.activeWeaponOnStart = 1;
        Program.Open("Store");
        // Adding pistol bullets raises the saved ammo from 30 to 60, and the label follows.
        Do("StoreManagement.BuyBullets AddPistolBullets");
        Assert.Equal("60", PlayerPrefs.GetString("Pistol Ammo"));
        Assert.Equal("60", Label("ammo"));
        Do("StoreManagement.ActivateFirstAidPanel", "StoreManagement.AddFirstAid BuyFirstAid");
        Assert.Equal("1", Label("FirstAidStock"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstaidstock"));
        // The bullets and one kit together spend all 150 cash.
        Assert.Equal("0", Label("WarCash"));

        // With 0 cash the second kit is refused with OutOfCashPanel, and the stock and cash stay
        // as they were.
        Do("StoreManagement.AddFirstAid BuyFirstAid");
        Assert.True(Active("OutOfCashPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstaidstock"));
        Assert.Equal(0, PlayerPrefs.GetInt("warcash"));
    }

    [Fact]
    public void RewardedVideoGivesGoldOrCashAndPanelsOpenAndCancel()
    {
        Program.Open("Store");
        Do("StoreManagement.FreeGold");
        Assert.True(Active("FreeGoldPanel"));
        // The gold panel watched with false pays 50 gold, and the cash panel watched with true
        // pays 100 cash. Both count as shown rewarded videos.
        Do("StoreManagement.WatchRewardedVideo false", "StoreManagement.FreeCash", "StoreManagement.WatchRewardedVideo true");
        Assert.Equal(2, Printed("[ads] RewardBasedVideoAd shown"));
        Assert.Equal(50, PlayerPrefs.GetInt("goldcoins"));
        Assert.Equal("100", Label("WarCash"));
        Assert.True(Active("FreeCashPanel") && !Active("FreeGoldPanel"));
        Do("StoreManagement.MoreGames");
        Assert.True(Active("MoreGamesPanel") && !Active("FreeCashPanel"));
        Do("StoreManagement.CancelButton");
        Assert.False(Active("MoreGamesPanel"));

        // With early close and no fill both set, two more attempts show only one video between
        // them, pay nothing, and end on VideoNotAvailablePanel.
        RewardBasedVideoAd.closedEarly = InterstitialAd.noFill = true;
        Do("StoreManagement.WatchRewardedVideo true", "StoreManagement.WatchRewardedVideo true");
        Assert.Equal(3, Printed("[ads] RewardBasedVideoAd shown"));
        Assert.Equal("100", Label("WarCash"));
        Assert.True(Active("VideoNotAvailablePanel"));
    }

    [Fact]
    public void QualityButtonsAreLabelledAndSetTheirLevel()
    {
        Program.Open("MainMenu");
        Do("QualityManager.OpenQualityPanel");
        // The button named "2" must carry Unity's quality name at index 2.
        Assert.Equal(QualitySettings.names[2], GameObject.Find("2").GetComponentInChildren<Text>().text);
        Do("QualityManager.SetQuality 4");
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Do("QualityManager.CloseQualityPanel");
        Assert.False(Active("QualityPanel"));
    }

    [Fact]
    public void WaterOffsetScrollsAndWraps()
    {
        Program.Open("Mission");
        // Reads the shared material of the first Renderer Unity finds and tracks its _WaveOffset.
        Material water = Object.FindObjectOfType<Renderer>().sharedMaterial;
        float first = water.GetVector("_WaveOffset").x;
        // After 45 seconds the offset must have moved, yet every component stays within 0 to
        // 0.9999, so the values wrap instead of growing.
        Do("wait 45");
        Vector4 offset = water.GetVector("_WaveOffset");
        Assert.NotEqual(first, offset.x);
        Assert.All(new[] { offset.x, offset.y, offset.z, offset.w }, v => Assert.InRange(v, 0, 0.9999f));
    }
}
