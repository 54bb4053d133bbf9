/*
 * Pairs a rectangle with two flags and a map-parts list; Initialize clears both flags and drops
 * the list.
 */
using UnityEngine;

public class CDrawRectParts : CppClass {
  public mgVu0FBOX rect;
  public bool flag;
  public bool draw_flag;
  public CList<CMapParts> list;
	
  public CDrawRectParts()
  {
  
    Initialize();
    
  }
  public void Initialize()
  {
  flag = draw_flag = false;
  list = null;
  }
}
