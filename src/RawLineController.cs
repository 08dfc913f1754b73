/*
 * Feeds the RawLine component on the same object with the headset's raw signal. It polls the
 * DataController on the object named "ThinkGear" a hundred times a second, and sends zero when the
 * headset is off the head or not initialized.
 */
using UnityEngine;

[System.Serializable]
public class RawLineController : MonoBehaviour {

	private RawLine rawLine;
	private DataController thinkGearClient;

	public RawLineController () {}
	
	// Use this for initialization
	public virtual void  Start (){
		thinkGearClient = GameObject.Find("ThinkGear").GetComponent(typeof(DataController)) as DataController;
		rawLine = GetComponent(typeof(RawLine)) as RawLine;
		// A repeat rate of 0.01 seconds runs the polling up to once per frame at normal frame
		// rates, independent of Update.
		InvokeRepeating("UpdateRawLine", 0, 0.01f);
	}

	public virtual void  UpdateRawLine (){
		if(!thinkGearClient.IsOffHead && thinkGearClient.IsHeadsetInitialized) {
			rawLine.targetValue = thinkGearClient.headsetData.raw;
		} else {
			rawLine.targetValue = 0;
		}
	}
		
	public virtual void  Main (){}
}
