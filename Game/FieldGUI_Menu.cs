/*
 * Callback shapes for menu paging (current and num) and for closing the menu.
 */
using UnityEngine;

public delegate void DelegatePageNum(int current, int num);

public delegate void FieldGUIMenuPressCloseDelegate();
