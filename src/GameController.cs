/*
 * This keeps one target object in play and scores it. From Start, ReloadObject runs every 0.2 s.
 * When the player has no selected object, it spawns a meditation sphere or an exploding barrel at
 * the spawn point, selects it, points the camera orbit at it and sets the matching weapon. Update
 * either times how long the sphere floats above 0.05 and records its best height, or times how
 * long the barrel has existed. OnObjectExploded keeps the shortest barrel time.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

	// Declare public variables
	public static int ATTENTION = 1;
	/// <summary>
	/// This is unassigned, so it is 0, distinct from ATTENTION (1). mode defaults to ATTENTION.
	/// </summary>
	public static int MEDITATION;
	
	public Transform meditationSphere;
	public Transform explodingBarrel;
	public Transform spawnPoint;
	public MouseOrbit mouseOrbit;
	public Attributes player;
	
	[HideInInspector]
	public float bestFloatTime;
	[HideInInspector]
	public float bestBurnTime = 100;
	
	[HideInInspector]
	public float currentTime;
	
	[HideInInspector]
	public float bestFloatHeight;
	[HideInInspector]
	public float currentFloatHeight;
	
	private WeaponController weaponController;
	
	public int mode = ATTENTION;
	
	private Transform selectedObject;
	
	public void Start ()
	{
		// Initialize
		weaponController = GameObject.Find("Player").GetComponent(typeof(WeaponController)) as WeaponController;
		weaponController.activeWeapon = (mode == MEDITATION) ? WeaponController.Weapons.ZPUSH : WeaponController.Weapons.BURN;
		
		// Start regulator
		InvokeRepeating("ReloadObject", 0, 0.2f);
		// This requires the player to already have a selected object when Start runs.
		selectedObject = player.selectedObject.transform;
	}
	
	public void Update ()
	{
		if( mode == MEDITATION ){
		// Any moment the sphere is at or below 0.05 resets the current float streak to zero.
		if( selectedObject && selectedObject.position.y > 0.05f )
		{
			currentTime += Time.deltaTime;
		}
		else
		{
			currentTime = 0;
		}
		
		if( selectedObject ) if( currentTime > bestFloatTime ) bestFloatTime = currentTime;
		
		// Track current float height
		if( selectedObject ) currentFloatHeight = Mathf.Clamp(selectedObject.transform.position.y, 0, Mathf.Infinity);
		// bestFloatHeight only ever rises. It keeps the highest clamped height seen.
		if( currentFloatHeight > bestFloatHeight ) bestFloatHeight = currentFloatHeight;
		}
		else if( mode == ATTENTION )
		{
			// The timer is reset by LoadActive and OnObjectExploded, so it measures how long the
			// current barrel lasted.
			if( selectedObject ) currentTime += Time.deltaTime;
		}
	}
	
	public void ReloadObject ()
	{
		// Initialize
		if( player.selectedObject == null ) LoadActive();
	}
	
	public void LoadActive ()
	{
		if( mode == MEDITATION )
		{
			selectedObject = Instantiate(meditationSphere, spawnPoint.position, Quaternion.identity) as Transform;
			weaponController.activeWeapon = WeaponController.Weapons.ZPUSH;
		}
		else
		{
			weaponController.activeWeapon = WeaponController.Weapons.BURN;
			selectedObject = Instantiate(explodingBarrel, spawnPoint.position, Quaternion.identity) as Transform;
		}
		
		// Setting the selection stops ReloadObject from spawning again until this object is
		// destroyed.
		player.selectedObject = selectedObject.gameObject;
		mouseOrbit.target  = selectedObject;
		
		currentTime = 0;
	}
	
	public void OnObjectExploded ()
	{
		// Lower is better here, so the record keeps the fastest time to explode.
		if( currentTime < bestBurnTime ) bestBurnTime = currentTime;
		currentTime = 0;
	}
	
	public void DestroyActive ()
	{
		Destroy(player.selectedObject);
	}
}
