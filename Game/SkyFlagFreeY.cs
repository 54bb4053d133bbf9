/*
 * Empty marker; SkyDome checks for it in Start to let the dome follow the target's height.
 */
using UnityEngine;

public class SkyFlagFreeY : MonoBehaviour {
}
