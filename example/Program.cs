/*
 * Drives the game scripts through one play session from the console, printing a labelled line
 * after each action. Scenes rebuilds a scene and advances frames, while the program edits
 * settings, sets input and component fields, and uses RunUntil to wait for a condition. The engine
 * state it touches is static and shared. PlayerPrefs carries settings and the unlocked level from
 * the menu to the flight and back, and Time.timeScale decides whether physics frames run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// A play of the game as a player would: menu, settings, store, then level 1's flight, and back.
static class Program {
	static void Main() {
		// Nothing has been written to PlayerPrefs yet in this process, so this line shows the
		// level select with no saved progress.
		Scenes.Menu();
		Step("Level select on a fresh start", Levels());

		SettingScript settings = Scenes.Find<SettingScript>();
		Step("Settings loaded", "sensitivity " + settings.sensitivity.value + ", swap " + settings.toggle.isOn + ", tilt " + settings.tiltToggle.isOn);
		settings.sensitivity.value = 0.8f;
		settings.toggle.isOn = true;
		settings.SetValues();
		Step("Settings saved", "settings panel active " + settings.GetComponent<Animator>().GetBool("PanelActive") + ", MenuPanel active " + GameObject.Find("MenuPanel").GetComponent<Animator>().GetBool("PanelActive"));

		Step("Store link for \"dino\"", "");
		Scenes.Find<PlayStore>().ShowGameStore("dino");

		// This must be set before Flight, because Load sends Awake and Start while the scene is
		// built, and that is when the level's briefing is read.
		PlayerPrefs.SetInt("currentlevel", 1);
		Scenes.Flight();
		MissionBrief brief = Scenes.Find<MissionBrief>();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		GameUI ui = Scenes.Find<GameUI>();
		Step("Level 1 chosen", brief.title.text + ": " + brief.missiontext.text.Substring(0, 40) + "...; pilot sensitivity " + pilot.sensitivity + ", inverseFactor " + pilot.inverseFactor + ", tilt " + pilot.usetilt);

		// The briefing stops time when it opens. About 250 frames pass first, which Seconds prints
		// as 250 × 0.02 = 5.00 s.
		int frames = Scenes.RunUntil(() => Time.timeScale == 0);
		Step("Briefing opens", "after " + Seconds(frames) + ", Mode " + ui.Mode + ", Open " + brief.GetComponent<Animator>().GetBool("Open"));
		brief.Dismiss();
		pilot.Calibrate();
		Step("\"Got it\"", "Mode " + ui.Mode + ", timeScale " + Time.timeScale);

		pilot.Throttle = 1;
		frames = Scenes.RunUntil(() => !pilot.takingoff);
		Step("Throttle up", "takeoff after " + Seconds(frames) + ", speed " + pilot.Speed.ToString("F1"));

		// CFInput reads Input.GetAxis, so the stick is set through this dictionary. Swap was saved
		// as on, which is why +1 climbs here.
		Input.axes["Vertical"] = 1;
		frames = Scenes.RunUntil(() => pilot.transform.position.y > 50);
		Input.axes["Vertical"] = 0;
		Step("Stick held", "after " + Seconds(frames) + " climbed to " + pilot.transform.position + ", pitch " + pilot.transform.eulerAngles.x.ToString("F0"));
		// Pitch reads from 0 to 360, so level flight shows up as just above 0 or just below 360.
		Scenes.RunUntil(() => pilot.transform.eulerAngles.x < 1 || pilot.transform.eulerAngles.x > 359);
		Step("Stick let go", "level again at " + pilot.transform.position + ", heading " + pilot.transform.eulerAngles.y.ToString("F0"));

		frames = Scenes.RunUntil(() => ui.Mode == 3);
		Step("Recon mission", "completed after " + Seconds(frames) + " more, " + Vector3.Distance(pilot.transform.position, GameObject.Find("VALLEY_L").transform.position).ToString("F0") + " units from VALLEY_L; Mode " + ui.Mode + ", openlevel " + PlayerPrefs.GetInt("openlevel"));

		pilot.SwitchCameras();
		Step("Camera switched", string.Join(", ", pilot.Cameras.Select(c => c.name + " " + c.GetComponent<Camera>().enabled)));

		StopTime sound = Scenes.Find<StopTime>();
		sound.SwitchSound();
		Step("Sound switched off", "pause " + AudioListener.pause + ", sound-on icon " + sound.soundon.gameObject.activeSelf + ", sound-off icon " + sound.soundoff.gameObject.activeSelf);

		DamageManager damage = Scenes.Find<DamageManager>();
		damage.HP = 40;
		Step("Landing on the carrier, HP " + damage.HP, "");
		Scenes.Find<Landing>().gameObject.SendMessage("OnCollisionEnter");
		// startLanding has no effect before the carrier contact takes hold, so the lambda calls it
		// and then checks isLanding before each frame.
		Scenes.RunUntil(() => { pilot.startLanding(); return pilot.isLanding; });
		frames = Scenes.RunUntil(() => pilot.takingoff);
		Step("Landed", "after " + Seconds(frames) + ", speed " + pilot.Speed + ", HP " + damage.HP + ", fire " + damage.OnFireParticle.isPlaying + ", gravity " + pilot.rigidbody.useGravity);

		sound.gameObject.SendMessage("stop");
		Step("Paused", "timeScale " + Time.timeScale);

		// Menu clears the flight scene. Openlevel is now 1, so level 2 should show as unlocked.
		Scenes.Menu();
		Step("Back to the menu", Levels());
	}

	static void Step(string what, string result) {
		Console.WriteLine("== " + what + (result == "" ? "" : ": " + result));
	}

	static string Seconds(int frames) {
		// Seconds uses the unscaled frameTime, so frames run while time is stopped still count.
		return (frames * Time.frameTime).ToString("F2") + " s";
	}

	static string Levels() {
		// GameObject.Find skips inactive objects, so a level counts as unlocked once its lock is
		// hidden.
		return "unlocked " + string.Join(" ", Enumerable.Range(1, 8).Where(i => GameObject.Find("Lock"+i) == null))
			+ "; interactable " + string.Join(" ", Enumerable.Range(1, 8).Where(i => GameObject.Find("Level"+i).GetComponent<Button>().interactable));
	}
}
