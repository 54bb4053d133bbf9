/*
 * Wraps a PartySelect in a Unity component so that battle code can drive party selection through
 * this MonoBehaviour. Most public methods pass straight through to that object, but the label-text
 * methods go to listAndChara instead. The PartySelect is created in Awake, so Init and the other
 * pass-through methods rely on Awake having run first.
 */
using UnityEngine;

public class BattlePartySelect : MonoBehaviour, IPartySelect
{
	public ListAndCharaSelectWindow listAndChara;
	private PartySelect partySelecter;

	private void Awake()
	{
		this.partySelecter = new PartySelect(this);
	}

	private void OnDestroy()
	{
		// listAndChara is cleared only when the memory-leak debug flag is set, while partySelecter
		// is always cleared.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.listAndChara = null;
		}
		this.partySelecter = null;
	}

	private void Update()
	{
		// Skips the per-frame update until the window exists, so PartySelect is never updated
		// before its window is created.
		if (this.listAndChara != null && this.listAndChara.IsCreateWindow)
		{
			this.partySelecter.Update();
		}
	}

	public void Init(PrefabTag prefabTag, PrefabChildTag[] prefabChildTag, BattleListResult result, PartySelect.PartySelectIndexData indexData = null)
	{
		// Points the interface reference at this component before xInit runs.
		this.partySelecter.iPartySelect = this;
		this.partySelecter.xInit(prefabTag, prefabChildTag, result, indexData);
	}

	public void SetDecidePartyMemberMethod(DecideTargetPartyCharacter d)
	{
		this.partySelecter.xSetDecidePartyMemberMethod(d);
	}

	public void MoveWindow(bool forward)
	{
		this.partySelecter.xMoveWindow(forward);
	}

	public void SetCharSelWindowIconEnabled(int order, bool enable)
	{
		this.partySelecter.xSetCharSelWindowIconEnabled(order, enable);
	}

	public void SetAction(BattleCommand cmd, ACTION_LIST_E actionId, int optIndex = 0)
	{
		this.partySelecter.xSetAction(cmd, actionId, optIndex);
	}

	public void ActiveItemCharcter()
	{
		this.partySelecter.ActiveItemCharcter();
	}

	public void TwiceTapCharcter()
	{
		this.partySelecter.TwiceTapCharcter();
	}

	public void SetLabelTextPartySelect(UILabel label, int msgNo)
	{
		this.listAndChara.SetLabelTextListAndChara(label, msgNo);
	}

	public void SetTagStringPartySelect(UILabel label, int no, string str, bool reCreate = false)
	{
		this.listAndChara.SetTagStringListAndChara(label, no, str, reCreate);
	}

	public void SetTagValuePartySelect(UILabel label, int no, int val, bool reCreate = false)
	{
		this.listAndChara.SetTagValueListAndChara(label, no, val, reCreate);
	}
}
