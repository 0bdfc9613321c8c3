/*
 * Sets up one weapon's shop entry at start: any weapon except "Pistol" shows the bullets panel if
 * bought, otherwise the buy panel. Saved ammo then fills the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGunManagment : MonoBehaviour {
	public GameObject buyBulletsPanel;
	public GameObject buyWeaponPanel;
	public Text ammo;
	
	void Start () {
		if (!gameObject.name.Equals("Pistol")) {
			if (PlayerPrefs.GetInt(gameObject.name, 0) == 1) {
				buyBulletsPanel.SetActive(true);
				buyWeaponPanel.SetActive(false);
			} else {
				buyBulletsPanel.SetActive(false);
				buyWeaponPanel.SetActive(true);
			}
		}
		// Without a saved value, the label shows "0".
		ammo.text = PlayerPrefs.GetString(gameObject.name + " Ammo", "0");
	}
	
	void Update () {
	
	}
}
