// ##################################################################################
using System;
using System.Collections;
// M A I N   C l a s s  #############################################################
[Serializable]
public class HelpBanner : UnityEngine.MonoBehaviour
{
    // FIELDS #########################################################################
    public UnityEngine.Texture2D overlay;
    /// <summary>
    /// Inspector tint for the overlay at full strength; Awake copies it into realOverlayColor,
    /// which FadeOut animates, so this value stays the reference that each fade starts from.
    /// </summary>
    public UnityEngine.Color overlayColor;
    /// <summary>
    /// Top-left corner of the header, in the coordinate space set by LayoutHelper.PlacementMatrix
    /// in OnGUI, where the overlay fills 1024x640; as a public serialized field, a value stored in
    /// the scene may replace the constructor default.
    /// </summary>
    public UnityEngine.Vector3 position; 
    // private fields
    private int headerHeight, descriptionHeight;
    private UnityEngine.GUIStyle headerStyle, descriptionStyle;
    private UnityEngine.GUIStyle langButtonStyle, buttonStyle;
    /// <summary>
    /// Used both as the drawn label width and as the wrap width passed to CalcHeight, so the
    /// computed heights match the wrapped text on screen.
    /// </summary>
    private int boxWidth; 
    private UnityEngine.Color realOverlayColor, textColor;
    private int boxPadding, textPadding;
    private UnityEngine.GUISkin tempSkin;
    private String header, description;
    /// <summary>
    /// languageIndex is written by the SelectionGrid in OnGUI; lastLanguageIndex holds the value
    /// already applied, so Update calls SetLanguage once per change rather than every frame.
    /// </summary>
    private int languageIndex, lastLanguageIndex;
    // METHODS ########################################################################
    // constructor
    public HelpBanner(){
        // With this default position and a 512 box width, the box spans x 256 to 768 in the
        // 1024-wide placement space.
        position = new UnityEngine.Vector3(256.0f, 128.0f, 0f);
        boxWidth = 512;
        textColor = UnityEngine.Color.white;
        boxPadding = 10;
        textPadding = 10;
    }
    
    //UNITY METHODS
    public virtual void Awake(){
        // Without this copy realOverlayColor would start as the default all-zero colour and the
        // overlay would be invisible until a fade ran.
        realOverlayColor = overlayColor;
    }
    public virtual void Start(){
        // Styles, text and heights are loaded before the first OnGUI, which reads them all.
        OnLanguageChanged();
        // The grid options in OnGUI must be in the same order as the Localizer.Language values,
        // because this cast and the reverse cast in Update treat the grid position as the enum
        // value.
        languageIndex = (int)Localizer.appLanguage;
        // Syncing both indices here keeps Update from re-applying the current language on the
        // first frame.
        lastLanguageIndex = languageIndex;
    }
    /// <summary>
    /// Reloads the skin, styles and strings and recomputes heights, because translated text wraps
    /// to a different number of lines and the label and button rects depend on those heights.
    /// </summary>
    public virtual void OnLanguageChanged(){
        tempSkin = Localizer.Skins["main"];
        headerStyle = tempSkin.GetStyle("header");
        descriptionStyle = tempSkin.GetStyle("Label");

        header = Localizer.Content["opening"]["header"];
        description = Localizer.Content["opening"]["content"];
        // A header that wraps to two lines at boxWidth gives a larger height, which pushes the
        // description, button and language grid further down.
        headerHeight = (int)(headerStyle.CalcHeight(new UnityEngine.GUIContent(header), boxWidth));
        descriptionHeight = (int)(descriptionStyle.CalcHeight(new UnityEngine.GUIContent(description), boxWidth));

        langButtonStyle = tempSkin.GetStyle("langbutton");
        buttonStyle = tempSkin.GetStyle("Button");
        // Gives the langbutton style the regular Button backgrounds so the language grid matches
        // the other buttons; this changes the style object held in the skin.
        langButtonStyle.normal.background = buttonStyle.normal.background;
        langButtonStyle.hover.background = buttonStyle.hover.background;
    }
    /// <summary>
    /// Waits for the whole 0.5 s fade before setting the flag, because OnGUI stops drawing the
    /// banner as soon as hasBannerDisplayed is true and an earlier set would cut the fade off.
    /// </summary>
    public virtual System.Collections.IEnumerator DisableBanner(){
        yield return StartCoroutine(FadeOut(0f, 0.5f));
        UserStatus.hasBannerDisplayed = true;
    }
    public virtual void Update(){
        // Only a changed grid selection reaches SetLanguage.
        if(languageIndex!=lastLanguageIndex){
            Localizer.Language lang = (Localizer.Language)languageIndex;
            lastLanguageIndex = languageIndex;
            Localizer.SetLanguage(lang);
        }
    }
    public virtual void OnGUI(){
        // Lower GUI depth draws on top, so the banner sits above HelpGUI (depth 3) and below the
        // ModeSwitcher dock (depth 0).
        UnityEngine.GUI.depth = 1;
        UnityEngine.GUI.skin = tempSkin;
        if(!UserStatus.hasBannerDisplayed && !UserStatus.isMenuDisplayed){
            UnityEngine.Matrix4x4 tempMatrix = UnityEngine.GUI.matrix;
            // The previous matrix is saved and restored at the end of this block; every rect in
            // between is in placement coordinates.
            UnityEngine.GUI.matrix = LayoutHelper.PlacementMatrix();

            UnityEngine.GUI.color = realOverlayColor;
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, 1024f, 640f), overlay);
            
