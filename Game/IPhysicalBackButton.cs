/*
 * Extends the physical-button contract with a back-button click handler and a quit-dialog check.
 */
using UnityEngine;

public interface IPhysicalBackButton : IControlPhysicalButton
{
	void OnClickPhysicalBackButton();
	bool CanOpenQuitDialog();
}
