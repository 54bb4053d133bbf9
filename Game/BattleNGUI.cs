using UnityEngine;

/// <summary>
/// Root of the battle screen's UI; IsValid tells whether it is up.
/// </summary>
public class BattleNGUI : MonoBehaviour
{
	private static BattleNGUI instance;

	public static bool IsValid()
	{
		return instance != null;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}
}
