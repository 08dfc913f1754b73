// ##################################################################################
using System;
using System.Collections;
// M A I N   C l a s s  #############################################################
[UnityEngine.RequireComponent(typeof(HelpController))]
[Serializable]
public class HelpGUI : UnityEngine.MonoBehaviour
{
    // FIELDS #########################################################################

    public bool enableAudio = true, enableDescriptions = true, enableMouseHover;

    /// <summary>
    /// mouse_hand is drawn at the pointer in OnGUI in place of the hidden system cursor.
    /// </summary>
    public UnityEngine.Texture overlay, mouse_hand;
    public UnityEngine.Color overlayColor;

    // HELP HOTSPOT VARIABLES
    private UnityEngine.Rect[] translatedBounds, initialBounds;
    private float scalingFactor;
    /// <summary>
    /// Set by StartHelp and cleared by EndHelp; while true, any left click ends help instead of
    /// starting it.
    /// </summary>
    private bool enableHelpMode = false;
    /// <summary>
    /// Indexes controller.components, initialBounds and translatedBounds together; OnGUI reads it
    /// every frame, so it starts at 0 and needs at least one component.
    /// </summary>
    private int activeBoundIndex;
    private UnityEngine.AudioSource audioSource;
    /// <summary>
    /// Only the width stays fixed at 450; OnGUI recomputes x, y and height each frame for the
    /// active hotspot.
    /// </summary>
    private UnityEngine.Rect helpRect = new UnityEngine.Rect(20.0f, 40.0f, 450.0f, 400.0f);
    private UnityEngine.Color realOverlayColor, textColor;
    private UnityEngine.GUISkin tempSkin;
    private UnityEngine.GUIStyle titleStyle, descriptionStyle;
    private HelpController controller;
    private UnityEngine.GameObject powerGameObject;
    private Equalizer powers;

    /// <summary>
    /// Refreshed by Relayout from the Equalizer; CursorRegion reads its first eight entries.
    /// </summary>
    private UnityEngine.Rect[] powerRects;

    //modeswitcher
    private UnityEngine.GameObject modeSwitcherGameObject;
    private ModeSwitcher modeSwitcherScript;

    // METHODS ########################################################################

    // UNITY METHODS
    public virtual void Awake(){
        // A dedicated AudioSource lets Stop and Play here affect only the help narration.
        audioSource = (UnityEngine.AudioSource)gameObject.AddComponent(typeof(UnityEngine.AudioSource));
        controller = (HelpController)GetComponent(typeof(HelpController));
        // Both tagged objects must exist when Awake runs; FindWithTag otherwise returns null and
        // the following GetComponent call throws.
        powerGameObject = UnityEngine.GameObject.FindWithTag("Equalizer");
        powers = (Equalizer)powerGameObject.GetComponent(typeof(Equalizer));

        modeSwitcherGameObject = UnityEngine.GameObject.FindWithTag("ModeSwitcher");
        modeSwitcherScript = (ModeSwitcher)modeSwitcherGameObject.GetComponent(typeof(ModeSwitcher));
    }
    public virtual void Start(){
        OnLanguageChanged();

        // Converts the normalized bounds into the 1024x640 placement space used with
        // LayoutHelper.PlacementMatrix for the help box, e.g. x 0.5 becomes 512 and y 0.25 becomes
        // 160.
        initialBounds = new UnityEngine.Rect[controller.components.Length];
        for(int i = 0; i < controller.components.Length; ++i){
            UnityEngine.Rect helpComponentBounds = controller.components[i].bounds;
            initialBounds[i] = new UnityEngine.Rect(helpComponentBounds.x*1024, helpComponentBounds.y*640, helpComponentBounds.width*1024, helpComponentBounds.height*640);
        }

        // Recomputes screen-space hotspots every 0.5 s from the start, so a window resize reaches
        // hit-testing and drawing within half a second.
        InvokeRepeating("Relayout", 0f, 0.5f);
    }

    public virtual void OnLanguageChanged(){
        tempSkin = Localizer.Skins["main"];
        titleStyle = tempSkin.GetStyle("header");
        descriptionStyle = tempSkin.GetStyle("Label");        
    }
    
    public virtual void Relayout()
    {
        // translatedBounds are in raw screen pixels, for hit-testing and DrawExclusion outside the
        // placement matrix.
        translatedBounds = ResizeBounds();
        powerRects = powers.getPowerRects();
    }
    
