/*
 * Toggles global audio pause and shows the matching icon; stop freezes time-scaled updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class StopTime : MonoBehaviour 
{
	public RawImage soundon;
	public RawImage soundoff;
	void stop()
	{
		Time.timeScale = 0;
	}

      public  void  SetSound() 
    {
		// The icons mirror the pause state, so exactly one of them is shown.
		soundon.gameObject.SetActive(!AudioListener.pause);
		soundoff.gameObject.SetActive(AudioListener.pause); 
	}
 
public void  SwitchSound()
{
 	AudioListener.pause = !AudioListener.pause; 
	SetSound();
} 

}
