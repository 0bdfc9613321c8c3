/*
 * Runs one mission scene. Awake reads the chosen level from PlayerPrefs, puts the player at the
 * matching spawn point and starts ActivateLevel, which after half a second enables that level's
 * object and counts its NPCAttack enemies. Start restores owned weapons, their ammo, first-aid
 * stock, image effects and music mute from PlayerPrefs. EnemyCount refreshes the kill counter and
 * schedules Fade once kills reach the total, and LevelComPlete turns headshots into currency and
 * unlocks the next level. The handlers that leave the scene set Time.timeScale back to 1 and save
 * ammo with CalculateAmmo first, and each ShowInterstitial call here is followed by a new
 * RequestInterstitial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameManager : MonoBehaviour
{

    public PlayerWeapons weapons;

    public FPSPlayer FPSPlayerComponent;

    public Text healTxt;
   

    public GameObject headShotAnim;

    public UnityStandardAssets.ImageEffects.BloomOptimized bloomOptimized;
    public UnityStandardAssets.ImageEffects.ColorCorrectionCurves colorCorrection;
    public UnityStandardAssets.ImageEffects.SunShafts sunShafts;
    public UnityStandardAssets.ImageEffects.GlobalFog fog;

    public GameObject levelLoadFadeObj;

    public GameObject Player;
    public GameObject PausePanel;
    public GameObject LevelCompletePanel;
    public GameObject GameOverPanel;
    public GameObject loadingPanel;

    public GameObject[] spawnPoint;
    public GameObject[] level;

    public Text enemiesKilledTxt;
    public Text HeadShotsTxt;
    public Text timeRemainingTxt;
    public Text timeRemaining;
    public Text warCashTxt;
    public Text goldCoinTxt;


    /// <summary>
    /// These counters are static, so they can be reached without a reference to this component.
    /// Start sets both to zero for each run.
    /// </summary>
    public static int enemiesKilled;
    public static int headShots;

    private int firstAidStock;
    /// <summary>
    /// Stays 0 until ActivateLevel has counted the enemies.
    /// </summary>
    private int totalEnemies;
    /// <summary>
    /// This is the 1-based level number that Awake switches on.
    /// </summary>
    private int startLevel;

    private Text enemyCountTxt;

    private void Awake()
    {
        startLevel = PlayerPrefs.GetInt("StartCommandoLevel", 1);

        // Levels 1 to 10 use spawn point and level index n-1, and levels 11 to 15 reuse earlier
        // indices (11→7, 12→2, 13→6, 14→8, 15→3), so both arrays need at least 10 entries. A value
        // outside 1 to 15 matches no case, so the player isn't moved and no level is activated.
        switch (startLevel)
        {
            case 1:
                {
                    Player.transform.position = spawnPoint[0].transform.position;
                    Player.transform.rotation = spawnPoint[0].transform.rotation;
                    StartCoroutine(ActivateLevel(0));
                    break;
                }
            case 2:
                {
                    Player.transform.position = spawnPoint[1].transform.position;
                    Player.transform.rotation = spawnPoint[1].transform.rotation;
                    StartCoroutine(ActivateLevel(1));
                    break;
                }
            case 3:
                {
                    Player.transform.position = spawnPoint[2].transform.position;
                    Player.transform.rotation = spawnPoint[2].transform.rotation;
                    StartCoroutine(ActivateLevel(2));
                    break;
                }
            case 4:
                {
                    Player.transform.position = spawnPoint[3].transform.position;
                    Player.transform.rotation = spawnPoint[3].transform.rotation;
                    StartCoroutine(ActivateLevel(3));
                    break;
                }
            case 5:
                {
                    Player.transform.position = spawnPoint[4].transform.position;
                    Player.transform.rotation = spawnPoint[4].transform.rotation;
                    StartCoroutine(ActivateLevel(4));
                    break;
                }
            case 6:
                {
                    Player.transform.position = spawnPoint[5].transform.position;
                    Player.transform.rotation = spawnPoint[5].transform.rotation;
                    StartCoroutine(ActivateLevel(5));
                    break;
                }
            case 7:
                {
                    Player.transform.position = spawnPoint[6].transform.position;
                    Player.transform.rotation = spawnPoint[6].transform.rotation;
                    StartCoroutine(ActivateLevel(6));
                    break;
                }
            case 8:
                {
                    Player.transform.position = spawnPoint[7].transform.position;
                    Player.transform.rotation = spawnPoint[7].transform.rotation;
                    StartCoroutine(ActivateLevel(7));
                    break;
                }
            case 9:
                {
                    Player.transform.position = spawnPoint[8].transform.position;
                    Player.transform.rotation = spawnPoint[8].transform.rotation;
                    StartCoroutine(ActivateLevel(8));
                    break;
                }
            case 10:
                {
                    Player.transform.position = spawnPoint[9].transform.position;
                    Player.transform.rotation = spawnPoint[9].transform.rotation;
                    StartCoroutine(ActivateLevel(9));
                    break;
                }
            case 11:
                {
                    Player.transform.position = spawnPoint[7].transform.position;
                    Player.transform.rotation = spawnPoint[7].transform.rotation;
                    StartCoroutine(ActivateLevel(7));
                    break;
                }
            case 12:
                {
                    Player.transform.position = spawnPoint[2].transform.position;
                    Player.transform.rotation = spawnPoint[2].transform.rotation;
                    StartCoroutine(ActivateLevel(2));
                    break;
                }
            case 13:
                {
                    Player.transform.position = spawnPoint[6].transform.position;
                    Player.transform.rotation = spawnPoint[6].transform.rotation;
                    StartCoroutine(ActivateLevel(6));
                    break;
                }
            case 14:
                {
                    Player.transform.position = spawnPoint[8].transform.position;
                    Player.transform.rotation = spawnPoint[8].transform.rotation;
                    StartCoroutine(ActivateLevel(8));
                    break;
                }
            case 15:
                {
                    Player.transform.position = spawnPoint[3].transform.position;
                    Player.transform.rotation = spawnPoint[3].transform.rotation;
                    StartCoroutine(ActivateLevel(3));
                    break;
                }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)      //---checks if the app is in foreground.
        {
        }
    }


    /// <summary>
    /// The half-second wait uses scaled time and also lets Start look up enemyCountTxt before
    /// EnemyCount needs it. Only active NPCAttack objects are counted, so only enemies under
    /// objects active at that moment make up the total. If none are found, the total is 0 and
    /// EnemyCount schedules Fade right away.
    /// </summary>
    IEnumerator ActivateLevel(int index)
    {
        yield return new WaitForSeconds(0.5f);
        level[index].SetActive(true);
        totalEnemies = FindObjectsOfType<NPCAttack>().Length;
        EnemyCount();
    }

    void Start()
    {

       

        // Index 0 is skipped. A weapon counts as owned if its name key holds 1, and "Pistol" is
        // always owned.
        for (int i = 1; i < weapons.weaponOrder.Length; i++)
        {
            if (PlayerPrefs.GetInt(weapons.weaponOrder[i].name, 0) == 1 || weapons.weaponOrder[i].name.Equals("Pistol"))
            {
                weapons.weaponOrder[i].GetComponent<WeaponBehavior>().haveWeapon = true;
                // Katana and Sheild carry no ammo. Other weapons read their saved "<name> Ammo"
                // string, which defaults to "0", and int.Parse throws if that string isn't an
                // integer.
                if (weapons.weaponOrder[i].name.Equals("Katana") || weapons.weaponOrder[i].name.Equals("Sheild"))
                {
                    weapons.weaponOrder[i].GetComponent<WeaponBehavior>().ammo = 0;

                }
                else
                {
                    weapons.weaponOrder[i].GetComponent<WeaponBehavior>().ammo = int.Parse(PlayerPrefs.GetString(weapons.weaponOrder[i].name + " Ammo", "0"));
                }

            }
        }

        firstAidStock = PlayerPrefs.GetInt("firstaidstock", 0);
        enemiesKilled = 0;
        headShots = 0;

        healTxt.text = firstAidStock.ToString();


        // Requires a scene object named "EnemyCountText" that has a Text component.
        enemyCountTxt = GameObject.Find("EnemyCountText").GetComponent<Text>();

        // "high" turns on all four effects and "low" turns them all off. Any other value,
        // including none saved, keeps only bloom and color correction.
        if (PlayerPrefs.GetString("qualitylevel") == "high")
        {
            bloomOptimized.enabled = true;
            colorCorrection.enabled = true;
            fog.enabled = true;
            sunShafts.enabled = true;


        }
        else if (PlayerPrefs.GetString("qualitylevel") == "low")
        {
            bloomOptimized.enabled = false;
            colorCorrection.enabled = false;
            sunShafts.enabled = false;
            fog.enabled = false;

        }
        else
        {
            bloomOptimized.enabled = true;
            colorCorrection.enabled = true;
            sunShafts.enabled = false;
            fog.enabled = false;

        }

        // Music is muted only when the saved value is "0", and the default is "1".
        if (PlayerPrefs.GetString("music", "1") == "0")
        {
            GameObject.Find("Music").GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GameObject.Find("Music").GetComponent<AudioSource>().mute = false;
        }

        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    /// <summary>
    /// Sets the static LevelLoadFade.LevelComplete flag before starting a 2-second fade to black on
    /// a new instance of the fade object.
    /// </summary>
    void Fade()
    {
        GameObject transition = Instantiate(levelLoadFadeObj);
        LevelLoadFade.LevelComplete = true;
        transition.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 2.0f, false);
    }

    /// <summary>
    /// For each weapon from index 1 on, saves ammo plus bulletsLeft under "&lt;name&gt; Ammo". For
    /// example, 20 in reserve and 7 left gives "27", which Start later loads back into ammo. This
    /// runs whether or not the weapon is owned, and for Katana and Sheild nothing is saved and
    /// in-memory ammo is set to 0.
    /// </summary>
    void CalculateAmmo()
    {
        for (int i = 1; i < weapons.weaponOrder.Length; i++)
        {
            if (weapons.weaponOrder[i].name.Equals("Katana") || weapons.weaponOrder[i].name.Equals("Sheild"))
            {
                weapons.weaponOrder[i].GetComponent<WeaponBehavior>().ammo = 0;

            }
            else
            {
                PlayerPrefs.SetString(weapons.weaponOrder[i].name + " Ammo", (weapons.weaponOrder[i].GetComponent<WeaponBehavior>().ammo + weapons.weaponOrder[i].GetComponent<WeaponBehavior>().bulletsLeft).ToString());
            }
        }
    }


    /// <summary>
    /// Saves ammo so quitting keeps the same totals as leaving through a menu button.
    /// </summary>
    void OnApplicationQuit()
    {
        CalculateAmmo();
    }


    /// <summary>
    /// Shows "killed / total", for example "3 / 12". When the two are equal, Fade runs 2 seconds
    /// later through Invoke, and that delay is scaled by Time.timeScale.
    /// </summary>
    public void EnemyCount()
    {
        enemyCountTxt.text = enemiesKilled.ToString() + " / " + totalEnemies.ToString();
        if (enemiesKilled == totalEnemies)
        {
            Invoke("Fade", 2);
        }
    }

    /// <summary>
    /// The click sound plays every time. A heal of 25 happens only when the player is below maximum
    /// health and at least one kit is left, and the reduced stock is saved immediately.
    /// </summary>
    public void PickUp_Health()
    {
        GetComponent<AudioSource>().Play();
        if (FPSPlayerComponent.hitPoints < FPSPlayerComponent.maximumHitPoints && firstAidStock > 0)
        {
            FPSPlayerComponent.HealPlayer(25, false);
            firstAidStock--;
            PlayerPrefs.SetInt("firstaidstock", firstAidStock);
            healTxt.text = firstAidStock.ToString();
        }
        else
        {
        }
    }

    /// <summary>
    /// A time scale of 0 freezes scaled-time updates, including the WaitForSeconds delays and
    /// Invoke timers in this class, until Resume or a scene-leaving handler sets it back to 1.
    /// </summary>
    public void Paused()
    {
        GetComponent<AudioSource>().Play();
        Time.timeScale = 0;
        PausePanel.SetActive(true);

        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    public void Resume()
    {
        GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }

    /// <summary>
    /// Time.timeScale is global and carries over between scenes, so it is reset before the reload.
    /// Ammo is saved first so that the reloaded scene's Start reads the current totals.
    /// </summary>
    public void Replay()
    {
        GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        CalculateAmmo();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Loading.LoadScene only records the target scene. The Loading component on the shown panel
    /// does the actual load in its Update.
    /// </summary>
    public void Home()
    {
        GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        loadingPanel.SetActive(true);
        CalculateAmmo();
        Loading.LoadScene("MainMenu");
    }

    /// <summary>
    /// The interstitial is shown after the load has only been queued, so it appears while the
    /// loading panel runs.
    /// </summary>
    public void NextLevel()
    {
        GetComponent<AudioSource>().Play();
        Time.timeScale = 1;
        loadingPanel.SetActive(true);
        CalculateAmmo();
        Loading.LoadScene("LevelSelection");
        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    public void Store()
    {
        GetComponent<AudioSource>().Play();

        Time.timeScale = 1;
        loadingPanel.SetActive(true);

        CalculateAmmo();
        Loading.LoadScene("Store");
    }

    /// <summary>
    /// War cash is 500 + 100 × headShots and gold is 20 + 10 × headShots, so 3 headshots give 800
    /// and 50. Each amount is parsed back from its text and added to the saved total.
    /// </summary>
    public void LevelComPlete()
    {
        Time.timeScale = 0;

        enemiesKilledTxt.text = enemiesKilled.ToString();
        HeadShotsTxt.text = headShots.ToString();
        timeRemainingTxt.text = timeRemaining.text;
        warCashTxt.text = (500 + 100 * headShots).ToString();
        goldCoinTxt.text = (20 + 10 * headShots).ToString();
        PlayerPrefs.SetInt("warcash", PlayerPrefs.GetInt("warcash", 0) + int.Parse(warCashTxt.text));
        PlayerPrefs.SetInt("goldcoins", PlayerPrefs.GetInt("goldcoins", 0) + int.Parse(goldCoinTxt.text));

        LevelCompletePanel.SetActive(true);

        // CommandoLevelCompleted holds the highest unlocked level and only goes up. For example, a
        // saved 4 after playing level 4 becomes 5, and replaying level 2 leaves 5 unchanged.
        if (PlayerPrefs.GetInt("CommandoLevelCompleted", 1) <= PlayerPrefs.GetInt("StartCommandoLevel", 1))
        {
            PlayerPrefs.SetInt("CommandoLevelCompleted", PlayerPrefs.GetInt("StartCommandoLevel") + 1);
        }


        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    public void GameOver()
    {
        Time.timeScale = 0;
        GameOverPanel.SetActive(true);
        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    /// <summary>
    /// Each call spawns a new copy of the prefab at its own default transform.
    /// </summary>
    public void HeadShotAnim()
    {
        Instantiate(headShotAnim);
    }
}