    // class methods
    public virtual UnityEngine.Rect[] ResizeBounds(){
        UnityEngine.Rect[] newBounds = new UnityEngine.Rect[controller.components.Length];
        for(int i = 0; i < controller.components.Length; ++i){
            newBounds[i] = ResizeBound(controller.components[i].bounds);
        }

        return newBounds;
    }
    public virtual UnityEngine.Rect ResizeBound(UnityEngine.Rect normalizedRect){
        // 1.77778 is 16:9, so this is the screen aspect relative to 16:9; at 1920x1200 it is
        // 1920/(1200*1.77778) = 0.9, giving an actual height of 1080 and a yOffset of 60, so
        // vertical positions are letterboxed and centred while x uses the full width.
        float widthScalingFactor = (UnityEngine.Screen.width)/((UnityEngine.Screen.height)*1.77778f);
        float actualScreenHeight = UnityEngine.Screen.height*widthScalingFactor;
        float yOffset = (UnityEngine.Screen.height-actualScreenHeight)/2;

        return new UnityEngine.Rect(normalizedRect.x*UnityEngine.Screen.width, yOffset + actualScreenHeight*normalizedRect.y, normalizedRect.width*UnityEngine.Screen.width, normalizedRect.height*actualScreenHeight);
    }
    
    /// <summary>
    /// Input.mousePosition has its origin at the bottom-left and GUI rects at the top-left, so y is
    /// flipped before Contains.
    /// </summary>
    public virtual int CursorRegion(UnityEngine.Vector3 mousePosition){
        UnityEngine.Vector3 position = new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, 
                                        UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y, 0);

        // Regions 5 to 12 map to powerRects 0 to 7 and are tested first, so they win over
        // overlapping component bounds; StartHelp uses the returned number to index
        // controller.components, so those component slots must line up with the power rects.
        for(int i = 5; i < 13; i++){
            if(powerRects[i-5].Contains(position)){
                return i;
            }
        }

        for(int i = 0; i < translatedBounds.Length; i++){
            if(translatedBounds[i].Contains(position))            
            {
                return i;
            }
        }
        
