using UnityEngine; using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

// "currentValue" in this class is a raw value from 0-100.  I don't need to reformat values for a crazy big UI!

[Serializable]
public class ValueDial : MonoBehaviour {
    public Texture2D glowTexture; // Must match dimensions of pointer/ring textures
    public Texture2D pointerTexture;
    public Texture2D numberRingTexture;
    public Texture2D buttonOverlayTexture;
    public Texture2D labelTexture;
    public Texture2D labelTextureChina;
    public Texture2D dialCenter;
    public Rect normalizedRect;
    public float pulseRate = 1.5f;
    public int value;
    public Camera linkedCamera; // The target camera that this OSD sticks to.  Required!
    public Color glowColor;
    public Color thresholdColor;
    public int threshold = 90; // over 90 is the desirable threshold
    public int dialCenterThreshold = 80;

    // Private variables
    private float scaling; // Scale factor that meta-texture is displayed at
    private Rect glowRect; // Actual displayable rect
    private Rect pointerRect;
    private Rect numberRingRect;
    private Rect buttonOverlayRect;
    private Rect labelRect;
    private Rect dialCenterRect;
    private float pointerAngle; // Current angle the pointer is tilted
    private float lerpedValue; // A separate value that always interpolates somewhat after value
    private float pointerVelocity;

    private Color activeColor; // The color that will display in different states
    private Color currentColor; // The currently displaying color (will go to active color)
    private Color dialCenterColor;
    
    private Texture2D activeLabelTexture;

    public void Awake() {
    }
    
    /// <summary>
    /// The label texture follows the app language, here and in OnLanguageChanged.
    /// </summary>
    public void Start() {
      if (Localizer.appLanguage == Localizer.Language.Chinese)
        activeLabelTexture = labelTextureChina;
      else
        activeLabelTexture = labelTexture;
      
      // Repeats every 0.5 s so the rects follow screen size changes.
      InvokeRepeating("Relayout", 0, 0.5f); // Ready to relayout on a scene change
    }
    
    public void OnLanguageChanged() {
      if (Localizer.appLanguage == Localizer.Language.Chinese)
        activeLabelTexture = labelTextureChina;
      else
        activeLabelTexture = labelTexture;
    }

    public void Relayout() {
      // Screen pixels per texture pixel. For example, 1920 * 0.25 / 480 gives 1.0.
      scaling = (Screen.width * normalizedRect.width) / numberRingTexture.width; // The width of 1 pixel
      glowRect = RectForTexture(glowTexture);
      pointerRect = RectForTexture(pointerTexture);
      // These offsets are in texture pixels and are scaled, so placement holds at any screen
      // width.
      pointerRect.x = pointerRect.x + (22 * scaling);
      pointerRect.y = pointerRect.y + (133 * scaling);

      labelRect = RectForTexture(labelTexture);
      labelRect.x = labelRect.x + (65 * scaling);
      labelRect.y = labelRect.y + (263 * scaling);
      
      numberRingRect = RectForTexture(numberRingTexture);
      buttonOverlayRect = RectForTexture(buttonOverlayTexture);
        
      dialCenterRect = RectForTexture(dialCenter);
      dialCenterRect.x = dialCenterRect.x + (95 * scaling);
      dialCenterRect.y = dialCenterRect.y + (99 * scaling);
    }

