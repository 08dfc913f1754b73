/*
 * Once a second, this fills the graph with the base-10 logarithms of eight headset band powers,
 * from delta to high gamma. It writes zeros while the headset is off the head or not initialised.
 * It requires a GameObject named ThinkGear with a DataController.
 */
using UnityEngine; 
 
public class PowerSpectrumController : MonoBehaviour { 
	 
	private PowerSpectrumGraph powerSpectrum; 
	 
	private DataController thinkGearClient; 
	  
	void Start () { 
		 
		// Initialize helpers 
		thinkGearClient = GameObject.Find("ThinkGear").GetComponent(typeof(DataController)) as DataController; 
 
		// Initialize power spectrum graph 
		powerSpectrum = GetComponent(typeof(PowerSpectrumGraph)) as PowerSpectrumGraph; 
			 
		// Start regulators 
		InvokeRepeating("UpdateGraph", 0, 1.0F); 
		 
	}  
	 
	void UpdateGraph() { 
		// The log scale compresses the band values: a band of 100 plots as 2.
		if( !thinkGearClient.IsOffHead && thinkGearClient.IsHeadsetInitialized ) { 
		 
				// Update power spectrum graph 
				powerSpectrum.values = new float[] { 
					Mathf.Log10(thinkGearClient.headsetData.delta), 
					Mathf.Log10(thinkGearClient.headsetData.theta), 
					Mathf.Log10(thinkGearClient.headsetData.lowAlpha),  
					Mathf.Log10(thinkGearClient.headsetData.highAlpha), 
					Mathf.Log10(thinkGearClient.headsetData.lowBeta), 
					Mathf.Log10(thinkGearClient.headsetData.highBeta), 
					Mathf.Log10(thinkGearClient.headsetData.lowGamma),  
					Mathf.Log10(thinkGearClient.headsetData.highGamma) 
				}; 
		} 
		else { 
			// A zeroed array keeps the same eight entries as the live data.
			powerSpectrum.values = new float[8]; 
		} 
	} 
} 
