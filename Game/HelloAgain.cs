/*
 * Logs one of two fixed greetings from two private parameterless methods.
 */
using UnityEngine;

public class HelloAgain : MonoBehaviour
{
	private void Print()
	{
		Debug.Log("Hello");
	}

	private void PrintAgain()
	{
		Debug.Log("Hello,Again");
	}
}
