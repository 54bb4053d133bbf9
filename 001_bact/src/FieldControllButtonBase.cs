using UnityEngine;

/// <summary>
/// Empty common base for field control buttons.
/// </summary>
public class FieldControllButtonBase 
{
}
