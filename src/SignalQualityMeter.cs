using UnityEngine; using System;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class SignalQualityMeter : MonoBehaviour {
	// A set of images showing increasing signal quality
	public Texture[] signalTextures;
	public float rescanInterval = 5; // seconds

	private DataController thinkGearData; // DataController attached to headset
	/// <summary>
	/// Index into signalTextures. 0 clears the meter, and 1 to 5 run from worst to best signal, so
	/// signalTextures needs at least six entries.
	/// </summary>
	private int signalTextureIndex = 5; // the index of the currently displayed image (default = excellent signal quality)
	private string portName = String.Empty; // scan for the headset on a port with this name first
	private bool enableDemoMode = false; // Enables the Demo Mode feature of NeuroSky's Brainwave Starter Kit sensors
	private int elementHeight = 25; // height used to align left and right edge controls

  	// AdvancedModeMenu properties
  	private string initialPortName = String.Empty; // scan for the headset on a port with this name first
	private string configByte = "02";// Default Config Byte for the Brainwave Starter Kit
	
	// GUI Classes/Structs
	private GUISkin guiSkin; 
   	private GUIStyle buttonStyle;
   	
   	// Fine-grained scanning states
	private State state = State.Disconnected;
	
	/// <summary>
	/// If no object named "ThinkGear" exists, GameObject.Find returns null and the GetComponent
	/// call throws.
	/// </summary>
	public void Awake() {
		// The signal quality meter can act as the sole UI instance on the map select scene & main scene
		DontDestroyOnLoad(this);
		
		// Find instance of the thinkgear driver attached to the headset
		thinkGearData = GameObject.Find("ThinkGear").GetComponent<DataController>();

		// Set an interval to update the graphic meter
		InvokeRepeating( "UpdateMeter", 0, 1 );
	}
	
	public void Start() {
		OnLanguageChanged();
		
		// If headset is already connected only update graphic state
    	if(thinkGearData.IsHeadsetInitialized) {
			state = State.Connected;
		}
    
    	// Populate the port settings list by requesting a scan
    	GameHelper.SendMessageToAll("OnRequestPortScan",String.Empty,SendMessageOptions.DontRequireReceiver);
    
    // Get GUI info	
    	guiSkin = Localizer.Skins["thinkgear"];
		buttonStyle = Localizer.Skins["main"].GetStyle("langbutton");
	}
	
	public void UpdateMeter() {
		// If meditation and attention are both zero, it counts as no user data yet.
		if(!thinkGearData.IsHeadsetInitialized
		  || thinkGearData.IsOffHead
		  || (thinkGearData.headsetData.meditation == 0 && thinkGearData.headsetData.attention == 0)) {
			// No headset OR off head OR no user data yet; clear display
			signalTextureIndex = 0;
		}
		else {    
    		// CM1 provides "poor signal" instead of "signal quality".  (Zero means high quality)		
			float poorSignalLevel = thinkGearData.headsetData.poorSignalValue;
			
			// If poor signal value is not terrible, signal is probably coming through
			if(poorSignalLevel <= 107) {
				GameHelper.SendMessageToAll("ChangeIsFarAwayState",false,SendMessageOptions.DontRequireReceiver);
			}
			
			// Updates the signal quality graphic based on an index image in the {signalTextures} of this behavior's component
			if (poorSignalLevel < 25)
      			signalTextureIndex = 5; // 100
    		else if (poorSignalLevel >= 25 && poorSignalLevel < 51)
    			signalTextureIndex = 4;// 75
     		else if (poorSignalLevel >= 51 && poorSignalLevel < 78)
     			signalTextureIndex = 3; // 50
     		else if (poorSignalLevel >= 78 && poorSignalLevel < 107)
     			signalTextureIndex = 2; // 25
     		else if (poorSignalLevel >= 107)
     			signalTextureIndex = 1; // 0
		}
	}
	
	/// <summary>
	/// This only asks for a scan. State changes when OnPortScanStarted arrives.
	/// </summary>
	public void ConnectMethod() {
		string defaultHost = "127.0.0.1:13854";
		
		GameHelper.SendMessageToAll("OnRequestPortScan", enableDemoMode ? "DemoMode" : defaultHost, SendMessageOptions.DontRequireReceiver);
 		Debug.Log("+++++ConnectMethod");
	}
	
	public void DisconnectMethod() {
		// DisconnectRequested is set before the request, so OnHeadsetDisconnected returns to
		// Disconnected instead of starting a reconnect countdown.
		state = State.DisconnectRequested;
    	GameHelper.SendMessageToAll("SetState",false,SendMessageOptions.DontRequireReceiver);
    	GameHelper.SendMessageToAll("OnRequestHeadsetDisconnect",1,SendMessageOptions.DontRequireReceiver);
    	Debug.Log("+++++DisconnectMethod");
	}
	
public void OnGUI() {
  	GUI.skin = guiSkin;
    GUI.depth = 5;
    
	GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
	GUILayout.FlexibleSpace();
	
	// DisconnectRequested has no case and draws only the outer spacing.
	switch(state) {
    case State.Disconnected:			
      if (UserStatus.isAdvancedModeEnabled) {
        GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    	GUILayout.Space(6);
	      
        GUILayout.BeginHorizontal();
          GUILayout.Label("Initial port");
          GUILayout.Space(5);
          
          // On Windows only the COM number (up to 3 characters) is typed. StartRescan adds the
          // device prefix.
          if(Application.platform == RuntimePlatform.WindowsPlayer) {
            GUILayout.Label("COM");
            initialPortName = GUILayout.TextField(initialPortName, 3, GUILayout.Width(25));
          }
          else
            initialPortName = GUILayout.TextField(initialPortName, GUILayout.Width(180));
			  
        GUILayout.EndHorizontal();
	      GUILayout.EndVertical();
      }
    
      GUILayout.BeginVertical(GUILayout.Height(elementHeight));
        GUILayout.FlexibleSpace();
        enableDemoMode = GUILayout.Toggle(enableDemoMode, "  " + Localizer.Content["connectionpanel"]["edemomode"]); 
        GUILayout.Space(3);
	    GUILayout.EndVertical();
	    
	  GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    GUILayout.FlexibleSpace();
		if(GUILayout.Button(Localizer.Content["connectionpanel"]["connect"], GUILayout.Width(120))) {
			string defaultHost = "127.0.0.1:13854";
		
			GameHelper.SendMessageToAll("OnRequestPortScan", enableDemoMode ? "DemoMode" : defaultHost, SendMessageOptions.DontRequireReceiver);
		}
	    GUILayout.EndVertical();
      break;
      
    case State.Scanning:
	    GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    	GUILayout.FlexibleSpace();
		    GUILayout.Label(Localizer.Content["connectionpanel"]["scanning"] + " " + portName + "...");
	    GUILayout.EndVertical();
	    
	    GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    	GUILayout.FlexibleSpace();
		    if(GUILayout.Button(Localizer.Content["connectionpanel"]["skip"], GUILayout.Width(120)))
		    	GameHelper.SendMessageToAll("OnRequestPortQueryCancel",null,SendMessageOptions.DontRequireReceiver);
	    GUILayout.EndVertical();
      
      break;
      
    case State.Connected:
      // In demo mode the config byte and meter are hidden, but Disconnect is still drawn.
      if(!thinkGearData.IsDemo) {
        if (UserStatus.isAdvancedModeEnabled) {
	        GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	        	GUILayout.Space(6);
		        GUILayout.BeginHorizontal();
	            GUILayout.Label("Config Byte");
              GUILayout.Space(5);
              
	            GUILayout.Label("0x");
	            // On Send the text is parsed as hex; only a byte value, 00 to FF, is sent.
	            configByte = GUILayout.TextField(configByte, 3, GUILayout.Width(25));
	            
	            byte configValue;
	            if(GUILayout.Button("Send") && byte.TryParse(configByte, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out configValue))
	              GameHelper.SendMessageToAll("OnTransmitByte", configValue, SendMessageOptions.DontRequireReceiver);
              GUILayout.Space(15);
            GUILayout.EndHorizontal();
	        GUILayout.EndVertical();
	    }
	    
        GUILayout.BeginVertical(GUILayout.Height(elementHeight));
        	GUILayout.FlexibleSpace();
          GUILayout.Label(Localizer.Content["connectionpanel"]["wavequality"]);
		GUILayout.EndVertical();
		  
	    // {signalTextures} - an array containing multiple include different levels of signal quality
		GUILayout.BeginVertical();
			GUILayout.Space(-4);
			// The index is refreshed by UpdateMeter, not per frame.
			GUILayout.Label(signalTextures[signalTextureIndex]);
      GUILayout.EndVertical();
      }
      
      GUILayout.BeginVertical(GUILayout.Height(elementHeight));
      GUILayout.FlexibleSpace();
      if(GUILayout.Button(Localizer.Content["connectionpanel"]["disconnect"], GUILayout.Width(120))) {
      	// Set before the request for the same reason as in DisconnectMethod.
      	state = State.DisconnectRequested;
      	GameHelper.SendMessageToAll("OnRequestHeadsetDisconnect",1,SendMessageOptions.DontRequireReceiver);
      }
    GUILayout.EndVertical();
      break;
      
    case State.ReconnectCountdown:
	    GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    	GUILayout.FlexibleSpace();
		    GUILayout.Label(Localizer.Content["connectionpanel"]["reconnecting"] + "...");
	    GUILayout.EndVertical();
	    
	    GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    	GUILayout.FlexibleSpace();
		    if(GUILayout.Button(Localizer.Content["connectionpanel"]["stop"], GUILayout.Width(120))) {
		    	// Cancels the StartRescan pending from the countdown before going back to
		    	// Disconnected.
		    	CancelInvoke("StartRescan");
      			state = State.Disconnected;
		    	GameHelper.SendMessageToAll("OnRequestPortScanCancel",null,SendMessageOptions.DontRequireReceiver);
		    }
	    GUILayout.EndVertical();  
  		break;
  		
    case State.Reconnecting:
	    GUILayout.BeginVertical(GUILayout.Height(elementHeight));
	    	GUILayout.FlexibleSpace();
		    GUILayout.Label(Localizer.Content["connectionpanel"]["retry"] +
                            " " + portName + "...");
	    GUILayout.EndVertical();
	    
        GUILayout.BeginVertical(GUILayout.Height(elementHeight));
        	GUILayout.FlexibleSpace();
	        // Back to Disconnected first, so the failed scan that follows starts no new countdown.
	        if(GUILayout.Button(Localizer.Content["connectionpanel"]["stop"], GUILayout.Width(100))) {
	        	state = State.Disconnected;
	           	GameHelper.SendMessageToAll("OnRequestPortScanCancel",null,SendMessageOptions.DontRequireReceiver);
	        }
	    GUILayout.EndVertical();
  		break;
  	}
    GUILayout.Space(20);
    GUILayout.EndHorizontal();
}
	
	public void OnLanguageChanged() {guiSkin = Localizer.Skins["thinkgear"];}

// Port Scan Callbacks

	public void OnPortScanStarted() {
    	// Scan starts seen in any other state leave the panel unchanged.
    	if(state == State.Disconnected) {
      		state = State.Scanning;
    	}
    	else if(state == State.ReconnectCountdown) {
      		state = State.Reconnecting;
    	}
  	}
  
	public void OnPortScanFailed() {
		if(state == State.Scanning) {
		  	state = State.Disconnected;
		}
	    else if(state == State.Reconnecting) {
      		// Each failed reconnect schedules another StartRescan after rescanInterval, so retries
      		// repeat until a connect or Stop.
      		state = State.ReconnectCountdown;
      		Invoke("StartRescan", rescanInterval);
    	}
  	}
  
	public void OnPortQueryStarted(string queryPortName) {
		portName = queryPortName; // Display current port query to user
  	}

// Headset Callbacks
 
	public void OnHeadsetConnected(string portName) {
		state = State.Connected;
	}
	
	public void OnHeadsetDisconnected() {
		if(state == State.DisconnectRequested) {
	      state = State.Disconnected;
	    }
	    else if(state == State.Connected) {
	      // An unrequested loss of the headset while connected starts a countdown. The rescan
	      // follows after rescanInterval (5 s by default).
	      state = State.ReconnectCountdown;
	      Invoke("StartRescan", rescanInterval);
	    }
	}
	
	public void StartRescan() {
		// With no initial port typed, the port that last connected is queried again
    	// On Windows this builds a device path, so "3" becomes \\.\COM3. Elsewhere the typed name
    	// is used as is.
    	string rescanPortName = initialPortName == String.Empty ? portName : Application.platform == RuntimePlatform.WindowsPlayer ? "\\\\.\\COM" + initialPortName : initialPortName;
    
		GameHelper.SendMessageToAll("OnRequestPortScan", enableDemoMode ? "DemoMode" : rescanPortName, SendMessageOptions.DontRequireReceiver);
  	}
}
