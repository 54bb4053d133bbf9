/// <summary>
/// Called when the small field message is confirmed.
/// </summary>
public delegate void SmallMessagePressOKDelegate();
