/// <summary>
/// Builds a list into the page panels for a character (start index, character index, panels,
/// option) and reports how many pages it made.
/// </summary>
public delegate ListApplyResult ApplyListSetDelegate(int start, int charIndex, UIAreaItemPanelRadioButton[] pagePanels, int option);
