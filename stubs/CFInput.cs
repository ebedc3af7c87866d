// A stand-in for the touch-controls plug-in's CFInput, outside code that can't be had here:
// with no on-screen controls drawn, its axes read the engine's Input, which the host sets.
using UnityEngine;

public static class CFInput {
	public static float GetAxis(string axisName) {
		return Input.GetAxis(axisName);
	}
}
