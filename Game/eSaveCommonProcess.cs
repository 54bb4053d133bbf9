/// <summary>
/// Save slots indexed 0 to 5. SlotNum counts 3 regular slots, and AllSlotNum counts 6 in total.
/// </summary>
public enum eSaveCommonProcess{
	Slot01,
	Slot02,
	Slot03,
	SuspendSlot,
	AutoSlot,
	ClearDataBackupSlot,
	SlotNum = Slot03 + 1,
	AllSlotNum = ClearDataBackupSlot + 1,
};