        // -1 means the pointer is over no hotspot.
        return -1;
    }
    
    /// <summary>
    /// Mirrors FadeOut: t falls from 1 to 0, so Lerp(overlayColor, clear, t) moves from clear up to
    /// overlayColor and the text from clear to white.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeIn(float waitTime, float fadeTime){
        yield return new UnityEngine.WaitForSeconds(waitTime);
        realOverlayColor = UnityEngine.Color.clear;
        textColor = UnityEngine.Color.clear;
        float elapsedTime = fadeTime;
        while(elapsedTime>0){
            elapsedTime -= UnityEngine.Time.deltaTime;
            realOverlayColor = UnityEngine.Color.Lerp(overlayColor, UnityEngine.Color.clear, elapsedTime/fadeTime);
            textColor = UnityEngine.Color.Lerp(UnityEngine.Color.white, UnityEngine.Color.clear, elapsedTime/fadeTime);
            yield return null;
        }

    }

    /// <summary>
    /// Unlike FadeIn there is no wait; EndHelp starts it at once.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOut(float fadeTime){
        realOverlayColor = overlayColor;
        textColor = UnityEngine.Color.white;
        float elapsedTime = fadeTime;
        while(elapsedTime>0){
            elapsedTime -= UnityEngine.Time.deltaTime;
            realOverlayColor = UnityEngine.Color.Lerp(UnityEngine.Color.clear, overlayColor, elapsedTime/fadeTime);
            textColor = UnityEngine.Color.Lerp(UnityEngine.Color.clear, UnityEngine.Color.white, elapsedTime/fadeTime);
            yield return null;
        }

    }
    
    public virtual System.Collections.IEnumerator StartHelp(int region){
        // Fading in only when help was off keeps a switch between regions from flashing the
        // overlay.
        if(!enableHelpMode) StartCoroutine(FadeIn(0f, 0.5f));
        enableHelpMode = true;
        activeBoundIndex = region;
        if(enableAudio){
            // Stopping before swapping the clip restarts narration for the new region.
            audioSource.Stop();
            audioSource.clip = controller.components[region].audio;
            audioSource.Play();
        }
        // isHelpEnabled turns on 0.2 s after the click, unless help has ended by then.
        yield return new UnityEngine.WaitForSeconds(0.2f);
        // ModeSwitcher.Update hides the dock while this flag is true.
        UserStatus.isHelpEnabled = enableHelpMode;
    }
    
    public virtual void EndHelp(){
        // The flags clear at once while the overlay keeps fading, because OnGUI draws the
        // exclusion with realOverlayColor whether help is on or not.
        StartCoroutine(FadeOut(0.5f));
        enableHelpMode = false;
        if(enableAudio) audioSource.Stop();
        UserStatus.isHelpEnabled = false;
    }
    
    /// <summary>
    /// The region is computed first for both branches. After the banner, with no menu, a left
    /// mouse-down starts help for any hotspot except region 1 while help is off, and any left click
    /// ends help while it is on; otherwise the hovered hotspot may be darkened around, and an open
    /// menu silences narration.
    /// </summary>
    public virtual void OnClicked(UnityEngine.Vector3 position){
        int region = CursorRegion(position);
        if(UserStatus.hasBannerDisplayed && !UserStatus.isMenuDisplayed && UnityEngine.Event.current != null && UnityEngine.Event.current.type == UnityEngine.EventType.MouseDown && UnityEngine.Event.current.button == 0){
            if(region != -1 && !enableHelpMode && region != 1) StartCoroutine(StartHelp(region));
            else if(enableHelpMode)EndHelp();
        }
        else if(enableMouseHover && region != -1 && !UserStatus.isMenuDisplayed && !enableHelpMode && !UserStatus.isMouseIdle) DrawExclusion(new UnityEngine.Color(0f, 0f, 0f, 0.6f), translatedBounds[region]);        
        else if (UserStatus.isMenuDisplayed && enableAudio && audioSource.isPlaying) audioSource.Stop();
    }

    public virtual void OnGUI(){
        // Depth 3 places this beneath the banner, the menu overlay and the dock.
        UnityEngine.GUI.depth = 3;
        UnityEngine.Event e = UnityEngine.Event.current;

        for(int i = 0; i < translatedBounds.Length; i++)
        {
            // The hand cursor shows only in level 2 once ModeSwitcher has set its delayed flag,
            // and only over a hotspot.
            if (translatedBounds[i].Contains(e.mousePosition) && modeSwitcherScript.isDelayDisplayed && UnityEngine.Application.loadedLevel == 2)
            {                   
                // In the top 35-pixel strip nothing is drawn here and cursor visibility is left to
                // ModeSwitcher.Update.
                if(!(e.mousePosition.y <= 35))
                {
                    UnityEngine.Screen.showCursor = false;
                    // The -8 offset puts the hand image's point near the actual pointer position.
                    UnityEngine.GUI.Label(new UnityEngine.Rect(e.mousePosition.x - 8, e.mousePosition.y - 8,30, 40), mouse_hand);

                }
                      
            }    
        }
                
        // Read every frame; when help is off, realOverlayColor is clear (the all-zero default, or
        // the end of FadeOut), so the exclusion drawn below is invisible.
        UnityEngine.Rect translatedBound = translatedBounds[activeBoundIndex];
        UnityEngine.Rect initialBound = initialBounds[activeBoundIndex];

        //help mode display text and description stuff
        if(UserStatus.hasBannerDisplayed && !UserStatus.isMenuDisplayed){
            DrawExclusion(realOverlayColor, translatedBound);
            if(enableDescriptions){
                HelpComponent helpComponent = controller.components[activeBoundIndex];
                String header = Localizer.Content["helpheaders"][helpComponent.key];
                String description = Localizer.Content["helpcontent"][helpComponent.key];
                UnityEngine.GUI.color = textColor;
                UnityEngine.Matrix4x4 tempMatrix = UnityEngine.GUI.matrix;
                UnityEngine.GUI.matrix = LayoutHelper.PlacementMatrix();
                int boxPadding = 20;
                int titleHeight = (int)titleStyle.CalcHeight(new UnityEngine.GUIContent(header), helpRect.width);
                int descriptionHeight = (int)descriptionStyle.CalcHeight(new UnityEngine.GUIContent(description), helpRect.width);
                // The box height is title plus description plus a 50-unit margin.
                helpRect.height = titleHeight + descriptionHeight + 50;
                // Aligns the bottom of the help box with the bottom of the hotspot.
                helpRect.y = initialBound.y+initialBound.height - helpRect.height;
                // The box goes left of the hotspot when 450 fits in the space to its left,
                // otherwise right: a hotspot at x 600 gives 600-450-20 = 130, and one at x 100
                // with width 200 gives 100+200+20 = 320.
                helpRect.x = (helpRect.width < initialBound.x) ? initialBound.x - helpRect.width - boxPadding : initialBound.x + initialBound.width + boxPadding;
                UnityEngine.GUILayout.BeginArea (helpRect);
                UnityEngine.GUILayout.Label(header, titleStyle);
                UnityEngine.GUILayout.Label(description, descriptionStyle);
                UnityEngine.GUILayout.EndArea ();
                UnityEngine.GUI.matrix = tempMatrix;
            }
        }
    }

    /// <summary>
    /// Tiles the screen with four non-overlapping rectangles arranged in a pinwheel (top, left,
    /// bottom, right) around bound, so only bound stays uncovered.
    /// </summary>
    public virtual void DrawExclusion(UnityEngine.Color overlayColor, UnityEngine.Rect bound){
        UnityEngine.GUI.color = overlayColor;
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, bound.x+bound.width, bound.y), overlay);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, bound.y, bound.x, UnityEngine.Screen.height-bound.y), overlay);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(bound.x, bound.y+bound.height, UnityEngine.Screen.width - bound.x, UnityEngine.Screen.height-(bound.y+bound.height)), overlay);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(bound.x+bound.width, 0f, UnityEngine.Screen.width-(bound.x+bound.width), bound.y+bound.height), overlay);

    }
}
