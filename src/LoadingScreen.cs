// ##################################################################################
using System;
// M A I N   C l a s s  #############################################################
[Serializable]
public class LoadingDisplay {
    /// <summary>
    /// Awake picks the first entry whose type equals LoadingScreen.displayType.
    /// </summary>
    public DisplayType type;
    public UnityEngine.Texture2D banner;
    public String tagline;
    /// <summary>
    /// Drawn bottom-right in the tagline style.
    /// </summary>
    public String copyright;
    
    //methods
    public LoadingDisplay(){        
    }

}

[Serializable]
public class LoadingScreen : UnityEngine.MonoBehaviour
{
    //fields
    public DisplayType displayType;
    public LoadingDisplay[] displays;
    public String buildString = "Bulid 1130";

    //private 
    private UnityEngine.GUISkin tempSkin;
    private UnityEngine.GUIStyle taglineStyle, subtitleStyle;
    /// <summary>
    /// Stays null when no display matches, and OnGUI then fails reading its banner.
    /// </summary>
    private LoadingDisplay currentDisplay;
    
    //methods
    
    //class methods
    public virtual void Awake(){
        // The loop stops at the first match, so later entries with the same type are ignored.
        for(int i = 0, n = displays.Length; i<n;i++){
            if(displays[i].type==displayType){
                currentDisplay = displays[i];
                break;
            }
        }   
    }
    public virtual void Start(){
        OnLanguageChanged();    
    }
    public virtual void OnLanguageChanged(){
        tempSkin = Localizer.Skins["main"];
        taglineStyle = tempSkin.GetStyle("LoadingTagline");
        // The subtitle style is loaded only when the language is not English.
        if(Localizer.appLanguage!=Localizer.Language.en) subtitleStyle = tempSkin.GetStyle("loadingsubtitle");
    }
    
    //Unity methods
    public virtual void OnGUI(){
        UnityEngine.GUI.color = UnityEngine.Color.white;
        // A full-height column: flexible spaces above the banner and above the footer split the
        // free height, which centres the banner block.
        UnityEngine.GUILayout.BeginVertical(UnityEngine.GUILayout.Height(UnityEngine.Screen.height));        
        
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.BeginHorizontal(UnityEngine.GUILayout.Width(UnityEngine.Screen.width));
        UnityEngine.GUILayout.FlexibleSpace();
        
        // The inner row is as wide as the banner texture, and the flexible spaces on both sides of
        // the outer row centre it horizontally.
        UnityEngine.GUILayout.BeginHorizontal(UnityEngine.GUILayout.Width(currentDisplay.banner.width));
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.BeginVertical();
        UnityEngine.GUILayout.Label(currentDisplay.banner);
        UnityEngine.GUILayout.EndVertical();
        UnityEngine.GUILayout.FlexibleSpace();        
        UnityEngine.GUILayout.EndHorizontal();
        
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.EndHorizontal();
        // A fixed 55-pixel gap separates the banner from the tagline.
        UnityEngine.GUILayout.Space(55);
        
        UnityEngine.GUILayout.BeginHorizontal(UnityEngine.GUILayout.Width(UnityEngine.Screen.width));
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.Label(Localizer.Content["loading"]["tagline"], taglineStyle);
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.EndHorizontal();

        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.BeginHorizontal();
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.Label(buildString);
        UnityEngine.GUILayout.EndHorizontal();
        
        
        UnityEngine.GUILayout.BeginHorizontal();
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.Label(currentDisplay.copyright, taglineStyle);
        UnityEngine.GUILayout.Space(30);
        UnityEngine.GUILayout.EndHorizontal();        

        UnityEngine.GUILayout.Space(10);
        UnityEngine.GUILayout.EndVertical();
    }
}
