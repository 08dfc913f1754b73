using UnityEngine;

[RequireComponent(typeof(ValueDial))]
public class ValueDialController : MonoBehaviour {

	public bool showMeditation = false; // the dial shows attention unless set

	private ValueDial dial;
	private DataController thinkGearClient;

	public void Start () {
		thinkGearClient = GameObject.Find("ThinkGear").GetComponent(typeof(DataController)) as DataController;
		dial = GetComponent(typeof(ValueDial)) as ValueDial;
	}

	public void Update () {
		// Zero while the headset is off the head or not yet initialized
		if( !thinkGearClient.IsOffHead && thinkGearClient.IsHeadsetInitialized ) {
			dial.value = showMeditation ? thinkGearClient.headsetData.meditation : thinkGearClient.headsetData.attention;
		}
		else {
			dial.value = 0;
		}
	}
}
