/*
 * Plain data holders: StaffRollScrollData is one parsed line of the scrolling section, with its
 * font kind and wait time, and StaffRollFadeData is one title, job and staff group shown by
 * fading.
 */
using UnityEngine;

public class StaffRollScrollData
{
    public enum FontType
    {
        None,
        Wait,
        Title,
        Job,
        Staff
    }

    public string text { get; set; }
    public FontType fontType { get; set; }
    public float waitTime { get; set; }
    public bool isDisplay { get; set; }
    public Transform parent { get; set; }
    public float positionY { get; set; }
    public int pageIndex { get; set; }
}

public class StaffRollFadeData
{
    public string title { get; set; }
    public string job { get; set; }
    public string staff { get; set; }
    public float waitTime { get; set; }
    public bool isDisplay { get; set; }
}
