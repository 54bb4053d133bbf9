using UnityEngine;

/// <summary>
/// A screen's UI panels by index (FieldUIPanelManager, BattleUIPanelManager: one of each at a
/// time); flows switch the panels they list on and off.
/// </summary>
public abstract class UIPanelManager<TManager> : MonoBehaviour where TManager : UIPanelManager<TManager>
{
	private static TManager instance;

	public GameObject[] panels = new GameObject[0];

	public static TManager Get()
	{
		return instance;
	}

	private void Awake()
	{
		instance = (TManager)this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	protected void EnablePanel(int i, bool sw)
	{
		if (0 <= i && i < panels.Length && panels[i] != null)
		{
			panels[i].SetActive(sw);
		}
	}
}
