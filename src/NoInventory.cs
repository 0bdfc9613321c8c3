/*
 * Each time this object is enabled, it shows the no-inventory text only when the object is named
 * Knife, Katana or Sheild, and hides it otherwise.
 */
using UnityEngine;

public class NoInventory : MonoBehaviour
{

    public GameObject NoInvetoryTxt;
    // Use this for initialization
    void OnEnable()
    {
        if (gameObject.name.Equals("Knife") || gameObject.name.Equals("Katana") || gameObject.name.Equals("Sheild"))
        {
            NoInvetoryTxt.SetActive(true);
        }
        else
        {
            NoInvetoryTxt.SetActive(false);
        }
    }


}
