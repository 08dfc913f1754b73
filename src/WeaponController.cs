/*
 * Holds the active weapon, one of five values, NONE by default.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {

	public enum Weapons { NONE, MAGNET_IN, MAGNET_OUT, ZPUSH, BURN }

	public Weapons activeWeapon = Weapons.NONE;
}
