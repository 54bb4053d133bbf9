/// <summary>
/// Special selector that resets the shared overlay index to -1, opens the three-choice overlay in
/// Select3 mode, and returns that index.
/// </summary>
public class Select3MessageControl : SPSelectorMessageControl {

	public Select3MessageControl(IMessageControl beforeCtrl)
		: base(beforeCtrl) {
	}

	public override void Open(string[] msgs, CMessage owner) {
		base.Open(msgs, owner);

		iSelect3overUI.mnSelectIndex	= -1;	//	誰からも参照されないように-1入れとく

		FieldGUIManager.Get().OpenSelect3over(iSelect3overWindow.eSelectMode.Select3, msgs);
	}

	public override int GetSelectIndex() {
		return iSelect3overUI.mnSelectIndex;
	}
}
