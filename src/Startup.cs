/*
 * On Start, this sets this object's WeaponController to BURN.
 */
using UnityEngine;

public class Startup : MonoBehaviour {
	
	private WeaponController weaponController;
	
	public void Start () {
	
		weaponController = this.gameObject.GetComponent(typeof(WeaponController)) as WeaponController;
		weaponController.activeWeapon = WeaponController.Weapons.BURN;
	}

}
