using UnityEngine;

/// <summary>
/// Common base for field control buttons: a behaviour on the field controller's objects.
/// </summary>
public class FieldControllButtonBase : MonoBehaviour
{
}
