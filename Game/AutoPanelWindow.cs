using UnityEngine;

/// <summary>
/// The field's auto-run panel: shown only with the default controls, and its buttons can be
/// locked while other input is taken.
/// </summary>
public class AutoPanelWindow : GUIDelayWindow
{
	private bool inputLock = false;
	private FieldControllerType panelType = FieldControllerType.None;

	public bool InputLock
	{
		get { return inputLock; }
		set
		{
			if (inputLock != value)
			{
				inputLock = value;
				if (windowInstance != null)
				{
					GUIUtility.SetEnableCollider(windowInstance, !value);
				}
			}
		}
	}

	public void SetButtonPanelType(FieldControllerType type)
	{
		if (panelType == type)
		{
			return;
		}
		panelType = type;
		if (windowInstance != null)
		{
			windowInstance.SetActive(type == FieldControllerType.Default);
		}
	}
}
