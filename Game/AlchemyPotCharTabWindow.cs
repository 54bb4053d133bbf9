/*
 * Empty serializable MonoBehaviour with no fields or behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class AlchemyPotCharTabWindow : MonoBehaviour
{
}
