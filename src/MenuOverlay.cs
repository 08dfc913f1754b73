// ##################################################################################
using System;
// M A I N   C l a s s  #############################################################
[Serializable]
public class MenuOverlay : UnityEngine.MonoBehaviour
{
    // FIELDS #########################################################################
    public UnityEngine.Texture2D overlay;
    public UnityEngine.Color overlayColor;
    // METHODS ########################################################################
    public virtual void OnGUI(){
        // Depth 1 draws this above HelpGUI (depth 3) and below the dock (depth 0), which
        // ModeSwitcher hides while the menu is open.
        UnityEngine.GUI.depth = 1;
        if(UserStatus.isMenuDisplayed){
            UnityEngine.GUI.color = overlayColor;
            // Uses raw screen size with no placement matrix, so the tint also covers any letterbox
            // bands.
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), overlay);
        }
    }
}
