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
		
		// Only left clicks made after the banner has shown and while the menu is closed go on to
		// the help hotspots.
		if( UserStatus.hasBannerDisplayed && !UserStatus.isMenuDisplayed )
		{
			if ( Event.current != null && Event.current.type == EventType.MouseDown && Event.current.button == 0)
			{
				gui.OnClicked(Input.mousePosition);
			}
		}
	}
}
