using System;
using UnityEngine;

[Serializable]
public class HelpComponent 
{
	public string key;
	public Rect bounds;
	public AudioClip audio;
}

[RequireComponent(typeof(HelpGUI))]
public class HelpController : MonoBehaviour {

	// Declare public variables
	public HelpComponent[] components;
	
	// Declare private variables
	private HelpGUI gui;
	
	public void Awake ()
	{
		gui = GetComponent(typeof(HelpGUI)) as HelpGUI;
	}
	
	public void OnGUI ()
	{
		GUI.depth = 11;
		
		// Once the banner has shown, every event goes on to the help hotspots: left clicks toggle
		// help, the rest draw the hover and stop the narration when the menu opens.
		if( UserStatus.hasBannerDisplayed )
		{
			if ( Event.current != null )
			{
				gui.OnClicked(Input.mousePosition);
			}
		}
	}
}
