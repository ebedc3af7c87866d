/*
 * Shows and saves control settings under the PlayerPrefs keys that PlanePilot.LoadValues reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour

{

	public Slider sensitivity;
	public Toggle toggle;
	public Toggle tiltToggle;

	void Awake()

	{
	
		// Keys that have never been saved read as 0, so the slider starts at 0 and both toggles
		// start off.
		float sensitivityValue = PlayerPrefs.GetFloat ("sensitivity");
	
		int swap = PlayerPrefs.GetInt ("swap");
		bool tilt = PlayerPrefs.GetInt ("tilt") == 1;
		Debug.Log ("retrieving values sensitivity " + sensitivityValue + " swap " + swap);
	
		sensitivity.value = sensitivityValue;
		toggle.isOn = swap == 1;
		tiltToggle.isOn = tilt;
	}
	/// <summary>
	/// Stores the flags as 1 or 0, then hides this panel and shows MenuPanel through their
	/// PanelActive animator flags.
	/// </summary>
	public void SetValues()
	{

			float sensitivityValue = sensitivity.value;
		bool swap = toggle.isOn;
		bool tilt = tiltToggle.isOn;
		PlayerPrefs.SetFloat ("sensitivity", sensitivityValue);
			PlayerPrefs.SetInt ("swap", swap ? 1 : 0);
			PlayerPrefs.SetInt ("tilt", tilt ? 1 : 0);
			Debug.Log ("updating values sensitivity " + sensitivityValue + " swap " + swap);
			this.GetComponent<Animator> ().SetBool ("PanelActive", false);
			GameObject.Find ("MenuPanel").GetComponent<Animator> ().SetBool ("PanelActive", true);
	}
}
