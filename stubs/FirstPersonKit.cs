// Stand-in for the first-person kit that the gameplay scene runs on: the player, the weapons, the
// enemies and the level fade, with only what GameManager reads, sets and calls.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
    public int ammo;
    public int bulletsLeft;
}

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public float maximumHitPoints = 100;

    public void HealPlayer(float healAmt, bool isHitPoint)
    {
        hitPoints = Mathf.Min(hitPoints + healAmt, maximumHitPoints);
    }
}

/// <summary>Marks an enemy.</summary>
public class NPCAttack : MonoBehaviour { }

/// <summary>
/// Once the fade length has passed: a won level (LevelComplete set) goes to the scene's
/// GameManager.LevelComPlete, anything else reloads the scene.
/// </summary>
public class LevelLoadFade : MonoBehaviour
{
    public static bool LevelComplete;

    public void FadeAndLoadLevel(Color fadeColor, float fadeLength, bool fadeIn)
    {
        StartCoroutine(Fade(fadeLength));
    }

    IEnumerator Fade(float fadeLength)
    {
        yield return new WaitForSeconds(fadeLength);
        if (LevelComplete)
        {
            LevelComplete = false;
            FindObjectOfType<GameManager>().LevelComPlete();
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
