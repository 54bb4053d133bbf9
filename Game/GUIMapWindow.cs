/*
 * Delay window subclass that adds no members of its own.
 */
using UnityEngine;

public class GUIMapWindow : GUIDelayWindow
{
}
