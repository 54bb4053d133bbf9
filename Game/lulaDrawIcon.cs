/*
 * Serializable holder for one UISprite reference, named exist.
 */
using UnityEngine;

[System.Serializable]
public class LulaDrawIcon
{
	public UISprite exist;
}