    public void Update() {
      // The needle trails value with a 1.2 s smooth time. Its angle spans 300°: 0 gives -57°, 50
      // gives 93°, 100 gives 243°.
      lerpedValue = Mathf.SmoothDamp(lerpedValue, value, ref pointerVelocity, 1.2f);
      
      // "0" for meditation will be at the bottom of the meter.  Then counting up in a clockwise fashion
      pointerAngle = ((lerpedValue / 100.0f) * 300) - 57;
      
      // Solution: just decrease the alpha of the currentcolor to blend with our active color!
      // prevents hard transition from gLow to mHigh
      if(lerpedValue > threshold) {
        // Above threshold the target flips between thresholdColor and transparent white, which
        // makes the glow pulse. The blend speed rises to 5 + excess, so 95 against a threshold of
        // 90 blends 10× faster.
        if(currentColor.a < 0.01f)
          activeColor = thresholdColor;
        
        else if(currentColor.a >= (new Color(0,0,0,0.99f) * activeColor).a) 
          activeColor = new Color(1,1,1,0);  
      }
      else { // If it is anything but high, make the glow white
        activeColor = glowColor;
      }
      
      // Pulse faster when above threshold
      currentColor = Color.Lerp(currentColor, activeColor, pulseRate *
      	Time.deltaTime * ((lerpedValue <= threshold) ? 1 : 5 + (lerpedValue - threshold)));
      
      // Change color of the inner dial if it's close to the white glow
      if(lerpedValue < threshold) {
      	if(lerpedValue >= dialCenterThreshold && lerpedValue < threshold) {
	      	// Fraction 0 to 1 across dialCenterThreshold..threshold. With 80 and 90, a value of 85
	      	// is halfway from black to glowColor. The branch condition keeps this from running
	      	// when the two thresholds are equal, so it never divides by zero.
	      	dialCenterColor = Color.Lerp(Color.black, glowColor, (lerpedValue - dialCenterThreshold) /
	      	  ((threshold - dialCenterThreshold) * 1f));
      	}
      	else
	      	dialCenterColor = Color.black; // just black below the lerp range
      }
      else
      	dialCenterColor = currentColor;
      
    }
  
    public void OnGUI() {
      // Glow alpha is 0.1 up to 35, then rises to 1.0 at 100. For example, 67.5 gives 0.55.
      GUI.depth = 5;
      // Pointer angle should start in the bottom left, and go in standard normalized unit circle counter-clockwise angles
      GUI.color = (currentColor * new Color(1f,1f,1f,0.1f + ((Mathf.Clamp((lerpedValue - 35), 0, 65) * 0.9f) / 65f)));
      GUI.DrawTexture(glowRect, glowTexture);
      
      GUI.color = Color.white; // The pointer should always stay white for now
      // Rotations must be handled by a more complex matrix inversion: http://stackoverflow.com/questions/2578643/rotating-gui-and-invert-angle boilerplate found in the Projector demo scripts
      Matrix4x4 matrixBackup = GUI.matrix;
      // Pivots on the glow's horizontal center at the pointer's top. The matrix is restored below
      // so later textures are drawn unrotated.
      GUIUtility.RotateAroundPivot(pointerAngle, new Vector2(glowRect.x + glowRect.width/2.0f,pointerRect.y));
      GUI.DrawTexture(pointerRect, pointerTexture);
      GUI.matrix = matrixBackup;
      
      GUI.DrawTexture(numberRingRect,numberRingTexture);
      
      GUI.color = dialCenterColor;
      GUI.DrawTexture(dialCenterRect, dialCenter);

      GUI.color = Color.white;
      GUI.DrawTexture(buttonOverlayRect,buttonOverlayTexture);
      GUI.DrawTexture(labelRect, activeLabelTexture);
    }
    
    // Stop relayouting rects (sometimes this is strange!)
    public void OnApplicationQuit() {
     CancelInvoke("Relayout");
    }  

    
    // Given a texture, place it relative to x = normalizedRect.x (exact center left) and y = normalizedRect.y (exact vertical center)
    /* 
    A larger image dimension determines the normal width for the DrawTexture/RectForTexture calls to scale the graphic to fit the screen.
    50% for width indicates an exact halving of the screen width.
    The height is determined by the scaled (multiplied by width) height of the image
    */
    public Rect RectForTexture(Texture2D texture) {
      // All rects share this top-left origin. This depends on scaling, which Relayout sets first.
      return new Rect(Screen.width * normalizedRect.x, Screen.height * normalizedRect.y, texture.width * scaling, texture.height * scaling); // Should be vertically centered on the left edge
    }
}
