using UnityEngine;

/// <summary>
/// The field screen's UI panels by index; flows switch the panels they list on and off.
/// </summary>
public class FieldUIPanelManager : MonoBehaviour
{
	// パネルの番号 (フローの設定で指定する)
	public enum FieldPanelIndex
	{
	}

	private static FieldUIPanelManager instance;

	public GameObject[] panels = new GameObject[0];

	public static FieldUIPanelManager Get()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void EnableFieldPanel(FieldPanelIndex index, bool sw)
	{
		int i = (int)index;
		if (0 <= i && i < panels.Length && panels[i] != null)
		{
			panels[i].SetActive(sw);
		}
	}
}
