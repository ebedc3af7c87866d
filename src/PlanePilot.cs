/*
 * Flies the player's aircraft by moving and rotating its transform directly each physics step,
 * steering from device tilt or a control axis with settings read from PlayerPrefs. Update counts
 * down takeoffTime, which FixedUpdate and startLanding check before switching between takeoff,
 * flight and landing. Landing slows the plane to a stop, restores its health and returns it to the
 * takeoff state. A smoothed chase camera follows it, and a list of cameras can be cycled or
 * extended, with the plane's own camera turned on whenever none in the list is enabled.
 */
using UnityEngine;


/// <summary>
/// Airplanes flight with physics
/// </summary>
public class PlanePilot : MonoBehaviour
{
public WeaponController WeaponControl;
  public float Speed = 150f;
  public float MaxSpeed = 150f;
  public float MinSpeed = 50.0f;
  public float camBehind = 10f;
  public float camUp = 10f;
  public float inverseFactor = -1.0f;
  public float pitchStrength = 1.0f;
  public float yawStrength = 0.5f;
  public float rollStrength = 0.2f;
  public float bias = 0.96f;
  public float stabilizeFactor = 0.3f;
  public float Throttle = 0.0f;
  public float takeoffTime = 5f;
  public float ascendfactor;
  public bool takingoff = true;
  public bool usetilt = true;
  private Transform cruiser;
  private int level;
  private bool calibrated = false;
  public float startangle = 0;
  public float sensitivity;
  public bool emulator;
  public Camera flightcam;
  public GameObject[] Cameras;
  private int indexCamera;
  public bool isLanding = false;
  private bool rated = false;

  public void SwitchCameras()
  {
    // Wraps the index back to 0 past the end, then disables every camera and listener before
    // enabling the chosen one, so at most one listed camera and one listener stay active.
    indexCamera++;
    if (indexCamera >= Cameras.Length)
    {
      indexCamera = 0;
    }
    for (int i = 0; i < Cameras.Length; i++)
    {
      if (Cameras[i] && Cameras[i].camera)
        Cameras[i].camera.enabled = false;
      if (Cameras[i] && Cameras[i].GetComponent<AudioListener>())
        Cameras[i].GetComponent<AudioListener>().enabled = false;
    }
    if (Cameras[indexCamera])
    {
      if (Cameras[indexCamera] && Cameras[indexCamera].camera)
        Cameras[indexCamera].camera.enabled = true;
      if (Cameras[indexCamera] && Cameras[indexCamera].GetComponent<AudioListener>())
        Cameras[indexCamera].GetComponent<AudioListener>().enabled = true;
    }
  }

  public void LoadValues()
  {
     // The 0.5 offset means a stored 0 still steers at half strength, and a stored 1 gives 1.5.
     sensitivity = PlayerPrefs.GetFloat("sensitivity") + 0.5f;
    
     usetilt = PlayerPrefs.GetInt("tilt") == 1;
  
      int swap = PlayerPrefs.GetInt("swap");
     // With swap on, the value is -1, which flips pitch in the emulator path and the climb sign in
     // the axis path, where it is negated again.
     if (swap == 1)
      {
        inverseFactor = -1f;
      }
      else
      {
        inverseFactor = 1f;
      }
  }

  void Awake()
  {
    level = PlayerPrefs.GetInt("currentlevel");
    LoadValues();
  }

  public void AddCamera(GameObject cam)
  {
    // Grows the array by one slot and puts the new camera last, leaving indexCamera unchanged.
    GameObject[] gos = new GameObject[Cameras.Length + 1];
    Cameras.CopyTo(gos, 0);
    Cameras = gos;
    Cameras[gos.Length - 1] = cam;
  }

  void Start()
  {
    WeaponControl = gameObject.GetComponent<WeaponController>();
    cruiser = GameObject.Find("VALLEY_L").transform;
    calibrated = false;
    Calibrate();
  }

  public void Calibrate()
  {
    // Takes the current forward tilt as neutral, because tilt pitch and climb use only the
    // difference from startangle.
    startangle = Input.acceleration.y;
    calibrated = true;
  }

  public void startLanding()
  {
    // Landing is refused until the takeoff countdown has run out.
    if (takeoffTime <= 0)
    {
      isLanding = true;
      rigidbody.useGravity = true;
    }
  }


