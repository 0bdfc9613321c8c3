/*
 * Enables this level button when its level number is at most the saved highest unlocked level, and
 * then hides its first child if it has one. Otherwise the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelIconController : MonoBehaviour
{
    public int level;
    int unlockedLevels;
    // Use this for initialization
    void Start()
    {
         // The value is read only once, so unlocks saved while this screen is open don't show.
         unlockedLevels = PlayerPrefs.GetInt("CommandoLevelCompleted", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (level <= unlockedLevels)
        {
            GetComponent<Button>().enabled = true;
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            GetComponent<Button>().enabled = false;
        }
    }
}
