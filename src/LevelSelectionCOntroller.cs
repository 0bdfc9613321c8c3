/*
 * Level-selection screen. It applies the saved music mute on start, stores the chosen level
 * number, and shows one loading-panel child for starting a level or another for going back to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionCOntroller : MonoBehaviour
{

    public GameObject loading;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetString("music", "1") == "0")
        {
            GameObject.Find("Music").GetComponent<AudioSource>().mute = true;
        }
        else
        {
            GameObject.Find("Music").GetComponent<AudioSource>().mute = false;
        }
    }

    public void StartLevel(int level)
    {
        GetComponent<AudioSource>().Play();
        // This is the 1-based number that GameManager's Awake switches on. StartLevel itself
        // doesn't load a scene.
        PlayerPrefs.SetInt("StartCommandoLevel", level);
        loading.SetActive(true);
        loading.transform.GetChild(1).gameObject.SetActive(true);
        
    }

    public void Back()
    {
        GetComponent<AudioSource>().Play();
        loading.SetActive(true);
        loading.transform.GetChild(0).gameObject.SetActive(true);
        Loading.LoadScene("MainMenu");

    }
}