            UnityEngine.GUI.color = textColor;
            UnityEngine.GUI.Label(new UnityEngine.Rect(position.x, position.y, boxWidth, headerHeight), header, headerStyle);
            UnityEngine.GUI.Label(new UnityEngine.Rect(position.x, position.y + headerHeight + textPadding, boxWidth, descriptionHeight), description, descriptionStyle);

            // With position.y 128, headerHeight 40, descriptionHeight 100 and textPadding 10, the
            // button top is 128+40+100+10+20 = 298.
            if(UnityEngine.GUI.Button(new UnityEngine.Rect(position.x, position.y + headerHeight + descriptionHeight + textPadding + 20, 100, 30), Localizer.Content["opening"]["continue"]))
            {
                StartCoroutine(DisableBanner());
                // Marks the click as used so later GUI handlers in the same pass do not also treat
                // it as a left mouse-down.
                UnityEngine.Event.current.Use();
            }

			// The language picker appears only while Localizer reports a first-time load.
			if (Localizer.isFirstTimeLoading)
			{
            	// The label sits 400 units left of the box's right edge, just left of the 320-wide
            	// grid drawn below.
            	UnityEngine.GUI.Label(new UnityEngine.Rect(position.x + boxWidth - 400, position.y + headerHeight + descriptionHeight + textPadding + 25, boxWidth, 30), Localizer.Content["opening"]["language"]+":", descriptionStyle);
            	// Five options in 3 columns give two rows inside a 320x60 area that is
            	// right-aligned to the box; SelectionGrid returns the clicked index or the current
            	// one unchanged.
            	languageIndex = UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect(position.x + boxWidth - 320, position.y + headerHeight + descriptionHeight + textPadding + 20, 320, 60), languageIndex,
                    new String[]{Localizer.Content["opening"]["optionen"],Localizer.Content["opening"]["optionjp"],Localizer.Content["opening"]["optionzh-cn"],Localizer.Content["opening"]["optionzh-tw"],Localizer.Content["opening"]["optionko"]}, 3, langButtonStyle);
            }
            UnityEngine.GUI.matrix = tempMatrix;
        }
    }
    /// <summary>
    /// Both colours are reset to full before the loop; t = elapsedTime/fadeTime then falls from 1
    /// toward 0, e.g. fadeTime 0.5 with 0.1 s frames gives 0.8, 0.6, 0.4, 0.2, 0, and Color.Lerp
    /// clamps t so an overshoot below zero still ends at clear.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOut(float waitTime, float fadeTime){
        yield return new UnityEngine.WaitForSeconds(waitTime);
        realOverlayColor = overlayColor;
        textColor = UnityEngine.Color.white;
        float elapsedTime = fadeTime;
        while(elapsedTime>0){
            elapsedTime -= UnityEngine.Time.deltaTime;
            realOverlayColor = UnityEngine.Color.Lerp(UnityEngine.Color.clear, overlayColor, elapsedTime/fadeTime);
            textColor = UnityEngine.Color.Lerp(UnityEngine.Color.clear, UnityEngine.Color.white, elapsedTime/fadeTime);
            // Yielding null continues the loop on the next frame, so the fade advances by one
            // deltaTime per frame.
            yield return null;
        }
    }
}
