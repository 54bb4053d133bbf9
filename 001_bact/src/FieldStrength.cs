using UnityEngine;

/// <summary>
/// State flow of the strength screen; its "all" button (FieldStrengthButtonAll) starts the
/// automatic load, create and play of the whole animation.
/// </summary>
public class FieldStrength : StateFieldFlowBase<FieldStrength, FieldStrengthStatus>
{
	private void Awake()
	{
		InitInstance(this);
	}

	// Called by name from FieldStrengthButtonAll.
	private void ToAll()
	{
		SetNextStatus(FieldStrengthStatus.AllLoad);
		ChangeNextStatus();
	}
}
