/// <summary>
/// Called with the current page and the page count when a list changes page.
/// </summary>
public delegate void ResetWhenChangePageDelegate(int current, int num);
