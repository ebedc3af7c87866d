using UnityEngine;
using UnityEngine.UI;

public class MissionScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int openlevel = PlayerPrefs.GetInt("openlevel");
		
		for(int i = 1; i <= 8;i++) {
			// Unlocks levels 1 to openlevel+1; openlevel 2 unlocks 1 to 3.
			if(i-1 <= openlevel) {
				// Find skips inactive objects, so each Lock and Level object must start active.
				GameObject go = GameObject.Find("Lock"+i);
				go.SetActive(false);
			} else {
				GameObject go = GameObject.Find("Level"+i);
				
				go.GetComponent<Button>().interactable = false;
			}
		}
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
