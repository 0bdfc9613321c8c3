/*
 * Fills a loading bar toward full every frame, shows the percentage, and starts an asynchronous
 * load of loadScene once the fill passes 90%.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;


public class LevelLoading : MonoBehaviour
{

    public Image loading;
    public Text loadTxt;
    public float speed;
    public string loadScene;
    bool once;
    bool loadOnce;

    void Start()
    {
        once = false;
        loadOnce = false;
    }

    void Update()
    {
        // Lerp covers a fixed fraction of the remaining gap each frame, so the fill slows as it
        // nears 1. With speed 2 at 60 fps, that is about 3% of the gap per frame.
        loading.fillAmount = Mathf.Lerp(loading.fillAmount, 1, speed * Time.deltaTime);
        loadTxt.text = Mathf.Round(loading.fillAmount * 100).ToString() + "%";

        if (loading.fillAmount > 0.9f && !loadOnce)
        {
            // loadOnce stops the load from starting again on later frames.
            SceneManager.LoadSceneAsync(loadScene);
            loadOnce = true;
        }
        if (loading.fillAmount > 0.55f && !once)
        {
            once = true;
        }
    }
}
