/*
 * Lists message codes for navigation prompts, starting from None at zero.
 */
using UnityEngine;


public enum GUIMsgCode {
	None = 0,
	NaviOpenDoor,
	NaviOpenTreasure,
	NaviWeaponShop,
	NaviLiftPot,
	NaviThrowPot,
}
