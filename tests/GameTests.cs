/*
 * Checks the game scripts through the same scene builders and frame loop the example uses. The
 * tests assert on component fields, PlayerPrefs, Time and captured console output. The constructor
 * resets the static engine state and each scene load clears the object list. Tests run one at a
 * time because they share that state. TakeOff plays a flight until the plane leaves the deck, and
 * the flight-handling tests start from it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scenes come from the example's builders; the engine's state is static, so each test starts afresh.
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for every test, so this constructor resets the statics before
	/// each one. The next Menu or Flight call resets the objects.
	/// </summary>
	public GameTests() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.pause = false;
		Input.axes.Clear();
		Input.acceleration = new Vector3();
	}

	static string Output(Action act) {
		// Captures what Debug.Log and the stubbed OpenURL print, by swapping Console.Out for the
		// duration of act.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		act();
		Console.SetOut(console);
		return output.ToString();
	}

	static int[] Unlocked() {
		// A level counts as unlocked when GameObject.Find no longer returns its lock, which is
		// also what happens for an inactive lock.
		return Enumerable.Range(1, 8).Where(i => GameObject.Find("Lock"+i) == null).ToArray();
	}

	static bool Interactable(int level) {
		return GameObject.Find("Level"+level).GetComponent<Button>().interactable;
	}

	// The flight scene played to takeoff: the briefing opens, "Got it" is pressed, then full throttle for one frame.
	static PlanePilot TakeOff() {
		Scenes.Flight();
		Scenes.RunUntil(() => Time.timeScale == 0);
		Scenes.Find<MissionBrief>().Dismiss();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		pilot.Calibrate();
		pilot.Throttle = 1;
		// After the wait for the briefing, one full-throttle frame already ends takeoff, as the
		// landing test asserts.
		Scenes.Frame();
		return pilot;
	}

	[Fact]
	public void LevelSelectUnlocksTheLevelAfterTheLastCompleted() {
		Scenes.Menu();
		Assert.Equal(new[] { 1 }, Unlocked());
		Assert.False(Interactable(2));
		PlayerPrefs.SetInt("currentlevel", 1);
		// Completing level 1 while openlevel is still 0 raises openlevel to 1. The next Menu call
		// clears this object.
		new GameObject("ScreenManager").AddComponent<ScreenManager>().LevelCompleted();
		Scenes.Menu();
		Assert.Equal(new[] { 1, 2 }, Unlocked());
		Assert.True(Interactable(2));
		Assert.False(Interactable(3));
	}

	[Fact]
	public void CompletingAnEarlierLevelKeepsLaterLevelsOpen() {
		PlayerPrefs.SetInt("openlevel", 3);
		PlayerPrefs.SetInt("currentlevel", 1);
		// LevelCompleted only ever raises openlevel: 1 is not above 3, so 3 stays.
		new GameObject("ScreenManager").AddComponent<ScreenManager>().LevelCompleted();
		Assert.Equal(3, PlayerPrefs.GetInt("openlevel"));
	}

	[Fact]
	public void SettingsAreLoadedSavedAndReadByThePlane() {
		PlayerPrefs.SetFloat("sensitivity", 0.3f);
		PlayerPrefs.SetInt("tilt", 1);
		Scenes.Menu();
		SettingScript settings = Scenes.Find<SettingScript>();
		Assert.Equal(0.3f, settings.sensitivity.value);
		Assert.False(settings.toggle.isOn);
		Assert.True(settings.tiltToggle.isOn);
		settings.sensitivity.value = 0.8f;
		settings.toggle.isOn = true;
		settings.tiltToggle.isOn = false;
		settings.SetValues();
		Assert.False(settings.GetComponent<Animator>().GetBool("PanelActive"));
		Assert.True(GameObject.Find("MenuPanel").GetComponent<Animator>().GetBool("PanelActive"));
		Scenes.Flight();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		// Together with the next test, this fits sensitivity = saved value + 0.5: a saved 0.8
		// gives 1.3, and nothing saved (0) gives 0.5. With swap on, inverseFactor is -1.
		Assert.Equal(1.3f, pilot.sensitivity, 0.001f);
		Assert.Equal(-1f, pilot.inverseFactor);
		Assert.False(pilot.usetilt);
	}

	[Fact]
	public void UnsavedSettingsGiveHalfSensitivityNoSwapAndTheStick() {
		PlayerPrefs.SetInt("tilt", 1);
		Scenes.Flight();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		Assert.True(pilot.usetilt);
		PlayerPrefs.DeleteAll();
		pilot.LoadValues();
		Assert.Equal(0.5f, pilot.sensitivity);
		Assert.Equal(1f, pilot.inverseFactor);
		Assert.False(pilot.usetilt);
	}

	[Fact]
	public void StoreLinksOpenTheNamedGamesPageAndOthersAnEmptyUrl() {
		Scenes.Menu();
		PlayStore store = Scenes.Find<PlayStore>();
		Assert.Equal("OpenURL: market://details?id=com.example.busbattle&referrer=cp.flight", Output(() => store.ShowGameStore("busdriver")).Trim());
		Assert.Equal("OpenURL:", Output(() => store.ShowGameStore("Police")).Trim());
	}

	[Fact]
	public void BriefingOpensOnceAfterFiveSecondsAndIsDismissed() {
		PlayerPrefs.SetInt("currentlevel", 4);
		Scenes.Flight();
		MissionBrief brief = Scenes.Find<MissionBrief>();
		Animator panel = brief.GetComponent<Animator>();
		GameUI ui = Scenes.Find<GameUI>();
		Assert.Equal("Mission 4", brief.title.text);
		Assert.StartsWith("Locate and Destroy hostile war ship.", brief.missiontext.text);
		// Five seconds at 0.02 s a frame is 250 frames. The range lets the summed deltaTime land a
		// frame to either side of that.
		Assert.InRange(Scenes.RunUntil(() => ui.Mode == 4), 249, 252);
		Assert.Equal(0, Time.timeScale);
		Assert.True(panel.GetBool("Open"));
		brief.Dismiss();
		Assert.Equal(0, ui.Mode);
		Assert.Equal(1, Time.timeScale);
		Assert.False(panel.GetBool("Open"));
		// Runs a minute more of play with the output discarded. Mode staying 0 shows that the
		// briefing does not reopen on its own.
		Output(() => Scenes.RunUntil(() => false));
		Assert.Equal(0, ui.Mode);
		brief.ShowPanel();
		Assert.Equal(4, ui.Mode);
		Assert.Equal(0, Time.timeScale);
		Assert.True(panel.GetBool("Open"));
	}

	[Fact]
	public void EachLevelHasItsOwnBriefingAndAMissingLevelKeepsTheScenesText() {
		string[] texts = Enumerable.Range(1, 10).Select(level => {
			PlayerPrefs.SetInt("currentlevel", level);
			Scenes.Flight();
			Assert.Equal("Mission "+level, Scenes.Find<MissionBrief>().title.text);
			return Scenes.Find<MissionBrief>().missiontext.text;
		}).ToArray();
		Assert.StartsWith("Recon mission.", texts[0]);
		Assert.StartsWith("This is what you trained for.", texts[9]);
		// Filtering out null and counting 10 distinct texts shows that each of the ten levels has
		// its own non-null briefing.
		Assert.Equal(10, texts.Distinct().Count(text => text != null));
		PlayerPrefs.DeleteAll();
		// With no currentlevel saved, GetInt gives 0, so the title reads Mission 0 and the text
		// stays as the scene left it.
		Scenes.Flight();
		Assert.Equal("Mission 0", Scenes.Find<MissionBrief>().title.text);
		Assert.Null(Scenes.Find<MissionBrief>().missiontext.text);
	}

	[Fact]
	public void BriefingCountdownStopsWhileTimeIsStopped() {
		Scenes.Flight();
		Time.timeScale = 0;
		// deltaTime is 0 while timeScale is 0, so the countdown never advances and RunUntil stops
		// at its cap.
		Assert.Equal(3000, Scenes.RunUntil(() => Scenes.Find<GameUI>().Mode == 4));
	}

	[Fact]
	public void ThePlaneFliesAlongItsNoseClimbsWithTheStickAndEasesBackLevel() {
		PlanePilot pilot = TakeOff();
		Vector3 start = pilot.transform.position;
		Input.axes["Vertical"] = -1;
		// Pitch wraps, so a nose 20 to 60 degrees up reads between 300 and 340.
		Scenes.RunUntil(() => pilot.transform.eulerAngles.x < 340 && pilot.transform.eulerAngles.x > 300);
		Input.axes["Vertical"] = 0;
		Vector3 climbing = pilot.transform.position;
		Assert.True(climbing.y > start.y + 1 && climbing.z > start.z + 1);
		Scenes.Frame();
		Assert.True(pilot.transform.position.y > climbing.y);
		Scenes.RunUntil(() => false);
		Assert.True(pilot.transform.eulerAngles.x < 3 || pilot.transform.eulerAngles.x > 357);
		Assert.True(pilot.transform.eulerAngles.y < 10 || pilot.transform.eulerAngles.y > 350);
		// Together with the theory below, this fits speed = 50 + 100 × throttle: 1 gives 150, 0.5
		// gives 100 and 0 gives 50.
		Assert.Equal(150, pilot.Speed, 1f);
		Assert.InRange(Vector3.Distance(pilot.flightcam.transform.position, pilot.transform.position), 10, 120);
	}

	[Theory]
	[InlineData(0, 0.5f, 100)]
	[InlineData(1, 0, 50)]
	public void TheStickClimbsAgainstItsSignWithSwapAndSpeedFollowsThrottle(int swap, float throttle, float speed) {
		PlayerPrefs.SetInt("swap", swap);
		PlanePilot pilot = TakeOff();
		float y = pilot.transform.position.y;
		pilot.Throttle = throttle;
		// Without swap, -1 climbs; with swap the sign flips and +1 climbs.
		Input.axes["Vertical"] = swap == 1 ? 1 : -1;
		Scenes.Frame();
		Assert.True(pilot.transform.position.y > y + 0.05f);
		Input.axes["Vertical"] = 0;
		Scenes.RunUntil(() => false);
		Assert.Equal(speed, pilot.Speed, 1f);
	}

	[Fact]
	public void TiltIsMeasuredFromTheCalibratedAngle() {
		PlayerPrefs.SetInt("tilt", 1);
		// TakeOff calibrates at y 0.5, so holding 0.5 keeps the height within 20 units over 300
		// units of flight. Moving to 0.8 loses more than 15 units.
		Input.acceleration = new Vector3(0, 0.5f, 0);
		PlanePilot pilot = TakeOff();
		Vector3 start = pilot.transform.position;
		Scenes.RunUntil(() => pilot.transform.position.z > start.z + 300);
		Assert.InRange(pilot.transform.position.y - start.y, -20, 20);
		start = pilot.transform.position;
		Input.acceleration = new Vector3(0, 0.8f, 0);
		Scenes.RunUntil(() => pilot.transform.position.z > start.z + 300);
		Assert.True(pilot.transform.position.y < start.y - 15);
	}

	[Fact]
	public void TheKeyboardTurnsThePlaneInEmulatorMode() {
		PlanePilot pilot = TakeOff();
		pilot.emulator = true;
		Input.axes["Horizontal"] = 1;
		// A yaw between 5 and 90 is a right turn, and it must come with a roll angle that reads
		// above 180, that is, a negative roll wrapped round.
		Scenes.RunUntil(() => pilot.transform.eulerAngles.y > 5 && pilot.transform.eulerAngles.y < 90);
		Assert.True(pilot.transform.eulerAngles.z > 180);
	}

	[Fact]
	public void ThePlaneTakesOffAndLandsOnTheCarrier() {
		PlanePilot pilot = TakeOff();
		DamageManager damage = Scenes.Find<DamageManager>();
		Assert.False(pilot.takingoff);
		// Asking to land before touching the carrier does nothing.
		pilot.startLanding();
		Assert.False(pilot.isLanding);
		Assert.Contains("Start Landing", Output(() => Scenes.Find<Landing>().gameObject.SendMessage("OnCollisionEnter")));
		// The takeoff timer is allowed to run out before the real landing request.
		Scenes.RunUntil(() => pilot.takeoffTime <= 0);
		damage.HP = 10;
		pilot.startLanding();
		Assert.True(pilot.rigidbody.useGravity);
		Assert.Contains("Landed", Output(() => Scenes.RunUntil(() => pilot.takingoff)));
		Assert.Equal(0, pilot.Speed);
		Assert.Equal(100, damage.HP);
		Assert.False(damage.OnFireParticle.isPlaying);
		Assert.False(pilot.rigidbody.useGravity);
		// After landing, one full-throttle frame is enough to take off again.
		pilot.Throttle = 1;
		Scenes.Frame();
		Assert.False(pilot.takingoff);
	}

	[Fact]
	public void NoTakeoffBeforeTheTimerRunsOutOrWithoutThrottle() {
		Scenes.Flight();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		pilot.Throttle = 1;
		Scenes.Frame();
		Assert.True(pilot.takingoff);
		pilot.Throttle = 0;
		// Together with the first frame, this shows that takeoff needs both the timer run out and
		// the throttle up.
		pilot.takeoffTime = 0;
		Scenes.Frame();
		Assert.True(pilot.takingoff);
	}

	[Fact]
	public void CamerasSwitchInTurnAndThePlanesOwnComesOnWhenNoneIs() {
		Scenes.Flight();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		GameObject third = new GameObject("ThirdCamera");
		third.AddComponent<Camera>();
		AudioListener listener = third.AddComponent<AudioListener>();
		pilot.AddCamera(third);
		Assert.Equal(new[] { "FlightCamera", "CockpitCamera", "ThirdCamera" }, pilot.Cameras.Select(c => c.name));
		pilot.SwitchCameras();
		// SwitchCameras enables the next camera in Cameras and disables the rest along with their
		// listeners. Three switches wrap back to the first.
		Assert.Equal(new[] { false, true, false }, pilot.Cameras.Select(c => c.camera.enabled));
		Assert.False(listener.enabled);
		pilot.SwitchCameras();
		pilot.SwitchCameras();
		Assert.Equal(new[] { true, false, false }, pilot.Cameras.Select(c => c.camera.enabled));
		pilot.camera.enabled = false;
		Scenes.Frame();
		Assert.False(pilot.camera.enabled);
		pilot.Cameras[0].camera.enabled = false;
		Scenes.Frame();
		// The plane's own camera comes on only when no listed camera is enabled.
		Assert.True(pilot.camera.enabled);
	}

	[Fact]
	public void ReachingTheWarShipCompletesTheReconMissionOnce() {
		PlayerPrefs.SetInt("currentlevel", 1);
		Scenes.Flight();
		PlanePilot pilot = Scenes.Find<PlanePilot>();
		GameUI ui = Scenes.Find<GameUI>();
		Scenes.Frame();
		Assert.Equal(0, ui.Mode);
		// 2100 is 900 units short of VALLEY_L at z 3000, which is close enough to complete level
		// 1.
		pilot.transform.position = new Vector3(0, 0, 2100);
		Scenes.Frame();
		Assert.Equal(3, ui.Mode);
		Assert.Equal(1, PlayerPrefs.GetInt("openlevel"));
		ui.Mode = 0;
		Scenes.Frame();
		Assert.Equal(0, ui.Mode);
	}

	[Fact]
	public void OnlyLevelOneIsAReconMission() {
		PlayerPrefs.SetInt("currentlevel", 2);
		Scenes.Flight();
		Scenes.Find<PlanePilot>().transform.position = new Vector3(0, 0, 2100);
		Scenes.Frame();
		Assert.Equal(0, Scenes.Find<GameUI>().Mode);
		Assert.Equal(0, PlayerPrefs.GetInt("openlevel"));
	}

	[Fact]
	public void TheSoundButtonSwitchesSoundAndItsIconsAndStopStopsTime() {
		Scenes.Flight();
		StopTime sound = Scenes.Find<StopTime>();
		sound.SwitchSound();
		Assert.True(AudioListener.pause);
		Assert.False(sound.soundon.gameObject.activeSelf);
		Assert.True(sound.soundoff.gameObject.activeSelf);
		AudioListener.pause = false;
		// SetSound sets the two icons from AudioListener.pause.
		sound.SetSound();
		Assert.True(sound.soundon.gameObject.activeSelf);
		Assert.False(sound.soundoff.gameObject.activeSelf);
		sound.gameObject.SendMessage("stop");
		Assert.Equal(0, Time.timeScale);
	}
}
