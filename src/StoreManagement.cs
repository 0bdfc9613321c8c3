/*
 * Drives the store scene: it cycles through a ring of weapon models with matching info panels,
 * switches between weapon, grenade and first-aid tabs, and toggles popup panels. Gold and war cash
 * are kept in the PlayerPrefs keys "goldcoins" and "warcash". Purchases write PlayerPrefs first,
 * then RefreshPlayerPrefs, AddCash or AddGold copy the balances into the two labels that Start
 * finds, so Start must run before any button handler. The static activeWeaponOnStart remembers the
 * selected weapon while the app runs. Rewarded videos go through GoogleMobileAdsScript, and the
 * addCash flag picks which currency the completion callback grants.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using UnityStandardAssets.ImageEffects;

public class StoreManagement : MonoBehaviour {
	// Activate Weapon Panel
	public GameObject weaponPanel;
	public Text weaponLabel;
	/// <summary>
	/// Indexed in step with weapons, so both arrays need the same length and order.
	/// </summary>
	public GameObject[] weaponInfoPanels;
	// Deal with weapons
	public static int activeWeaponOnStart;
	/// <summary>
	/// Set from weapons.Length in Start and used only for wrap-around when cycling.
	/// </summary>
	private int totalWeapons = 0;
	public GameObject[] weapons;
	private int activeWeapon;
	
	/// <summary>
	/// Filled in Start by looking up objects by name, not through the inspector.
	/// </summary>
	private Text warCash;
	private Text goldCoins;
	
	// Activate Grenade Panel
	public GameObject GrenadePanel;
	// Activate First Panel
	public GameObject FirstAidPanel;
	public Text firstAidStockTxt;
	
	public Text profileName;
	
	// Activate More Games
	public GameObject moreGamesPanel;
    // Activate Free Gold 
    public GameObject freeGoldPanel;
    // Activate Free Cash
    public GameObject freeCashPanel;
    // Activate Out Of Gold Panel
    public GameObject outOfGoldPanel;
    // Activate Out Of Cash Panel
    public GameObject outOfCashPanel;
	// Activate Video Not Available Panel
	public GameObject videoNotAvailablePanel;
	// Activate Loading Panel
	public GameObject loading;
	// Load Button Click Sound
	public AudioClip buttonClick;

	// Whether to add cash or gold coins
	private bool addCash;



    void Start() {
		// Puts time back at normal speed, whatever an earlier scene left it at.
		Time.timeScale = 1;
		totalWeapons = weapons.Length;
		// activate proper panels.        
		weaponPanel.SetActive(true);
		GrenadePanel.SetActive(false);
		FirstAidPanel.SetActive(false);
		
		activeWeapon = activeWeaponOnStart;
		
		weaponLabel.text = weapons[activeWeapon].name.ToUpper();
		weaponInfoPanels[activeWeaponOnStart].SetActive(true);
		weapons[activeWeaponOnStart].SetActive(true);
        
        // GameObject.Find only finds active objects, so "WarCash" and "GoldCoins" must exist and
        // be active when the scene starts.
        warCash = GameObject.Find("WarCash").GetComponent<Text>();
        goldCoins = GameObject.Find("GoldCoins").GetComponent<Text>();



        warCash.text = PlayerPrefs.GetInt("warcash", 0).ToString();
        goldCoins.text = PlayerPrefs.GetInt("goldcoins", 0).ToString();
        firstAidStockTxt.text = PlayerPrefs.GetInt("firstaidstock", 0).ToString();
		profileName.text = PlayerPrefs.GetString("PlayerName", "Enter Your Name");
		
		// Music is stored as a string; any value but "0", including the default "1" when nothing
		// is saved, unmutes it.
		if (PlayerPrefs.GetString("music", "1") == "0") {
			GameObject.Find("Music").GetComponent<AudioSource>().mute = true;
		} else {
			GameObject.Find("Music").GetComponent<AudioSource>().mute = false;
		}
		
		// Requested up front so a video may already be loaded when WatchRewardedVideo is pressed.
		GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();
		
    }
	
	void ButtonClickEffect() {
		GetComponent<AudioSource>().clip = buttonClick;
		GetComponent<AudioSource>().Play();
	}
	
	void AddCash(int amount) {
		// GetInt with no default returns 0 for a missing key, so the first grant starts from zero.
		PlayerPrefs.SetInt("warcash", PlayerPrefs.GetInt("warcash") + amount);
		warCash.text = PlayerPrefs.GetInt("warcash").ToString();
	}
	
	void AddGold(int amount) {
		PlayerPrefs.SetInt("goldcoins", PlayerPrefs.GetInt("goldcoins") + amount);
		goldCoins.text = PlayerPrefs.GetInt("goldcoins").ToString();
	}
	
	void RefreshPlayerPrefs() {
		warCash.text = PlayerPrefs.GetInt("warcash").ToString();
		goldCoins.text = PlayerPrefs.GetInt("goldcoins").ToString();
	}
	
	/// <summary>
	/// Hides the current model and panel, then advances with wrap-around, e.g. with four weapons
	/// index 3 goes to 0, and saves the new index to the static.
	/// </summary>
	public void NextWeapon() {
		ButtonClickEffect();
		weaponInfoPanels[activeWeapon].SetActive(false);
		weapons[activeWeapon].SetActive(false);
		if (activeWeapon < totalWeapons-1) {
			activeWeapon++;
		} else {
			activeWeapon = 0;
		}
		
		weaponLabel.text = weapons[activeWeapon].name.ToUpper();
		weaponInfoPanels[activeWeapon].SetActive(true);
		weapons[activeWeapon].SetActive(true);
		
		activeWeaponOnStart = activeWeapon;
	}
	
	public void PrevWeapon() {
		ButtonClickEffect();
		weaponInfoPanels[activeWeapon].SetActive(false);
		weapons[activeWeapon].SetActive(false);		
		// Stepping back from 0 wraps to the last index, e.g. 3 with four weapons.
		if (activeWeapon > 0) {
			activeWeapon--;
		} else {
			activeWeapon = totalWeapons-1;
		}
		
		weaponLabel.text = weapons[activeWeapon].name.ToUpper();
		weaponInfoPanels[activeWeapon].SetActive(true);
		weapons[activeWeapon].SetActive(true);
		
		activeWeaponOnStart = activeWeapon;
	}
	
	public void ActivateWeaponsPanel() {
		ButtonClickEffect();
		weaponPanel.SetActive(true);
		GrenadePanel.SetActive(false);
		FirstAidPanel.SetActive(false);
		// Restores the selection from the static, because the other tabs hide every weapon model.
		activeWeapon = activeWeaponOnStart;
		weaponInfoPanels[activeWeaponOnStart].SetActive(true);
		weapons[activeWeaponOnStart].SetActive(true);
	}
	
	public void ActivateGrenadePanel() {
		ButtonClickEffect();
		weaponPanel.SetActive(false);
		GrenadePanel.SetActive(true);
		FirstAidPanel.SetActive(false);
		// Every model is hidden so none shows behind the grenade tab.
		foreach (GameObject weapon in weapons) {
			weapon.SetActive(false);
		}
	}
	
	public void ActivateFirstAidPanel() {
		ButtonClickEffect();
		weaponPanel.SetActive(false);
		GrenadePanel.SetActive(false);
		FirstAidPanel.SetActive(true);
		foreach (GameObject weapon in weapons) {
			weapon.SetActive(false);
		}
	}
	
	public void MoreGames() {
		ButtonClickEffect();
		// Each of these handlers shows at most one of the five popups; CancelButton hides all of
		// them and leaves the video and loading panels alone.
		moreGamesPanel.SetActive(true);
        freeGoldPanel.SetActive(false);
        freeCashPanel.SetActive(false);
        outOfGoldPanel.SetActive(false);
        outOfCashPanel.SetActive(false);
	}
    
    public void FreeGold() {
		ButtonClickEffect();
        moreGamesPanel.SetActive(false);
        freeGoldPanel.SetActive(true);
        freeCashPanel.SetActive(false);
        outOfGoldPanel.SetActive(false);
        outOfCashPanel.SetActive(false);
    }

    public void FreeCash() {
		ButtonClickEffect();
        moreGamesPanel.SetActive(false);
        freeGoldPanel.SetActive(false);
        freeCashPanel.SetActive(true);
        outOfGoldPanel.SetActive(false);
        outOfCashPanel.SetActive(false);
    }

	public void StoreLink() {
		ButtonClickEffect();
	}
    
    public void CancelButton() {
		ButtonClickEffect();
        moreGamesPanel.SetActive(false);
        freeGoldPanel.SetActive(false);
        freeCashPanel.SetActive(false);
        outOfGoldPanel.SetActive(false);
        outOfCashPanel.SetActive(false);
    }
    
    public void BuyWeapon(GameObject thisWeapon) {
		ButtonClickEffect();
        // The price comes from the button's child Text and must be a plain integer, or int.Parse
        // throws a FormatException.
        int cost = int.Parse(thisWeapon.GetComponentInChildren<Text>().text);
        if (PlayerPrefs.GetInt("goldcoins", 0) >= cost) {
            PlayerPrefs.SetInt("goldcoins", PlayerPrefs.GetInt("goldcoins") - cost);
            // Ownership is stored as 1 under the parent's name, the key UIGunManagment reads to
            // pick which panel to show.
            PlayerPrefs.SetInt(thisWeapon.transform.parent.name, 1);
            thisWeapon.SetActive(false);
            // Example: 300 gold and a cost of 250 leaves 50; the buy button hides and the parent's
            // second child is shown.
            thisWeapon.transform.parent.GetChild(1).gameObject.SetActive(true);
			RefreshPlayerPrefs();
        } else {
            // Not enough gold: the balance is left untouched.
            outOfGoldPanel.SetActive(true);
        }
    }

    public void BuyBullets(GameObject thisWeapon) {
		ButtonClickEffect();
        // Cost comes from the sibling "amount"; the bullet count comes from the button text with
        // '+' trimmed from both ends, e.g. "+30" gives 30.
        int cost = int.Parse(thisWeapon.transform.parent.FindChild("amount").gameObject.GetComponentInChildren<Text>().text);
        int amount = int.Parse(thisWeapon.GetComponentInChildren<Text>().text.Trim('+'));
        if (PlayerPrefs.GetInt("warcash", 0) >= cost) {
            PlayerPrefs.SetInt("warcash", PlayerPrefs.GetInt("warcash") - cost);
            // Adds to the shown ammo, e.g. "12" plus 30 gives "42", then saves that text under the
            // grandparent's name plus " Ammo".
            thisWeapon.transform.parent.FindChild("ammo").GetComponent<Text>().text = (int.Parse(thisWeapon.transform.parent.FindChild("ammo").GetComponent<Text>().text) + amount).ToString();
			PlayerPrefs.SetString(thisWeapon.transform.parent.transform.parent.name + " Ammo", thisWeapon.transform.parent.FindChild("ammo").GetComponent<Text>().text);
			RefreshPlayerPrefs();
        } else {
            outOfCashPanel.SetActive(true);
        }
    }
	
	public void AddFirstAid(GameObject thisObject) {
		ButtonClickEffect();
		int cost = int.Parse(thisObject.transform.parent.FindChild("Text").GetComponent<Text>().text);
		// The stock is parsed back from its label, which Start filled from PlayerPrefs.
		int firstAidStock = int.Parse(firstAidStockTxt.text);
        if (PlayerPrefs.GetInt("warcash", 0) >= cost) {
            PlayerPrefs.SetInt("warcash", PlayerPrefs.GetInt("warcash") - cost);
            // The increment comes first, so the label and the saved value agree.
            firstAidStockTxt.text = (++firstAidStock).ToString();
			PlayerPrefs.SetInt("firstaidstock", firstAidStock);
			RefreshPlayerPrefs();
        } else {
            outOfCashPanel.SetActive(true);
        }
	}
	
	public void MainMenu() {
		ButtonClickEffect();
		// Shows the loading panel before handing the scene name to Loading.LoadScene.
		loading.SetActive(true);
		Loading.LoadScene("MainMenu");
	}
	
	public void LevelsMenu() {
		ButtonClickEffect();
		loading.SetActive(true);
		Loading.LoadScene("LevelSelection");
	}
	
	/// <summary>
	/// True grants war cash on completion, false grants gold.
	/// </summary>
	public void WatchRewardedVideo(bool addWarCash) {
		ButtonClickEffect();
		// Remembers which currency to award when the rewarded video ends.
		addCash = addWarCash;
		ShowRewardedAd();
	}
	
	public void CloseWatchRewardedVideo() {
		ButtonClickEffect();
		videoNotAvailablePanel.SetActive(false);
	}

	
	public void ShowRewardedAd()
	{
		// Passes GrantReward as the completion callback; a false return shows the
		// video-not-available panel.
		if (!GoogleMobileAdsScript.Instance.ShowRewardBasedVideo(GrantReward)) {
			videoNotAvailablePanel.SetActive(true);
		}

		// Requests the next video straight away, whether or not this one played.
		GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();
		
		
		PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0)+1000);


		// The reward is granted only once the video has been watched to the end.
		void GrantReward() {
			// Reads the flag set by WatchRewardedVideo: 100 war cash, otherwise 50 gold.
			if (addCash) {
				AddCash(100);
			} else {
				AddGold(50);
			}
		}
		
	}
}
