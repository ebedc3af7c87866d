using UnityEngine;

public class Landing : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Parameterless form runs on every collision with this body; it only logs.
	/// </summary>
	void OnCollisionEnter() {
		Debug.Log("Start Landing");
	}
}
