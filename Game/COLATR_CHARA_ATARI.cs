/// <summary>
/// Hit attribute of a collision polygon. 0 (NONE) means unset and is filled in from the next
/// polygon found. The same number is read as a COLATR_CAMERA_ATARI by the camera.
/// </summary>
public enum COLATR_CHARA_ATARI
{
	NONE = 0,
	WATER,				// 水
	STOPSLIP,
	SHIP_TARAP,			// タラップ（はしご）
	CHRDARK,			// 暗転・影の演出
	TOPO_BROOM,
	TOPO_STAIRS,
	TALKCOUNTER,		// カウンター越しに話せる
	NOT_TALKCOUNTER,
	NOT_TALK,
	SHAKE_BRIDGE,		// 揺れる橋
	BIRD_NOTLAND,
	LIGHT_ROAD,
	ENABLE_SHIPLAND,
	SLIP_GROUND,
	POISON_TRAP,
}
