/*
 * Names two draw modes, Immediate (0) and Talk (1).
 */
using UnityEngine;

namespace MessageControlDefs
{
public enum DrawType
{
	Immediate,
	Talk,
}
}
