/*
 * Shows a running mm:ss clock in the Text on the same object by adding each frame's elapsed time
 * to timeLeft. It resets the static timeOver flag at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	public float timeLeft;
	public Animator clockAnim;
	
	private float sec;
	private float fraction;
	private float min;
	private Text txt;
	public static bool timeOver = false;
	
	void Start() {
		txt = gameObject.GetComponent<Text>();
		timeOver = false;
	}
	
	void Update() {
		// Adding means the value counts up from its inspector start value.
		timeLeft += Time.deltaTime;
		min = Mathf.Floor(timeLeft / 60);
		// Example: 75.9 s shows as 01:15; sec is floored, so it never reads 60.
		sec = Mathf.Floor(timeLeft % 60);
		fraction = (timeLeft * 10) % 10;
		txt.text = string.Format("{0:00}:{1:00}", min, sec);
	}
}
