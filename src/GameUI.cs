using UnityEngine;

public class GameUI : MonoBehaviour {
	// 0 playing, 3 level completed, 4 mission briefing.
	public int Mode;
}
