/*
 * Enum indices that address DrawTriggerManager's callback and flag tables.
 */
using System;

using UnityEngine;

public class DrawTrg
{
	public enum Type
	{
		CharStatus,

		Num,
	};

	public enum TypeCharStatus
	{
		CharacterTab,

		Num,
	};

	public enum StatusParam
	{
		All,

		Num,
	};
}
