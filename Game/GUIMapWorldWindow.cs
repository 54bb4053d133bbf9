/*
 * Declares a window type that derives from GUIDelayWindow and adds no members of its own.
 */
using UnityEngine;

public class GUIMapWorldWindow : GUIDelayWindow
{

}
