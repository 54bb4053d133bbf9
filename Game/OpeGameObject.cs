/*
 * Callback type that takes no arguments and returns a Unity GameObject to its caller.
 */
using UnityEngine;

public delegate GameObject OpeGameObject();
