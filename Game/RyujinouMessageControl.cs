/// <summary>
/// Special selector that opens the field's three-choice overlay in RyujinohPresent mode and returns
/// the overlay's shared selection index.
/// </summary>
public class RyujinouMessageControl : SPSelectorMessageControl {

	public RyujinouMessageControl(IMessageControl beforeCtrl)
		: base(beforeCtrl) {
	}

	public override void Open(string[] msgs, CMessage owner) {
		base.Open(msgs, owner);
		FieldGUIManager.Get().OpenSelect3over(iSelect3overWindow.eSelectMode.RyujinohPresent, msgs);
	}

	public override int GetSelectIndex() {
		return iSelect3overUI.mnSelectIndex;
	}
}
