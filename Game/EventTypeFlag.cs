/*
 * Event type bits 0 to 9 and named combinations of them. For example, FP_EV_DOOR is
 * ACTION|DOOR|FADE_OUT = 2+8+256 = 266, and FP_EV_EDIT_DOOR adds EDIT to give 282.
 */
using System;

[Flags]
public enum EventTypeFlag
{
	EV_EVERY		= (1<<0),
	EV_ACTION		= (1<<1),
	EV_ITEM			= (1<<2),
	EV_DOOR			= (1<<3),
	EV_EDIT			= (1<<4),
	EV_LADDER_B		= (1<<5),
	EV_LADDER_T		= (1<<6),
	EV_CLOSE		= (1<<7),
	EV_FADE_OUT		= (1<<8),
	EV_T_BOX		= (1<<9),

	EV_TYPE_NOT		= 0,
	EV_TYPE_EVERY	= EV_EVERY,
	EV_TYPE_ACTION	= EV_ACTION,
	EV_TYPE_ITEM	= EV_ITEM,

	FP_EV_DOOR			= EV_ACTION | EV_DOOR | EV_FADE_OUT,
	FP_EV_EDIT_DOOR		= FP_EV_DOOR | EV_EDIT,
	FP_EV_LADDER_B		= EV_LADDER_B,
	FP_EV_LADDER_T		= EV_LADDER_T,
	/// <summary>
	/// This uses CLOSE instead of FADE_OUT: 2+8+128 = 138.
	/// </summary>
	FP_EV_CLOSE_DOOR	= EV_ACTION | EV_DOOR | EV_CLOSE,
	FP_EV_T_BOX			= EV_ACTION | EV_T_BOX,
}
