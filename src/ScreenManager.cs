using UnityEngine;

public class ScreenManager : MonoBehaviour {
	// Records progress for level select: the highest completed level is kept in "openlevel".
	public void LevelCompleted() {
		int currentlevel = PlayerPrefs.GetInt("currentlevel");
		if(currentlevel > PlayerPrefs.GetInt("openlevel")) {
			PlayerPrefs.SetInt("openlevel", currentlevel);
		}
	}
}
