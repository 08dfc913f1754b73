using UnityEngine;

/// <summary>
/// A looping tone whose volume follows meditation, while enabled and the headset is on the head.
/// </summary>
public class MeditationSoundController : MonoBehaviour {

	public bool soundEnabled = false;
	public AudioClip tone;

	private AudioSource source;
	private DataController thinkGearClient;

	public void Start () {
		thinkGearClient = GameObject.Find("ThinkGear").GetComponent(typeof(DataController)) as DataController;
		source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		source.clip = tone;
		source.loop = true;
	}

	public void Update () {
		if( soundEnabled && !thinkGearClient.IsOffHead && thinkGearClient.IsHeadsetInitialized ) {
			source.volume = thinkGearClient.headsetData.meditation / 100.0f;
			if( !source.isPlaying ) source.Play();
		}
		else if( source.isPlaying ) source.Stop();
	}
}