  //Physics
  void FixedUpdate()
  {
    // The chase point is camBehind back and camUp up; with bias 0.96, the camera closes 4% of the
    // gap each step.
    Vector3 standardPos = transform.position - transform.forward * camBehind + Vector3.up * camUp;
    flightcam.transform.position = flightcam.transform.position * bias + standardPos * (1 - bias);
    flightcam.transform.LookAt(transform.position + transform.forward * 30);
    // In tilt mode, flight waits for a neutral angle, while the camera above still follows.
    if (usetilt && !calibrated)
      return;
    // Takeoff ends once there is throttle and the countdown is done; resetting to 10 makes Update
    // count down again, so startLanding is blocked for ten seconds.
    if (takingoff && Throttle > 0 && takeoffTime <= 0)
    {
      takeoffTime = 10f;
      takingoff = false;
      isLanding = false;
    }
    //when not landing
    if (!isLanding && !takingoff)
    {
      // For example, Min 50, Max 150 and Throttle 0.5 give 100, and the Lerp closes about 1% of
      // the gap per 0.02 s step.
      float targetSpeed = MinSpeed + (MaxSpeed - MinSpeed) * Throttle;
      Speed = Mathf.Lerp(Speed, targetSpeed, Time.fixedDeltaTime * 0.5f);
    }
    else
    {//landing
      // During takeoff and landing, speed eases toward zero; below 5, the plane counts as landed,
      // and this branch repeats each step until throttle is given.
      Speed = Mathf.Lerp(Speed, 0, Time.fixedDeltaTime * 0.5f);
      if (Speed < 5)
      {
        Debug.Log("Landed");
        takingoff = true;
        Speed = 0f;
        Throttle = 0f;
        // Touching down repairs the plane to full HP and stops the fire effect.
        GetComponent<DamageManager>().HP = GetComponent<DamageManager>().HPmax;
        if (GetComponent<DamageManager>().OnFireParticle)
        {
          GetComponent<DamageManager>().OnFireParticle.Stop();
        }
        rigidbody.useGravity = false;
        return;
      }
    }

    Vector3 startPosition = transform.position;
    // The Lerp by fixedDeltaTime moves a fraction of Speed each step, so Speed 150 at a 0.02 s
    // step moves 3 units, about Speed units per second.
    Vector3 endPosition = transform.position + transform.forward * Speed;
     // The climb offset depends on the input mode: the emulator axis, tilt relative to the neutral
     // angle, or the axis with inverseFactor negated.
     if (emulator)
      endPosition.y = endPosition.y + CFInput.GetAxis("Vertical") * inverseFactor * ascendfactor;
    else if(usetilt)
        endPosition.y = endPosition.y - (Input.acceleration.y-startangle) * ascendfactor;
    else
        endPosition.y = endPosition.y + CFInput.GetAxis("Vertical") * - inverseFactor * ascendfactor;
    transform.position = Vector3.Lerp(startPosition, endPosition, Time.fixedDeltaTime);
    // While landing, the plane keeps its attitude and only slows.
    if (!isLanding)
    {
      if (emulator)
      {
        transform.Rotate(inverseFactor * pitchStrength * Input.GetAxis("Vertical") * sensitivity, yawStrength * Input.GetAxis("Horizontal") * sensitivity, -1f * rollStrength * Input.GetAxis("Horizontal") * sensitivity);
        if (Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0)
        {
          // With no input, the rotation eases toward level flight, keeping only the heading.
          Quaternion targetAngles = Quaternion.Euler(0, transform.eulerAngles.y, 0);
          transform.rotation = Quaternion.Lerp(transform.rotation, targetAngles, Time.fixedDeltaTime * stabilizeFactor);
        }
      }
      else
      {
        // Each axis adds random jitter of up to 0.1 before scaling, so the plane never holds
        // perfectly still.
        if (usetilt)
          transform.Rotate(pitchStrength * ((Input.acceleration.y-startangle) * sensitivity + UnityEngine.Random.Range(-0.1f,0.1f)), yawStrength * (Input.acceleration.x * sensitivity + UnityEngine.Random.Range(-0.1f,0.1f)), -1f * rollStrength * (Input.acceleration.x * sensitivity + UnityEngine.Random.Range(-0.1f,0.1f)));
        else
          transform.Rotate(inverseFactor * pitchStrength * 0.5f * (CFInput.GetAxis("Vertical") * sensitivity + UnityEngine.Random.Range(-0.1f,0.1f)), yawStrength  * (CFInput.GetAxis("Horizontal") * sensitivity +UnityEngine.Random.Range(-0.1f,0.1f)), - 0.5f * rollStrength * (CFInput.GetAxis("Horizontal")* sensitivity + UnityEngine.Random.Range(-0.1f,0.1f)));
         // This level-out reads the axis even in tilt mode, so tilting with no axis input also
         // stabilizes the plane.
         if (CFInput.GetAxis("Vertical") == 0 && CFInput.GetAxis("Horizontal") == 0)
        {
          Quaternion targetAngles = Quaternion.Euler(0, transform.eulerAngles.y, 0);
          transform.rotation = Quaternion.Lerp(transform.rotation, targetAngles, Time.fixedDeltaTime * stabilizeFactor);
        }
      
         }
      
    }

  }

  void Update()
  {
    // startLanding and FixedUpdate read this countdown.
    if (takeoffTime > 0)
    {
      takeoffTime -= Time.deltaTime;
    }
    // On level 1, coming within 1000 units of the cruiser completes the level once; rated stops it
    // from repeating.
    if (level == 1 && !rated && Vector3.Distance(transform.position, cruiser.position) < 1000)
    {
      ScreenManager screenManager = GameObject.Find("ScreenManager").GetComponent<ScreenManager>();
      screenManager.LevelCompleted();
      GameUI gameui = (GameUI)FindObjectOfType(typeof(GameUI));
      if (gameui)
      {
        gameui.Mode = 3;
      }
      rated = true;
    }
    // If no listed camera is on, the plane's own camera and listener are enabled as a fallback.
    bool anyCameraOn = false;
    for (int i = 0; i < Cameras.Length; i++)
    {
      if (Cameras[i] && Cameras[i].camera.enabled)
      {
        anyCameraOn = true;
        break;
      }
    }
    if (!anyCameraOn)
    {
      camera.enabled = true;
      if (gameObject.GetComponent<AudioListener>()) { gameObject.GetComponent<AudioListener>().enabled = true; }
    }
  }
}
