/*
 * Opens the store page of one of three other games chosen by name; any other name leaves url at
 * its empty initial value.
 */
using UnityEngine;

public class PlayStore : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	
	public void ShowGameStore( string name)
	{
		string url = string.Empty;
		
		// These are separate if checks, and at most one can match because the names differ.
		if (name.Equals("police"))
		{
			url = "market://details?id=com.example.policechase&referrer=cp.flight";
		}
		if (name.Equals("dino"))
		{
			url = "market://details?id=com.example.dinoescape&referrer=cp.flight";
		}
		if (name.Equals("busdriver"))
		{
			url = "market://details?id=com.example.busbattle&referrer=cp.flight";
		}
		
		Application.OpenURL(url);
	}
}
