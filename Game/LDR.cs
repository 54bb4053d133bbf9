/*
 * Step codes in order, from LDR_START at zero to LDR_END.
 */
using UnityEngine;


public enum LDR {
	LDR_START,
	LDR_TURN,
	LDR_HOLD,
	LDR_HOLD_END,
	LDR_GET_OFF,
	LDR_GET_OFF_END,
	LDR_PRE_UPDOWN,
	LDR_UPDOWN,
	LDR_UP,
	LDR_DOWN,
	LDR_BTM,
	LDR_TOP,
	LDR_TOP_WALK,
	LDR_END
};
