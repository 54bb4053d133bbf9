using UnityEngine;

/// <summary>
/// Helpers shared by the windows: party members by their order in the party (0-3; 4 is the bag),
/// prefab creation, and switching objects, colliders and colours of a window's parts.
/// </summary>
public class GUIUtility
{
	// パーティの並び順 (0-3, 袋は4)
	public enum PartyOrder
	{
	}

	// パーティの並び順の数 (袋は4)
	public const int PARTY_ORDER_NUM = 4;
	public const int BAG_INDEX = 4;

	private static CUserData UserData
	{
		get { return dq_main.SaveData.UserData; }
	}

	#region party
	public static int GetCurrentPartyPlayerNum()
	{
		int count = 0;
		for (int i = 0; i < PARTY_ORDER_NUM; i++)
		{
			if (UserData.GetPartyOrder(i) >= 0)
			{
				count++;
			}
		}
		return count;
	}

	public static int GetUnitIDByOrder(int order)
	{
		return UserData.GetPartyOrder(order);
	}

	// 並び順 order の仲間が持つ index 番目の道具（空なら 0）
	public static short GetPlayerCarryItem(int order, int index)
	{
		return (short)UserData.PartyItemData.GetItemListNo(GetUnitIDByOrder(order), index);
	}

	// 味方1人を選ぶ必要のある呪文・特技か（全員・自分だけのものは選ばない）
	public static bool IsNeedTargetPartyPlayer(ACTION_LIST_E actionId)
	{
		ACTION_DATA data = btl_act.bactGetActionData(actionId);
		return data != null && data.direction == TARGET_DIR.SIDE && data.range == TARGET_RANGE.ONE;
	}

	// 仲間全員のステータス表示を次のフレームで描き直す
	public static void UpdateCharacterStatus()
	{
		if (DrawTriggerManager.Get() != null)
		{
			DrawTriggerManager.Get().CallEvent(DrawTrg.Type.CharStatus, 0, 0);
		}
	}

	public static bool IsPlayerIndex(int order)
	{
		return 0 <= order && order < GetCurrentPartyPlayerNum();
	}

	public static bool IsBagIndex(int order)
	{
		return order == BAG_INDEX;
	}

	public static void AssertPartyOrderIndex(int order)
	{
		Debug.Assert(IsPlayerIndex(order));
	}

	public static bool IsPlayerDead(int unitId)
	{
		return UserData.GetHp(unitId) <= 0;
	}

	public static bool IsPlayerIndexDead(int order)
	{
		return IsPlayerIndex(order) && IsPlayerDead(GetUnitIDByOrder(order));
	}

	public static string GetNameByUnitID(int unitId)
	{
		return UserData.GetName(unitId);
	}

	public static string GetNameByOrder(int order)
	{
		return GetNameByUnitID(GetUnitIDByOrder(order));
	}

	public static DQ_PERSON_STATUS_PARAM GetPersonStatusParam(int order)
	{
		return UserData.GetUnitParamCharaID(GetUnitIDByOrder(order));
	}

	public static void GetHpInfo(int unitId, ref int now, ref int max)
	{
		now = UserData.GetHp(unitId);
		max = UserData.GetHpMax(unitId);
	}

	public static void GetMpInfo(int unitId, ref int now, ref int max)
	{
		now = UserData.GetMp(unitId);
		max = UserData.GetMpMax(unitId);
	}

	// 0 when max is 0
	public static float CalcRate(long now, long max)
	{
		if (max <= 0)
		{
			return 0f;
		}
		return Mathf.Clamp01((float)now / (float)max);
	}

	public static float GetRateByHP(int order)
	{
		int unitId = GetUnitIDByOrder(order);
		return CalcRate(UserData.GetHp(unitId), UserData.GetHpMax(unitId));
	}

	// HPの割合による文字の色
	public static Color GetHPColor(int unitId)
	{
		return NGUIGlobalSetting.GetFontColorByHpRate(CalcRate(UserData.GetHp(unitId), UserData.GetHpMax(unitId)));
	}

	public static PLAYER_AI_TYPE GetTacticsByOrder(int order)
	{
		return (PLAYER_AI_TYPE)UserData.GetTactics(GetUnitIDByOrder(order));
	}

	public static string GetTacticsStringByOrder(int order)
	{
		return MsgUtility.GetBattleTacticsString(GetTacticsByOrder(order));
	}

