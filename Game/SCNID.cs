// CHARA and MAP pick the scene table; KEN_X.. are chara scene slots: three sword slots per party member from 8 (btl_playseqfunc.SceneAndCharaHelpers sets 8 + id * 3),
// one blade slot per member from HA_X, then the two fixed stick scenes.
public enum SCNID
{
	CHARA = 0,
	MAP = 1,
	KEN_X = 8,
	HA_X = 20,
	NARI_STICK = 24,
	SEXY_STICK = 25,
}
