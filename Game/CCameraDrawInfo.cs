/*
 * Holds a group number and a control value for camera drawing; Initialize resets them to -1 and 0.
 */
using UnityEngine;

public class CCameraDrawInfo : CppClass {
public int group_no;
public int ctrl;
public CCameraDrawInfo()
{
  Initialize();
}
public void Initialize() {
    ctrl = 0;
    group_no = -1;
}
}
