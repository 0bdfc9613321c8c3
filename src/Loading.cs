/*
 * Loads scenes through static state. LoadScene stores the target and sets a flag, and then a
 * Loading component moves its slider each frame, shows one interstitial at 60%, and loads the
 * scene at 98%.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;


public class Loading : MonoBehaviour
{
    private bool once;

    public Slider slider;
    public static string loadScene;
    static bool load;
    float loadingSpeed;
    // Use this for initialization
    void Start()
    {
        loadingSpeed = 0.3f;
        GoogleMobileAdsScript.Instance.RequestInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        if (load)
        {
            // At 0.3 per second from 0, the slider takes about 3.3 seconds to reach 0.98.
            slider.value += Time.deltaTime * loadingSpeed;
            if (slider.value >= 0.98f)
            {
                SceneManager.LoadScene(loadScene);
                // Clearing the static flag keeps the next scene's loader idle until LoadScene is
                // called again.
                load = false;
            }
            else if (slider.value >= 0.6f && !once)
            {
                GoogleMobileAdsScript.Instance.ShowInterstitial();
                GoogleMobileAdsScript.Instance.RequestInterstitial();
                once = true;
            }
        }
    }

    public static void LoadScene(string sceneName)
    {
        loadScene = sceneName;
        load = true;
    }
}