	public static void SetTacticsByOrder(int order, PLAYER_AI_TYPE tactics)
	{
		UserData.SetTactics(GetUnitIDByOrder(order), (int)tactics);
	}
	#endregion

	#region object
	public static GameObject CreatePrefabUI(GameObject parent, string path)
	{
		return CreatePrefabUI(parent, path, null, true);
	}

	/// <summary>
	/// Makes the prefab at path under parent; active says whether it starts active. (The layer
	/// name is not applied: the engine stand-in has no layer table.)
	/// </summary>
	public static GameObject CreatePrefabUI(GameObject parent, string path, string layerName, bool active)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("prefab not found: " + path);
			return null;
		}
		GameObject instance = Object.Instantiate(prefab) as GameObject;
		instance.name = prefab.name;
		if (parent != null)
		{
			Transform trs = instance.transform;
			trs.parent = parent.transform;
			trs.localPosition = prefab.transform.localPosition;
			trs.localRotation = prefab.transform.localRotation;
			trs.localScale = prefab.transform.localScale;
		}
		instance.SetActive(active);
		return instance;
	}

	public static T[] DimCreate<T>(int num) where T : new()
	{
		T[] array = new T[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = new T();
		}
		return array;
	}

	// On: the object and everything under it. Off: the object alone (what is under it goes off with it and keeps its own
	// switch), so the object switched on again comes back whole (a balloon's fade-out, then its EnableDisplay).
	public static void SetActiveRecursively(GameObject obj, bool active)
	{
		obj.SetActive(active);
		if (!active)
		{
			return;
		}
		foreach (Transform child in obj.transform)
		{
			SetActiveRecursively(child.gameObject, active);
		}
	}

	// 見た目と当たりを両方切り替える
	public static void EnableObject(GameObject obj, bool enable)
	{
		EnableObjectColor(obj, enable);
		EnableObjectCollider(obj, enable);
	}

	public static void EnableObjectCollider(GameObject obj, bool enable)
	{
		SetEnableCollider(obj, enable);
	}

	public static void SetEnableCollider(GameObject obj, bool enable)
	{
		foreach (BoxCollider box in obj.GetComponentsInChildren<BoxCollider>())
		{
			box.enabled = enable;
		}
	}

	public static void ChangeColliderEnable(BoxCollider[] colliders, bool enable)
	{
		foreach (BoxCollider box in colliders)
		{
			if (box != null)
			{
				box.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Disabled parts are drawn at the default darkness; enabling restores full brightness.
	/// </summary>
	public static void EnableObjectColor(GameObject obj, bool enable)
	{
		foreach (UIWidget widget in obj.GetComponentsInChildren<UIWidget>())
		{
			Color col = widget.color;
			float rate = enable ? 1f : ColorChangerSettings.DEFAULT_DARKNESS_RATE;
			widget.color = new Color(rate, rate, rate, col.a);
		}
	}

	public static void SetUIWidgetColor(UIWidget[] widgets, Color color)
	{
		foreach (UIWidget widget in widgets)
		{
			if (widget != null)
			{
				widget.color = color;
			}
		}
	}
	#endregion

	#region strings
	// システム文字列 (sysstr の番号)
	public enum GUIUtilityString
	{
		FUKURO_NO_NAKA,
	}

	// システム文字列 id のタグ 0, 1 に値を入れた文字列
	public static string GetStringSystem(GUIUtilityString id, int value0, int value1)
	{
		CMessage mes = new CMessage();
		mes.SetValue(0, value0);
		mes.SetValue(1, value1);
		return mes.ReplaceTag(mloop.GetSystemString((int)id));
	}

	// 仲間モンスター (チーム) の名前
	public static string GetTeamMonsterShortName(int monsterId)
	{
		return lang_func.GetSystemWordMonsterName(monsterId);
	}
	#endregion

	// 並び順 order の仲間が場面 radius で使える呪文 (呪文リストと同じ並び)
	public static ACTION_LIST_E[] GetUsableMagicList(int order, ACTION_RADIUS radius)
	{
		int[] tbl = new int[64];
		int count = user_param.GetUseableActMagicList(GetUnitIDByOrder(order), radius, tbl, 0, tbl.Length, ACTION_TYPE.SPELL, 0);
		if (count > tbl.Length)
		{
			count = tbl.Length;
		}
		ACTION_LIST_E[] list = new ACTION_LIST_E[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = (ACTION_LIST_E)tbl[i];
		}
		return list;
	}
}
