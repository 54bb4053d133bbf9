// The tension ("tame") level a unit has charged: 0 is none, 1 to 4 the four steps of
// btl_chrinfo.TensionVolumeList (5, 20, 50, 100); the callers compare GetTameLevel() with 4 and 6.
public enum TENSION_LEVEL
{
	NONE,
	LV1,
	LV2,
	HIGH,
	SUPER,
	OVER_HIGH,
	OVER_SUPER,
	ZEN,
}
