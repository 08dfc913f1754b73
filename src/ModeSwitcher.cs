// ##################################################################################
using System;
// M A I N   C l a s s  #############################################################
[Serializable]
public class ModeButton {
    public String key;
    public UnityEngine.Texture texture;
    /// <summary>
    /// Passed to Application.LoadLevel when the button is clicked.
    /// </summary>
    public String levelName;
    // METHODS ########################################################################
    // constructor
    public ModeButton(){
    }
}
[Serializable]
public class ModeSwitcher : UnityEngine.MonoBehaviour
{
    public ModeButton[] buttons;
    private UnityEngine.GUIStyle buttonStyle;    
    /// <summary>
    /// Recomputed every Update; OnGUI draws the dock only while it is true.
    /// </summary>
    public bool isDisplayed;
    /// <summary>
    /// Turns true about 0.5 s after the dock appears; HelpGUI reads it to decide whether to draw
    /// the hand cursor.
    /// </summary>
    public bool isDelayDisplayed;
    private UnityEngine.GUISkin tempSkin;
    
    public virtual void Start(){
        OnLanguageChanged();
    }
    public virtual void OnLanguageChanged(){
        tempSkin = Localizer.Skins["main"];
        buttonStyle = tempSkin.GetStyle("dock");
    }
    public virtual void Update(){
        // The dock hides when the mouse is idle, help or the menu is open, or the right button is
        // held; the cursor stays visible only for help or the menu, so an idle mouse also hides
        // it.
        if(UserStatus.isMouseIdle || UserStatus.isHelpEnabled || UserStatus.isMenuDisplayed || UnityEngine.Input.GetMouseButton(1)){
            isDisplayed = false;
            isDelayDisplayed = false;
            CancelInvoke("delayDisplayInfo");
            UnityEngine.Screen.showCursor = UserStatus.isHelpEnabled || UserStatus.isMenuDisplayed;
        }
        else if(!UserStatus.hasBannerDisplayed) {
            isDisplayed = false;
            UnityEngine.Screen.showCursor = true;
            isDelayDisplayed = false;
            CancelInvoke("delayDisplayInfo");
        }
        else{
            isDisplayed = true;
            UnityEngine.Screen.showCursor = true;
            // Queued once when the dock appears, so isDelayDisplayed turns true about 0.5 s
            // after it; hiding the dock cancels it.
            if(!isDelayDisplayed && !IsInvoking("delayDisplayInfo")) Invoke("delayDisplayInfo", 0.5f);
        }
    }
    public virtual void delayDisplayInfo(){
        isDelayDisplayed = true;
    }
    public virtual void OnGUI(){
        // Depth 0 draws the dock above the banner, menu overlay and help layers.
        UnityEngine.GUI.depth = 0;
        if(isDisplayed){
            UnityEngine.GUI.color = UnityEngine.Color.white;
            UnityEngine.GUILayout.BeginVertical(UnityEngine.GUILayout.Height(UnityEngine.Screen.height));
            // The half-screen space plus the two flexible spaces centre the button row within the
            // lower half of the screen.
            UnityEngine.GUILayout.Space(UnityEngine.Screen.height/2);
            UnityEngine.GUILayout.FlexibleSpace();            
            UnityEngine.GUILayout.BeginHorizontal(UnityEngine.GUILayout.Width(UnityEngine.Screen.width));
            UnityEngine.GUILayout.FlexibleSpace();
            
            for(int i = 0, n = buttons.Length; i < n; i++){
                // Each button's label comes from the dockmodes table by key and is shown with its
                // texture; a click loads that level straight away from within OnGUI.
                if(UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(Localizer.Content["dockmodes"][buttons[i].key], buttons[i].texture), buttonStyle))
                UnityEngine.Application.LoadLevel(buttons[i].levelName);
            }
            UnityEngine.GUILayout.FlexibleSpace();            
            UnityEngine.GUILayout.EndHorizontal();
            UnityEngine.GUILayout.FlexibleSpace();
            
            UnityEngine.GUILayout.EndVertical();
        }
    }
}
