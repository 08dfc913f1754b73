/*
 * Each physics step, this smooths the player's eSenseValue and turns it into an effect on the
 * player's selected object, chosen by the active weapon. MAGNET_IN and MAGNET_OUT push along the
 * line between the two objects, but only within a cutoff distance. ZPUSH lifts the object with a
 * force scaled by its mass. BURN sends the smoothed value to the object instead of pushing it.
 * Awake caches the two required sibling components that FixedUpdate reads.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(WeaponController))]
[RequireComponent(typeof(Attributes))]
public class ApplyForce : MonoBehaviour {

	public float pushPullCutoffDistance = 60;
	
	public float thresholdReduction = 15.50f;
	public float exceedThresholdReduction = 10.20f;
	
	private Attributes playerAttributes;
	private WeaponController weaponController;
	
	private float eSenseVelocity = 0.0f;
	private float eSenseValue = 0.0f;
	
	/// <summary>
	/// This is reassigned on every ZPUSH step before it is read, so its starting value never
	/// reaches the force.
	/// </summary>
	private float reductionFactor = 15.0f;
	
	public void Awake ()
	{
		playerAttributes = GetComponent(typeof(Attributes)) as Attributes;
		weaponController = GetComponent(typeof(WeaponController)) as WeaponController;
	}

	// Called once per physics step
	public void FixedUpdate () {
		
		// Smooth changes in attention level
		eSenseValue = Mathf.SmoothDamp(eSenseValue, playerAttributes.eSenseValue, ref eSenseVelocity, 1.10f);
		
		GameObject selectedObject = playerAttributes.selectedObject;
		
		if( selectedObject && weaponController.activeWeapon != WeaponController.Weapons.NONE)
		{
		
			Vector3 appliedForce = Vector3.zero;
			
			// This points from this object to the selected one.
			Vector3 direction = selectedObject.transform.position - this.transform.position;
			float mass = selectedObject.rigidbody.mass;
			
			// Levitation based on E-Sense value
				switch (weaponController.activeWeapon) 
				{
					case WeaponController.Weapons.MAGNET_IN:

						// The force acts along that line, away from this object. Its size is
						// eSenseValue / 15, so a smoothed value of 60 gives a force of 4.
						if( direction.magnitude < pushPullCutoffDistance ) appliedForce = Vector3.Normalize(direction) * (eSenseValue / 15);
						break;
						
					case WeaponController.Weapons.MAGNET_OUT:

						// The force is reversed toward this object, with the same size and cutoff
						// as the other magnet.
						if( direction.magnitude < pushPullCutoffDistance ) appliedForce = Vector3.Normalize(-direction) * (eSenseValue / 15);
						break;
						
					case WeaponController.Weapons.ZPUSH:
						// Below a height difference of 1.5 the divisor is fixed at
						// thresholdReduction (15.5). Above it, the divisor grows with height: at y
						// = 3 it is 3 * 10.2 = 30.6, so the lift weakens as the object rises.
						reductionFactor = (direction.y >= 1.5f) ? (direction.y * exceedThresholdReduction) : thresholdReduction;
						// For example, mass 2, eSenseValue 50 and the fixed divisor give 2 * 1.25
						// * 100 / 15.5 ≈ 16.1. The sine adds a wobble between -1 and 1.
						appliedForce = Vector3.up * (mass * 1.25f * (eSenseValue + 50) / reductionFactor + Mathf.Sin(Time.time * 9));
						break;
						
					case WeaponController.Weapons.BURN:
						// No force is set here. The receiver, if any, gets the value through
						// SendMessage.
						selectedObject.SendMessage("TriggerBurn", eSenseValue, SendMessageOptions.DontRequireReceiver);
						break;
						
					default:
						break; 
				}
			
			// This is still Vector3.zero for BURN, for the default case, and for magnets beyond
			// the cutoff, so those add no force.
			selectedObject.rigidbody.AddForce(appliedForce);
		}
		
	}
}
