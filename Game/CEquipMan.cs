using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the equipment shown on the party's models (weapon, clothes, shield) in step with what
/// they wear: LoadCheck queues the models to change, LoadStep runs the loads (several frames),
/// SetItemNo/ResetItemNo record what is shown.
/// </summary>
public class CEquipMan
{
	public const int CHARA_NUM	= 4;
	public const int KIND_WEAPON	= 0;
	public const int KIND_DRESS		= 1;
	public const int KIND_SHIELD	= 2;
	public const int KIND_NUM		= 3;

	private int[,]				item_no = new int[CHARA_NUM, KIND_NUM];
	private Queue<IEnumerator>	loads = new Queue<IEnumerator>();
	private IEnumerator			now_load;
	private dqCScene			step_scene;

	public CEquipMan()
	{
		Initialize();
	}

	public void Initialize()
	{
		for (int c = 0; c < CHARA_NUM; c++) {
			for (int k = 0; k < KIND_NUM; k++) {
				item_no[c, k] = 0;
			}
		}
		LoadInit();
	}

	/// <summary>Drops loads not yet run.</summary>
	public void LoadInit()
	{
		loads.Clear();
		now_load = null;
	}

	public void SetItemNo(int cid, int kind, int no)
	{
		if (0 <= cid && cid < CHARA_NUM && 0 <= kind && kind < KIND_NUM) {
			item_no[cid, kind] = no;
		}
	}

	public void ResetItemNo(int cid, int kind)
	{
		SetItemNo(cid, kind, 0);
	}

	public int GetItemNo(int cid, int kind)
	{
		return (0 <= cid && cid < CHARA_NUM && 0 <= kind && kind < KIND_NUM) ? item_no[cid, kind] : 0;
	}

	/// <summary>
	/// Compares what member cid wears with what its model shows and queues the changes: weapon
	/// and shield when arms is set, clothes when dress is set; loads use stack.
	/// </summary>
	public void LoadCheck(dqCScene scene, int cid, mgCStack stack, bool arms, bool dress = false)
	{
		if (!scene || cid < 0 || CHARA_NUM <= cid) {
			return;
		}
		CUserData user = dq_main.SaveData.UserData;
		if (arms) {
			int wep = user.GetNowEquipNo(cid, (int)EQUIP_ITEM.EQUIP_ITEM_WEAPON);
			if (wep != item_no[cid, KIND_WEAPON]) {
				if (0 < wep) {
					loads.Enqueue(dq_mainchara.DqAttachWeapon(scene, cid, wep, stack));
				} else {
					dq_mainchara.DqDeAttachWeapon(scene, cid);
				}
			}
			int sld = user.GetNowEquipNo(cid, (int)EQUIP_ITEM.EQUIP_ITEM_SHIELD);
			if (sld != item_no[cid, KIND_SHIELD]) {
				if (0 < sld) {
					loads.Enqueue(dq_mainchara.DqAttachShield(scene, cid, sld, stack));
				} else {
					dq_mainchara.DqDeAttachShield(scene, cid);
					ResetItemNo(cid, KIND_SHIELD);
				}
			}
		}
		if (dress) {
			int drs = user.GetNowEquipNo(cid, (int)EQUIP_ITEM.EQUIP_ITEM_DRESS);
			if (drs != item_no[cid, KIND_DRESS]) {
				loads.Enqueue(dq_mainchara.DqDressChange(scene, cid, drs));
			}
		}
	}

	/// <summary>
	/// Runs the queued loads one step; true while loads remain (call again next frame).
	/// </summary>
	public bool LoadStep(dqCScene scene)
	{
		if (now_load == null && loads.Count > 0) {
			now_load = loads.Dequeue();
		}
		if (now_load != null && !now_load.MoveNext()) {
			now_load = null;
		}
		return LoadEndCheck();
	}

	/// <summary>True while equipment is still loading.</summary>
	public bool LoadEndCheck()
	{
		return now_load != null || loads.Count > 0;
	}

	/// <summary>After a model changed: the scene whose equipment was last set up.</summary>
	public void StepScene(dqCScene scene)
	{
		step_scene = scene;
	}
}
