// ボタンタイプの決定
public delegate DecideButtonStyle GetButtonStyleDelegate(int playerindex, UIAreaItemPanelUtility panelutility);
