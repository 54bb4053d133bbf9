/*
 * Attaches an empty Awake and does nothing else.
 */
using UnityEngine;

public class PriorityTest : MonoBehaviour
{
	void Awake()
	{
	}
}
