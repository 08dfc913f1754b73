	
/*
 * This loads scene index 2 two seconds after Start.
 */
using UnityEngine;

public class LoaderController : MonoBehaviour {

	public void Start() {
		Invoke("LoadDisplayMode", 2);
	}

	public void LoadDisplayMode () {
		Application.LoadLevel(2);
	}
}
