using UnityEngine;

//This script is for debug purposes

[System.Serializable]
public class PreserveOnReload : MonoBehaviour {

	public PreserveOnReload () {}
	
	// Use this for initialization
	public virtual void  Awake (){
		// Keeps this component across scene loads; only the component is passed, and Unity then
		// preserves its whole GameObject.
		DontDestroyOnLoad(this);
	}
		
	public virtual void  Main (){}
}
