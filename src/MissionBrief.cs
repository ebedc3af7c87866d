/*
 * Shows a mission briefing panel for the level number saved in player preferences. Start fills the
 * title and text and finds a GameUI. Update opens the panel once, after a five-second countdown.
 * Opening sets the UI mode to 4 and pauses the game with a time scale of zero. Dismiss restores
 * mode 0 and a time scale of 1, and ShowPanel reopens the panel on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBrief : MonoBehaviour {
	public float timer;
	/// <summary>
	/// Seconds to wait before the automatic opening; Start copies this into timer.
	/// </summary>
	private float showtime = 5;
	private GameUI menu;
	/// <summary>
	/// Stays true after the first automatic opening, so Update opens the panel only once.
	/// </summary>
	private bool shown = false;
	public Text title;
	public Text missiontext;
	// Use this for initialization
	void Start () {
		timer = showtime;
		
		// A missing key reads as 0.
		int currentlevel = PlayerPrefs.GetInt("currentlevel");
		title.text = "Mission "+currentlevel;
		// Levels outside 1 to 10, including 0 from a missing key, leave missiontext unchanged, but
		// the title still shows the number.
		switch(currentlevel) {
			case 1:
			missiontext.text = "Recon mission. Fly to the hostile war ship. Navigate to the target area by aligning red and white markers on radar. Push throttle slider at your right up and tilt/rotate your device towards you for taking off.\n"+
				"Now hold your device in a comfortable position and press \"Got it\". This position will be flying straight. "+
				"Good Luck!";
			break;
			case 2:
			missiontext.text = "Locate and Destroy 2 ground targets in the target area (blue on radar). "+
				"Your missiles are heat-seekers and will automatically find and take out nearby targets. "+
				"You can set sensitivity of your controls in the settings screen.";
			break;
			case 3:
			missiontext.text = "You only have cockpit view in this mission. Locate and Destroy 2 ground targets. "+
				"You can restore your armour/health by landing on the aircraft carrier.";
			break;
			case 4:
			missiontext.text = "Locate and Destroy hostile war ship. It has to be hit multiple times to sink it. hostile aircrafts are red on your radar.";
			break;
			case 5:
			missiontext.text = "Locate and Destroy 5 ground targets. Hostile fighters may have been deployed.";
			break;
			case 6:
			missiontext.text = "Destroy 5 ground targets and hostile war ship. Multiple bandits on radar in Red.";
			break;
			case 7:
			missiontext.text = "Hostile fighters reported. Engage and destroy 1 fighter.";
			break;
			case 8:
			missiontext.text = "You only have cockpit view in this mission. Engage and destroy 1 enemy fighter. "+
				"Your missiles are jammed, so you have to use your gun.";
			break;
			case 9:
			missiontext.text = "Engage and destroy the hostile war ship, 2 hostile fighter and 7 ground targets. ";
			break;
			case 10:
			missiontext.text = "This is what you trained for. Engage and destroy all fighters, war ships and ground targets at will. ";
			break;
		}
		// Stays null if the scene has no GameUI, so the null checks below skip the mode change.
		menu = (GameUI)FindObjectOfType(typeof(GameUI));
		
	}
	
	// Update is called once per frame
	void Update () {
		//for first time show
		if(!shown) {
			timer -= Time.deltaTime;
			// The test is strict: with timer starting at 5, the panel opens on the first frame
			// after more than five seconds of scaled time.
			if(timer < 0) {
				if(menu) {
					menu.Mode = 4;
				}
				shown = true;
				Time.timeScale = 0;
				GetComponent<Animator>().SetBool("Open",true);		
			}
		}
	}

	public void ShowPanel() {
		if(menu) {
			menu.Mode = 4;
		}
		Time.timeScale = 0;
		GetComponent<Animator>().SetBool("Open",true);
	}

	public void Dismiss() {
		if(menu) {
			menu.Mode = 0;
		}
		Time.timeScale = 1;
		GetComponent<Animator>().SetBool("Open",false);
	}
}
