using UnityEngine;

/// <summary>
/// What the player works on, and the eSense value that its weapon uses: attention in the
/// attention game, meditation in the meditation game.
/// </summary>
public class Attributes : MonoBehaviour {

	public GameObject selectedObject;
	public float eSenseValue;

	private DataController thinkGearClient;
	private GameController gameController;

	public void Start () {
		thinkGearClient = GameObject.Find("ThinkGear").GetComponent(typeof(DataController)) as DataController;
		gameController = GameObject.Find("GameController").GetComponent(typeof(GameController)) as GameController;
	}

	public void Update () {
		// Zero while the headset is off the head or not yet initialized
		if( !thinkGearClient.IsOffHead && thinkGearClient.IsHeadsetInitialized ) {
			eSenseValue = gameController.mode == GameController.MEDITATION ? thinkGearClient.headsetData.meditation : thinkGearClient.headsetData.attention;
		}
		else {
			eSenseValue = 0;
		}
	}
}
