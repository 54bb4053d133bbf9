/// <summary>
/// Choosing a party member as the target of an action (an item, a spell, a skill), for the battle
/// and the field menus alike: which member the cursor is on, which may be chosen, the action it is
/// for, and the calls made when one is tapped twice (decided) or the description must change.
/// </summary>
public class PartySelect
{
	public const int PARTY_MAX = 4;

	/// <summary>Sets the description of the member under the cursor into the label.</summary>
	public delegate void DescriptionDelegate(UILabel label);

	/// <summary>Where the cursor was, kept between openings of the window.</summary>
	public class PartySelectIndexData
	{
		public int selectIndex;
	}

	// Darkening of the party panel while another window is in front (shared by all selecters).
	static ColorChanger outsideColorChanger;
	static float outsideDarkness;

	public IPartySelect iPartySelect;
	public DescriptionDelegate xDescriptionSetMethod;

	PrefabTag prefabTag;
	PrefabChildTag[] prefabChildTag;
	BattleListResult result;
	PartySelectIndexData indexData;
	DecideTargetPartyCharacter decideMethod;
	readonly bool[] iconEnabled = new bool[PARTY_MAX];
	BattleCommand command = BattleCommand.None;
	ACTION_LIST_E actionId = ACTION_LIST_E.NULL;
	int optIndex;
	bool shown;

	/// <summary>owner: the window component the selecter works for.</summary>
	public PartySelect(object owner)
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			iconEnabled[i] = true;
		}
	}

	public void xInit(PrefabTag prefabTag, PrefabChildTag[] prefabChildTag, BattleListResult result, PartySelectIndexData indexData)
	{
		this.prefabTag = prefabTag;
		this.prefabChildTag = prefabChildTag;
		this.result = result;
		this.indexData = indexData ?? new PartySelectIndexData();
	}

	public void xTerm()
	{
		prefabTag = null;
		prefabChildTag = null;
		result = null;
		decideMethod = null;
		shown = false;
	}

	public void xSetDecidePartyMemberMethod(DecideTargetPartyCharacter d)
	{
		decideMethod = d;
	}

	public virtual void xMoveWindow(bool forward)
	{
		shown = forward;
	}

	public void xSetCharSelWindowIconEnabled(int order, bool enable)
	{
		if (order >= 0 && order < PARTY_MAX) {
			iconEnabled[order] = enable;
		}
	}

	public void xSetAction(BattleCommand cmd, ACTION_LIST_E action, int opt)
	{
		command = cmd;
		actionId = action;
		optIndex = opt;
	}

	/// <summary>The label the description of the chosen member goes into (none before Init).</summary>
	public UILabel GetDescriptionLabel()
	{
		if (prefabTag == null) {
			return null;
		}
		return prefabTag.GetComponentInChildren<UILabel>();
	}

	/// <summary>Keeps the cursor on a member that may be chosen, and the description up to date while shown.</summary>
	public void Update()
	{
		if (!shown) {
			return;
		}
		if (!iconEnabled[indexData.selectIndex]) {
			for (int i = 0; i < PARTY_MAX; i++) {
				if (iconEnabled[i]) {
					indexData.selectIndex = i;
					break;
				}
			}
		}
		if (xDescriptionSetMethod != null) {
			UILabel label = GetDescriptionLabel();
			if (label != null) {
				xDescriptionSetMethod(label);
			}
		}
	}

	/// <summary>The member under the cursor is the one the action goes to (written into the result).</summary>
	public void ActiveItemCharcter()
	{
		if (result != null) {
			result.TargetGroupId = GROUP_ID.HEROES;
			result.TargetGroupListId = (short)indexData.selectIndex;
		}
	}

	/// <summary>A second tap on the chosen member decides it.</summary>
	public void TwiceTapCharcter()
	{
		if (!shown || !iconEnabled[indexData.selectIndex]) {
			return;
		}
		ActiveItemCharcter();
		if (decideMethod != null) {
			decideMethod();
		}
	}

	/// <summary>Index in the prefab's tween list of the tween that slides the party panel in and out.</summary>
	protected const int PartySelectTweenPosIndex = 0;

	protected PrefabTag PrefabTag
	{
		get { return prefabTag; }
	}

	/// <summary>
	/// Writes each member's line for the action being chosen (name with what the action changes,
	/// and the value now and at most) into the first two labels of the member's panel.
	/// </summary>
	protected void ResetDisplay()
	{
		if (prefabChildTag == null || iPartySelect == null) {
			return;
		}
		ACTION_DATA data = btl_act.bactGetActionData(actionId);
		PartySelectDisplayPattern pattern = new PartySelectDisplayPattern();
		pattern.SetDisplayPattern(data != null ? data.effectType : default(ACTION_EFFECT_E), actionId);
		for (int i = 0; i < PARTY_MAX && i < prefabChildTag.Length; i++) {
			UILabel[] labels = prefabChildTag[i].textList;
			pattern.SetLabel(actionId, i, GUIUtility.GetUnitIDByOrder(i), labels[0], labels[1], iPartySelect);
		}
	}

	/// <summary>Empties the members' action lines written by ResetDisplay.</summary>
	protected void ClearActionDisp()
	{
		if (prefabChildTag == null) {
			return;
		}
		for (int i = 0; i < PARTY_MAX && i < prefabChildTag.Length; i++) {
			UILabel[] labels = prefabChildTag[i].textList;
			labels[0].text = string.Empty;
			labels[1].text = string.Empty;
		}
	}

	public static void SetColorFromOutside(bool dark, float rate, ColorChanger changer)
	{
		outsideColorChanger = changer;
		outsideDarkness = dark ? rate : 0.0f;
		if (changer == null) {
			return;
		}
		if (dark) {
			changer.ChangeBrightnessAutoSearch(rate, false);
		} else {
			changer.Revert();
		}
	}

	public static void UnsetColorFromOutside()
	{
		if (outsideColorChanger != null) {
			outsideColorChanger.Revert();
		}
		outsideColorChanger = null;
		outsideDarkness = 0.0f;
	}
}
