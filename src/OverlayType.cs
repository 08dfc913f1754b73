using UnityEngine; 
using Boo.Lang.Runtime;
using UnityScript.Lang;

// Used in ShowMeterCanvas
// Splicing Unity objects doesn't work
[System.Serializable]
public class OverlayType {
  /// <summary>
  /// A texture paired with its tint color, serializable so it can be set in the inspector.
  /// </summary>
  public Texture2D texture;
  public Color color;
}
