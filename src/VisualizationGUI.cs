/*
 * This drives the options menu and the connection-warning dialog for the visualisation screen.
 * Update reads keys: M toggles meditation sound, left and right change the visualization, Escape
 * shows or hides the menu, and backquote shows or hides the advanced options. It also publishes
 * menu and advanced state to UserStatus and keeps the axes texture in step with the language.
 * OnGUI draws the dialog while isFarAway is set and the centred menu while it is enabled. A
 * language picked in the menu is applied after the menu draws. The full-screen choice is stored in
 * PlayerPrefs and applied by a once-per-second check.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(VisualizationController))]
public class VisualizationGUI : MonoBehaviour {

	// Declare public variables
	public Font guiHeaderFont;
	public bool enableAdvancedMode = true;
	
	/// <summary>
	/// Its texture and colour tint the whole screen behind the menu.
	/// </summary>
	public OverlayType overlay;
	/// <summary>
	/// This and overlayColor form the band behind the connection dialog.
	/// </summary>
	public Texture overlayTexture;
	public Color overlayColor;
	
	/// <summary>
	/// Setting this makes OnGUI draw DialogWindow on every GUI pass until it is cleared.
	/// </summary>
	public void ChangeIsFarAwayState ( bool DCisFarAway ) { isFarAway = DCisFarAway; }
	
	// Declare private variables
	private int BUILD_NUMBER = 1132;
	
	/// <summary>
	/// This is the choice in the language grid.
	/// </summary>
	private int languageIndex;
	/// <summary>
	/// This is the language last applied. OnGUI calls Localizer.SetLanguage when this differs from
	/// languageIndex.
	/// </summary>
	private int lastLanguageIndex;
	
	private VisualizationController controller;
	
	private bool guiEnabled;
	
	private GUIStyle headerStyle;
	
	/// <summary>
	/// This is the width in pixels of the label column in each menu row.
	/// </summary>
	private int labelWidth = 70;
	private GUIStyle textBoxStyle;
	
	private bool enablePortScan = true;
	private bool enableFullScreen;
	private bool showAdvancedMode;
	
	private VisualizerAxes axes;
	private GUISkin tempSkin;
	
	private string sentByte = String.Empty;
	
	private GUIStyle langButtonStyle;
	
	private MeditationSoundController meditationSound;
	
	private FramerateLimiter framerateLimiter;
	
	private DebugOutput debug;
	
	private bool isFarAway;
	
	public void Awake () {
	
		controller = GetComponent(typeof(VisualizationController)) as VisualizationController;
		// This requires a GameObject named ThinkGear with a DebugOutput. MainWindow uses it
		// without a null check.
		debug = GameObject.Find("ThinkGear").GetComponent(typeof(DebugOutput)) as DebugOutput;
		// This may be null. Update and MainWindow check it before use.
		axes = GetComponent(typeof(VisualizerAxes)) as VisualizerAxes;
	
	}
	
	public void Start ()
	{
		// Manually call once
		OnLanguageChanged();
		
		// Get framerate limiter controller
		framerateLimiter =  GameObject.Find("Framerate Limiter").GetComponent(typeof(FramerateLimiter)) as FramerateLimiter;
		
		// The menu starts hidden until Escape is pressed.
		guiEnabled = false;
		
		GameObject meditationSoundCtrl = GameObject.Find("Meditation Sound Controller");
		// The sound controller is optional. Without that object, meditationSound stays null and
		// its toggles are skipped.
		if( meditationSoundCtrl ) meditationSound = meditationSoundCtrl.GetComponent(typeof(MeditationSoundController)) as MeditationSoundController;
		
		// Restore previously stored full-screen settings
		enableFullScreen = PlayerPrefs.GetInt("fullScreen", 0) == 0 ? false : true;
	
		// Start regulator
		
		InvokeRepeating("CheckFullScreen", 1.0f, 1.0f);
	}
	
	public void OnLanguageChanged()
	{
		languageIndex = (int)Localizer.appLanguage;
		// Setting both indexes means OnGUI sees no pending change and does not apply the language
		// again.
		lastLanguageIndex = languageIndex;
	
		// This skin and these styles are cached here and refreshed on each language change.
		tempSkin = Localizer.Skins["thinkgear"];
		headerStyle = tempSkin.GetStyle("Header");
		textBoxStyle = tempSkin.GetStyle("TextBox");
		langButtonStyle = Localizer.Skins["main"].GetStyle("langbutton");
	}
	
	public void CheckFullScreen ()
	{
		// Nothing happens once the screen already matches the choice, so the repeating check only
		// acts after a toggle.
		if( enableFullScreen != Screen.fullScreen )
		{
			if( enableFullScreen )
			{
				Resolution resolution = Screen.currentResolution;
				// Going full screen keeps the current desktop resolution.
				Screen.SetResolution( resolution.width, resolution.height, true );
			}
			else
			{
				// Going windowed always uses a fixed 1024 x 640 window.
				Screen.SetResolution( 1024, 640, false );
			
			}
			
			// The setting is saved only when a change is applied. Start reads it back with 0
			// (windowed) as the default.
			PlayerPrefs.SetInt("fullScreen", enableFullScreen == false ? 0 : 1 );
		}
	}
	
	public void Update ()
	{
		// Toggle meditation monitoring sound
		if( Input.GetKeyDown(KeyCode.M) )
		{
			if( meditationSound )
			{
				if( meditationSound.soundEnabled )
					meditationSound.soundEnabled = false;
				else
					meditationSound.soundEnabled = true;
			}
		}
		
		// Synchronize axes screen texture
		if( axes != null )
		{
			// This compares against the applied language, not the pending grid choice, so the axes
			// change only after the language is set. Both Chinese variants use axes_cn.
			if( lastLanguageIndex == (int)Localizer.Language.Traditional_Chinese || lastLanguageIndex == (int)Localizer.Language.Simplified_Chinese )
				axes.ChangeIntoCN();
			else
				axes.ChangeIntoEN();
		}
			
		// Left goes to NextVisualization and right to PreviousVisualization.
		if( Input.GetKeyDown("left") ) controller.NextVisualization();
		else if( Input.GetKeyDown("right") ) controller.PreviousVisualization();
		
		if( Input.GetKeyDown("escape")) guiEnabled = !guiEnabled;
		
		// Show/hide advanced mode
		if( enableAdvancedMode == true && Input.GetKeyDown(KeyCode.BackQuote) )
		{
			showAdvancedMode = !showAdvancedMode;
		}
		
		// Update status variables
		UserStatus.isMenuDisplayed = guiEnabled;
		// Other components read these static flags, for example to tell whether the menu is open.
		UserStatus.isAdvancedModeEnabled = showAdvancedMode;
	}
	
	public void OnGUI ()
	{
		// In Unity's GUI a lower depth draws on top. With depth 1, this draws over VisualizerAxes
		// (10).
		GUI.depth = 1;
		GUI.skin = tempSkin;
		
		// The dialog is drawn first, so the menu appears over it when both show.
		if ( isFarAway ) DialogWindow();

		if( guiEnabled )
		{
			// The tint uses overlay's own colour. GUI.color is reset to white right after so the
			// menu is not tinted.
			if( overlay.texture )
			{
				GUI.color = overlay.color;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay.texture);
			}
			
			GUI.color = Color.white;
		
			// A full-height column and a full-width row, each with flexible space on both sides,
			// centre the window on screen.
			GUILayout.BeginVertical(GUILayout.Height(Screen.height));
			GUILayout.FlexibleSpace();
							
			// Center layout horizontally
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
			GUILayout.FlexibleSpace();
						
				// Start main window
				GUILayout.BeginVertical(new GUIStyle("Window"));
				MainWindow();
				GUILayout.EndVertical();
				// End main window
							
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal(); // End center layout horizontally
							
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			
			// This check follows MainWindow, so a grid click is applied in the same GUI pass it
			// was made.
			if( lastLanguageIndex != languageIndex )
			{
				lastLanguageIndex = languageIndex;
				
				// The grid index is cast straight to the enum, so the grid's button order is tied
				// to the enum's order.
				Localizer.Language language = (Localizer.Language)languageIndex;
				Localizer.SetLanguage(language);
			
			}
			
		}
	}
	
	public void DialogWindow ()
	{ 
	
		GUI.color = overlayColor;
		
		// This is a 160-pixel band across the screen's middle, with a 380-pixel-wide text area
		// centred on it.
		GUI.DrawTexture(new Rect(0, Screen.height / 2 - 80, Screen.width, 160), overlayTexture);
		
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 80, 380, 160));
		GUI.color = Color.white;
				
			GUILayout.BeginHorizontal();
			GUILayout.Label( Localizer.Content["prompt"]["notice"], headerStyle );
			GUILayout.EndHorizontal();	
						
			GUILayout.BeginHorizontal();
			GUILayout.Label(Localizer.Content["prompt"]["isplugged"], headerStyle );
			GUILayout.EndHorizontal();	
		
			GUILayout.BeginHorizontal();
			GUILayout.Label(Localizer.Content["prompt"]["powercycle"], headerStyle );
			GUILayout.EndHorizontal();	
										
			GUILayout.BeginHorizontal();
			GUILayout.Label(Localizer.Content["prompt"]["checkbattery"], headerStyle );
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label(Localizer.Content["prompt"]["checkcompute"], headerStyle );
			GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
	}
	
	public void MainWindow ()
	{
	
		// Back to game window button
		GUILayout.BeginHorizontal(GUILayout.Width(300));
		// A 260-pixel space inside a 300-pixel row pushes the back button to the right edge.
		GUILayout.Space(260);
		if( GUILayout.Button(Localizer.Content["thinkgear"]["backtogame"]) )
			guiEnabled = false;
		GUILayout.EndHorizontal();
		
		// Options header
		GUILayout.Label(Localizer.Content["thinkgear"]["optionshdr"], headerStyle);
		
		// About header
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(labelWidth));
			GUILayout.Label(Localizer.Content["thinkgear"]["abouthdr"]);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			// This shows the program name with the fixed BUILD_NUMBER, for example "(1132)".
			GUILayout.Label(Localizer.Content["thinkgear"]["programname"] + " (" + BUILD_NUMBER + ")");
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		// Language option
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(labelWidth));
			GUILayout.Label(Localizer.Content["thinkgear"]["language"]);
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical();
			// The grid is three columns wide for five languages, giving two rows. The order here
			// fixes which index each language gets.
			languageIndex = GUILayout.SelectionGrid( languageIndex, new string[] { Localizer.Content["thinkgear"]["langen"], Localizer.Content["thinkgear"]["langjp"], Localizer.Content["thinkgear"]["langzh-cn"], Localizer.Content["thinkgear"]["langzh-tw"], Localizer.Content["thinkgear"]["langko"] }, 3, langButtonStyle);
			if( showAdvancedMode && GUILayout.Button(Localizer.Content["thinkgear"]["resetlang"])) Localizer.ResetLanguage();
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		// Options
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(labelWidth));
			GUILayout.Label(Localizer.Content["thinkgear"]["options"]);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();

				// Debug outputs
				debug.enableDebugOutput = GUILayout.Toggle(debug.enableDebugOutput, "  " + Localizer.Content["thinkgear"]["showdata"]);
	
				// Axes
				if( axes ) axes.enabled = GUILayout.Toggle(axes.enabled, "  " + Localizer.Content["thinkgear"]["showaxes"]);
				
				// Meditation monitoring sound
				if( showAdvancedMode )
					if( meditationSound ) meditationSound.soundEnabled = GUILayout.Toggle(meditationSound.soundEnabled, "  " + Localizer.Content["thinkgear"]["emedsound"]);
				
				
				// The frame-rate controls appear only in advanced mode.
				if( showAdvancedMode )
				{
				// Framerate display
				GUILayout.BeginHorizontal();
				GUILayout.Label("Target ");
				// The slider limits the target to 5 to 100 fps.
				framerateLimiter.frameRate = GUILayout.HorizontalSlider(framerateLimiter.frameRate, 5.0f, 100.0f, GUILayout.Width(55));
				// The "##.00" format shows two decimals, so 30 shows as "30.00".
				GUILayout.Label( framerateLimiter.frameRate.ToString("##.00") + " fps" );
				GUILayout.EndHorizontal();
				
				framerateLimiter.enableFrameRateDisplay = GUILayout.Toggle(framerateLimiter.enableFrameRateDisplay, "  " + Localizer.Content["thinkgear"]["enablefps"]);
				}
				
				
				// Fullscreen
				if ( axes ) enableFullScreen = GUILayout.Toggle(enableFullScreen, "  " + Localizer.Content["thinkgear"]["fullscreen"]);				
				// Reset all preferences
				if( showAdvancedMode && GUILayout.Button( Localizer.Content["thinkgear"]["resetprefs"]) )
					PlayerPrefs.DeleteAll();

			// This closes the options column and row opened above.
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
				
		// An empty 50-pixel row adds spacing before the quit button.
		GUILayout.BeginHorizontal(GUILayout.Height(50));
		GUILayout.EndHorizontal();
		
		// Application options
		GUILayout.Space(20);
		// Application.Quit has no effect in the editor. It closes a built player.
		if( GUILayout.Button(Localizer.Content["thinkgear"]["quit"], GUILayout.Height(30)) )
			Application.Quit();
	}
}
