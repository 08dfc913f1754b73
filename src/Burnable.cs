/*
 * This tracks health for an object hit by the burn weapon and plays out its burning and explosion.
 * TriggerBurn lowers health, emits sparks and stamps the burn time. FixedUpdate plays the spark
 * sound for one second after each burn, starts fire below fireThreshold and removes it above,
 * drains health below selfDestructThreshold and recharges it otherwise. At zero health it hides
 * every renderer, then after 0.9 s sends OnObjectExploded to every GameObject and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Burnable : MonoBehaviour {
 
	// Declare public variables
	public AudioClip sparksSound;
	public AudioClip fireSound;
	public AudioClip explosionSound;
	
	public float maxHealth = 100.0f;
	public float fireThreshold = 30.0f;
	
	public Transform fire;
	public Transform explosion;
	public Transform sparks;
	
	public float selfDestructThreshold = 15;	
	public float rechargeRate = 2.0f;
	public float selfDestructRate = 2.0f;
	
	public bool onFire = false;
	private bool isExploded = false;
	private float health;
	
	private Transform activeFire;
	
	/// <summary>
	/// Starting this 10 s in the past keeps Time.time - lastBurn at 1 or more at startup, so no
	/// spark sound plays before the first burn.
	/// </summary>
	private float lastBurn = -10;
	
	public void Awake ()
	{
		onFire = false;
		
		// Instantiate spark emitter
		sparks = Instantiate(sparks, transform.position, Quaternion.identity) as Transform;
		// The prefab reference is replaced by its instance, parented so it moves with the object.
		sparks.transform.parent = this.transform;
		// With automatic emission off, particles appear only through Emit in TriggerBurn.
		sparks.particleEmitter.emit = false;

		health = maxHealth;
		
		// Add audio source
		this.gameObject.AddComponent(typeof(AudioSource));
		// The audio property refers to the AudioSource added just above.
		this.audio.volume = 0.4f;
	}
 
	public void FixedUpdate () {
		// Check sparks
		if( Time.time - lastBurn < 1.0f && !this.audio.isPlaying )
		{
			this.audio.clip = sparksSound;
			this.audio.Play();
		}
		else if( Time.time - lastBurn >= 1.0f && this.audio.clip == sparksSound ) this.audio.Stop();
		
		// Check threshold, incept fire
		if( health < fireThreshold && onFire == false )
		{
			if( fire )
			{
				activeFire = Instantiate(fire, transform.position, Quaternion.identity) as Transform;
				activeFire.transform.parent = this.transform;
			}
			
			onFire = true;
			
			this.audio.clip = fireSound;
			this.audio.loop = true;
			this.audio.Play();
		}
		else if( health > fireThreshold && onFire == true )
		{
			// Die
			if( activeFire ) Destroy(activeFire.gameObject);
			onFire = false;
			
			this.audio.Stop();
		}
		
		// Check if dead
		if( health <= 0 )
		{
			// Health stays at or below zero until the object is destroyed, so this flag limits the
			// explosion to a single run.
			if( isExploded == false )
			{
				isExploded = true;
				if( explosion )
				{
					Instantiate(explosion, transform.position, Quaternion.identity);
				
					this.audio.Stop();
					this.audio.volume = 1.5f;
					this.audio.loop = false;
					this.audio.PlayOneShot(explosionSound);
				}
				
				Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
				foreach(Renderer renderer in renderers) renderer.enabled = false;
				
				StartCoroutine(DelayedDestroy(0.9f));
			}

		}
		else if (health <= selfDestructThreshold)
		{
			// Once health is at or below 15, it keeps falling even without burning. At 2 per
			// second, going from 15 to 0 takes 7.5 s.
			health -= selfDestructRate * Time.deltaTime;
		}
		else // regain health if above threshold 
		{
			if( health < maxHealth )
			{
				// Recharge only happens above selfDestructThreshold, so an object that has dropped
				// below it cannot recover.
				health += rechargeRate * Time.deltaTime;
			}
		}
	}
 	
 	public void TriggerBurn ( float forceMagnitude )
 	{
 		// The loss is a tenth of forceMagnitude per second of calls: a value of 100 drains 10
 		// health per second.
 		health -= (forceMagnitude/10) * Time.deltaTime;
 		// A value of 100 gives (90 / 15) = 6 particles. Values under 25 give zero or less.
 		sparks.particleEmitter.Emit((int)((forceMagnitude - 10) / 15));
 		lastBurn = Time.time;
	}
 	
 	public IEnumerator DelayedDestroy( float delay ) {
 		yield return new WaitForSeconds(delay);
 	
 		// Propagate event
		GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		// Every GameObject is sent the message, including GameController, whose handler records
		// the burn time.
		foreach( GameObject obj in objects )
		{
			obj.SendMessage("OnObjectExploded", SendMessageOptions.DontRequireReceiver);
		}
		
		// Cleanup object
		if( activeFire ) Destroy(activeFire.gameObject);
		Destroy(this.gameObject);
 	}
}
