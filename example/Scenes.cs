/*
 * Builds the menu or flight scene by creating objects and wiring component fields in code, then
 * drives frames. Load clears the previous scene, runs the build, and sends Awake and then Start,
 * so every field must be set inside the build before any script reads it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The host's part, as Unity and the scene files play it: builds a scene's objects and sends them
// Awake, Start, FixedUpdate and Update.
public static class Scenes {
	public static void Menu() {
		Load(() => {
			Add<Animator>("MenuPanel");
			SettingScript settings = Add<SettingScript>("SettingsPanel");
			settings.gameObject.AddComponent<Animator>();
			settings.sensitivity = Add<Slider>("Sensitivity");
			settings.toggle = Add<Toggle>("SwapToggle");
			settings.tiltToggle = Add<Toggle>("TiltToggle");
			Add<MissionScript>("LevelSelect");
			for(int i = 1; i <= 8; i++) {
				Add<Button>("Level"+i);
				new GameObject("Lock"+i);
			}
			Add<PlayStore>("MoreGames");
		});
	}

	public static void Flight() {
		Load(() => {
			PlanePilot pilot = Add<PlanePilot>("Plane");
			GameObject plane = pilot.gameObject;
			pilot.ascendfactor = 5;
			DamageManager damage = plane.AddComponent<DamageManager>();
			damage.HP = damage.HPmax = 100;
			damage.OnFireParticle = Add<ParticleSystem>("Fire");
			plane.AddComponent<WeaponController>();
			plane.AddComponent<Camera>();
			plane.AddComponent<AudioListener>();
			plane.AddComponent<Rigidbody>();
			pilot.flightcam = Add<Camera>("FlightCamera");
			pilot.Cameras = new GameObject[] { pilot.flightcam.gameObject };
			// Cameras must exist before AddCamera appends to it, which gives the order
			// FlightCamera, then CockpitCamera.
			pilot.AddCamera(Add<Camera>("CockpitCamera").gameObject);
			new GameObject("VALLEY_L").transform.position = new Vector3(0, 0, 3000);
			Add<Landing>("Carrier");
			Add<ScreenManager>("ScreenManager");
			Add<GameUI>("GameUI");
			MissionBrief brief = Add<MissionBrief>("BriefingPanel");
			brief.gameObject.AddComponent<Animator>();
			brief.title = Add<Text>("Title");
			brief.missiontext = Add<Text>("MissionText");
			StopTime sound = Add<StopTime>("SoundButton");
			sound.soundon = Add<RawImage>("SoundOn");
			sound.soundoff = Add<RawImage>("SoundOff");
		});
	}

	// One frame: a physics step while time runs, then Update.
	public static void Frame() {
		// With time stopped, the physics step is skipped, but Update still runs every frame.
		if(Time.timeScale > 0) {
			Send("FixedUpdate");
		}
		Send("Update");
	}

	// Runs frames until done() holds, at most a minute of game time; returns the frames run.
	public static int RunUntil(Func<bool> done) {
		int frames = 0;
		// done is checked before each frame, so a condition that already holds returns 0. The cap
		// is 3000 frames × 0.02 s, one minute, and reaching it returns 3000.
		while(!done() && frames < 3000) {
			Frame();
			frames++;
		}
		return frames;
	}

	public static T Find<T>() where T : Component {
		// Returns the first active match in creation order, or null when there is none.
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static T Add<T>(string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	static void Load(Action build) {
		GameObject.all.Clear();
		build();
		Send("Awake");
		Send("Start");
	}

	static void Send(string message) {
		// The snapshot lets a message create objects without breaking the loop. Objects are
		// filtered as active at the moment the snapshot is taken.
		foreach(GameObject go in GameObject.all.Where(go => go.activeSelf).ToArray()) {
			go.SendMessage(message);
		}
	}
}
