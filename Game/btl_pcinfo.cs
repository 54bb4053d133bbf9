/*
 * Holds the battle's four player info objects and four parts objects in static tables, plus a
 * stack for their extra weapon memory. InitBtlPCInfo takes that stack's buffer from the caller's
 * stack and gives slots 1 and 2 their weapon memory, and SetReferance attaches one character to a
 * named frame of another.
 */
using Debug = cpp.Debug;
public static class btl_pcinfo {
	public const int BTL_APPEND_WEAPOM_SCENE_ID_YANGUS = 183;

	public const int BTL_APPEND_WEAPOM_SCENE_ID_ZESICA = 184;

	public const int BTL_BLADE_SCENE_ID_TOP = 185;

	/// <summary>
	/// Blade scene ids therefore run from 185 to 188.
	/// </summary>
	public const int BTL_BLADE_SCENE_ID_NUM = 4;

	public const int BTL_WEAPON_DEFAULT = 0;

	public const int BTL_WEAPON_APPEND = 1;

	public const int BTL_APPEND_WEAPON_STACK_SIZE = 9216;

	public static CBtlPCInfo[] btlPCInfo = mg_memory.NEW_TABLE<CBtlPCInfo>(null, 4);

	public static mgCStack btlPCInfoStack = new mgCStack();

	public static CBtlPCParts[] btlPCParts = mg_memory.NEW_TABLE<CBtlPCParts>(null, 4);

	public static void InitBtlPCInfo(mgCStack stack) {
		// 18432 bytes equals twice BTL_APPEND_WEAPON_STACK_SIZE (2 × 9216); Clear starts
		// allocation at the start of the new buffer.
		btl_pcinfo.btlPCInfoStack.SetBuffer(btl_cmn.Alloc(18432, stack), 18432);
		btl_pcinfo.btlPCInfoStack.Clear();
		btl_pcinfo.btlPCInfo[1].SecureWeaponMemory(btl_pcinfo.btlPCInfoStack);
		btl_pcinfo.btlPCInfo[2].SecureWeaponMemory(btl_pcinfo.btlPCInfoStack);
	}

	public static void ClearMemoryBtlPCInfo() {
		Debug.AssertMsg(false, "未使用との予測が外れた！？", new object[0]);
	}

	public static mgCStack GetBtlPCInfoStack() {
		Debug.AssertMsg(false, "未使用との予測が外れた！？", new object[0]);
		return null;
	}

	public static bool SetReferance(CCharacter2 chr1, string frm_name1, CCharacter2 chr2, string frm_name2) {
		// Stops without change when either character is null, when chr1 has no frame or when no
		// frame named frm_name1 is found; otherwise chr2 is bound to that frame with frm_name2.
		if (chr1 == null) {
			return false;
		}
		if (chr2 == null) {
			return false;
		}
		mgCFrame mgCFrame = null;
		if ((mgCFrame = chr1.GetFrame()) == null) {
			return false;
		}
		if ((mgCFrame = mgCFrame.SearchFrame(frm_name1)) == null) {
			return false;
		}
		chr2.SetRefFrame(mgCFrame, frm_name2);
		return false;
	}

	public static void ZesicaMutiCtrl2(dqCScene scene, BTL_WHIP flag) {
	}

	public static void InitBtlPCParts(mgCStack stack) {
	}

	public static void BtlPCAddPartsBuild(int chara_id, FileBytePtr pac) {
	}

	public static void BtlPCAddPartsDelete(int chara_id) {
	}
}
