using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

public class MenuManager : MonoBehaviour
{

    public GameObject loadingPanel;
    public GameObject settingPanel;
    public GameObject rateUsPanel;
    public GameObject moreGamesPanel;
    public GameObject profilePanel;
    public GameObject quitPanel;

    public InputField playerName;
    public Text profileName;
    public Toggle music;
    public Toggle sound;
    public Toggle lowGraphics;
    public Toggle midGraphics;
    public Toggle highGraphics;

    public AudioClip buttonClick;

    Text warCash;
    Text goldCoins;

    void Start()
    {
        Time.timeScale = 1;
        warCash = GameObject.Find("WarCash").GetComponent<Text>();
        goldCoins = GameObject.Find("GoldCoins").GetComponent<Text>();

        warCash.text = PlayerPrefs.GetInt("warcash", 0).ToString();
        goldCoins.text = PlayerPrefs.GetInt("goldcoins", 0).ToString();
        profileName.text = PlayerPrefs.GetString("PlayerName", "Enter Your Name");

        if (PlayerPrefs.GetString("qualitylevel") == "high")
        {
            QualitySettings.SetQualityLevel(3, true);
        }
        else if (PlayerPrefs.GetString("qualitylevel") == "low")
        {
            QualitySettings.SetQualityLevel(0, true);
        }
        else
        {
            QualitySettings.SetQualityLevel(1, true);
        }

        if (PlayerPrefs.GetInt("GameLaunch", 1) == 1) // this is setting the in game ammo of pistol at the beginning of game  launch every first time.
        {
            PlayerPrefs.SetString("Pistol Ammo", "30");
            PlayerPrefs.SetInt("GameLaunch", 0);
        }
        if (PlayerPrefs.GetString("music", "1") == "0")
        {
            GameObject.Find("Music").GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GameObject.Find("Music").GetComponent<AudioSource>().mute = false;
        }
        GetComponent<AudioSource>().mute = PlayerPrefs.GetString("sound", "1") == "0";

        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            print("escp");
            quitPanel.SetActive(true);
        }
    }

    void ButtonClickEffect()
    {
        GetComponent<AudioSource>().clip = buttonClick;
        GetComponent<AudioSource>().Play();
    }

    public void Play()
    {
        ButtonClickEffect();
        loadingPanel.SetActive(true);
        Loading.LoadScene("LevelSelection");
    }

    public void Store()
    {
        ButtonClickEffect();
        loadingPanel.SetActive(true);
        Loading.LoadScene("Store");
    }

    public void RateUs()
    {
        ButtonClickEffect();
        rateUsPanel.SetActive(true);
    }

    public void CloseRateUs()
    {
        ButtonClickEffect();
        rateUsPanel.SetActive(false);
    }

    public void MoreGames()
    {
        ButtonClickEffect();
        moreGamesPanel.SetActive(true);
    }

    public void CloseMoreGames()
    {
        ButtonClickEffect();
        moreGamesPanel.SetActive(false);
    }

    public void ProfileInfo()
    {
        ButtonClickEffect();

        profilePanel.SetActive(true);
    }

    public void DoneProfileInfo()
    {
        ButtonClickEffect();
        PlayerPrefs.SetString("PlayerName", playerName.text);
        profileName.text = PlayerPrefs.GetString("PlayerName", "Enter Your Name");
        profilePanel.SetActive(false);
    }

    public void CloseProfileInfo()
    {
        ButtonClickEffect();
        profilePanel.SetActive(false);
    }

    public void Setting()
    {
        ButtonClickEffect();
        settingPanel.SetActive(true);
        GoogleMobileAdsScript.Instance.ShowInterstitial();
        GoogleMobileAdsScript.Instance.RequestInterstitial();

        if (PlayerPrefs.GetString("qualitylevel") == "high")
        {
            lowGraphics.isOn = false;
            midGraphics.isOn = false;
            highGraphics.isOn = true;
        }
        else if (PlayerPrefs.GetString("qualitylevel") == "low")
        {
            lowGraphics.isOn = true;
            midGraphics.isOn = false;
            highGraphics.isOn = false;
        }
        else
        {
            lowGraphics.isOn = false;
            midGraphics.isOn = true;
            highGraphics.isOn = false;
        }

        if (PlayerPrefs.GetString("music", "1") == "0")
        {
            music.isOn = false;
        }
        else
        {
            music.isOn = true;
        }
        sound.isOn = PlayerPrefs.GetString("sound", "1") != "0";
    }

 
    public void CloseSetting()
    {
        ButtonClickEffect();
        settingPanel.SetActive(false);
    }

    public void ToggleMusic(bool value)
    {

        ButtonClickEffect();
        if (value == true)
        {
            music.isOn = true;
            PlayerPrefs.SetString("music", "1");
            GameObject.Find("Music").GetComponent<AudioSource>().mute = false;
        }
        else
        {
            music.isOn = false;
            PlayerPrefs.SetString("music", "0");
            GameObject.Find("Music").GetComponent<AudioSource>().mute = true;
        }
    }

    public void ToggleSound(bool value)
    {
        ButtonClickEffect();
        if (value == true)
        {
            sound.isOn = true;
            GetComponent<AudioSource>().mute = false;
            PlayerPrefs.SetString("sound", "1");
        }
        else
        {
            sound.isOn = false;
            GetComponent<AudioSource>().mute = true;
            PlayerPrefs.SetString("sound", "0");
        }
    }

    public void ToggleLowGraphics(bool value)
    {
        ButtonClickEffect();
        if (value == true)
        {
            lowGraphics.isOn = true;
            midGraphics.isOn = false;
            highGraphics.isOn = false;
            QualitySettings.SetQualityLevel(0, true);
            PlayerPrefs.SetString("qualitylevel", "low");
        }
    }

    public void ToggleMidGraphics(bool value)
    {
        ButtonClickEffect();
        if (value == true)
        {
            lowGraphics.isOn = false;
            midGraphics.isOn = true;
            highGraphics.isOn = false;
            QualitySettings.SetQualityLevel(1, true);
            PlayerPrefs.SetString("qualitylevel", "mid");
        }
    }

    public void ToggleHighGraphics(bool value)
    {
        ButtonClickEffect();
        if (value == true)
        {
            lowGraphics.isOn = false;
            midGraphics.isOn = false;
            highGraphics.isOn = true;
            QualitySettings.SetQualityLevel(3, true);
            PlayerPrefs.SetString("qualitylevel", "high");
        }
    }

    public void StoreLink()
    {
        ButtonClickEffect();
    }

    public void RateusLink()
    {
        ButtonClickEffect();
    }

    public void ApplicationClosePanel()
    {
        ButtonClickEffect();
        quitPanel.SetActive(true);
    }

    public void QuitApplicationClosePanel()
    {
        ButtonClickEffect();
        quitPanel.SetActive(false);
    }

    public void CloseApplication()
    {
        ButtonClickEffect();
        #if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#else
                Application.Quit();
#endif
    }
}
