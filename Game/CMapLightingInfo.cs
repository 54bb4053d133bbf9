/*
 * Holds one lighting set: two background colors, four directional lights, ambient and environment
 * colors and fog settings; CopyFrom copies each field, with a shallow copy of the fog parameters.
 */
using UnityEngine;

public class CMapLightingInfo : CppClass {

  public UnityEngine.Color bg_color;
  public UnityEngine.Color bg_color2;
  public DirLight[] dirlight = new DirLight[4];
  public UnityEngine.Color ambient;
  public UnityEngine.Color env_col;
  public bool fog_flag;
  public mgFogParam fog_param = new mgFogParam();
  public CMapLightingInfo(){
    Initialize();
  }
  public void Initialize()
  {
    fog_flag = false;
    // A negative red marks env_col as unset, and LIGHT_SET_END then derives it from the ambient
    // color and the first light.
    env_col.r = -1f;
  }
  public void CopyFrom(CMapLightingInfo src)
  {
    this.bg_color = src.bg_color;
    this.bg_color2 = src.bg_color2;
    for (int i = 0; i < dirlight.Length; i++)
      {
        dirlight[i] = src.dirlight[i];
      }
    this.ambient = src.ambient;
    this.env_col = src.env_col;
    this.fog_flag = src.fog_flag;
   
    this.fog_param = src.fog_param.ShallowCopy();
  }

} 
