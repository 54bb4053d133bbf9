/*
 * Caches this object's sprites on Awake; PrintOK switches the first to the Light sprite.
 */
using UnityEngine;

public class CallMethodScript : MonoBehaviour {

	public UISprite		m_ui_sprite	= null;

	private UISprite[]	ui_sprite	= null;

	void Awake()
	{
		ui_sprite = GetComponents<UISprite>();
	}

	private void PrintOK()
	{
		print("ok\n");

		ui_sprite[0].spriteName = "Light";
		
	}	
}
