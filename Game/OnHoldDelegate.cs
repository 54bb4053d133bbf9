/*
 * Callback type that takes a single bool flag and returns nothing to its caller.
 */
using UnityEngine;

public delegate void OnHoldDelegate(bool holdFlag);
