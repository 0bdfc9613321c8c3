/*
 * Puts the project's quality level names on the quality buttons at start, and switches quality
 * level from whichever button is pressed. It also shows and hides the quality panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QualityManager : MonoBehaviour {
    public GameObject qualityPanel;
    public string[] QualityNames;
	public Button[] QualityButtons;

    void Start() {
		QualityNames = QualitySettings.names;
		for (int i = 0; i < QualityNames.Length; i++) {
			// QualityButtons must have at least as many entries as there are quality names, in the
			// same order.
			QualityButtons[i].GetComponentInChildren<Text>().text = QualityNames[i];
		}
	}
	
	public void SetQuality(Button qualityButton) {
		// The button's GameObject name must parse as an integer level index, e.g. a button named
		// "2" selects the third level; true also applies expensive changes.
		QualitySettings.SetQualityLevel(int.Parse(qualityButton.name), true);
	}
    
    public void CloseQualityPanel() {
        qualityPanel.SetActive(false);
    }
    
    public void OpenQualityPanel() {
        qualityPanel.SetActive(true);
    }
}
