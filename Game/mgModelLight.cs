/*
 * Holds fog and lighting settings: mgFogParam is a plain fog record, and mgLightInfo keeps an
 * ambient color, four directional lights and two more colors on a 0-255 scale, which
 * GetUnityLightColor converts to Unity's 0-1 colors.
 */
using System;
using UnityEngine;

public class mgFogParam : CppClass
{
    public float fog_near;            // フォグ開始距離
    public float fog_far;             // フォグ最大距離
    public Color fogcolor;        // フォグ色
    public float fog_min;
    public float fog_max;

	/// シャローコピー
	public mgFogParam ShallowCopy(){ return (mgFogParam) this.MemberwiseClone();}
    public mgFogParam()
    {
        fog_max = fog_min = 0.0f;
    }
}

//=========================================================//
//ゲームで使うライトの情報セット
//=========================================================//
[System.Serializable]
public class mgLightInfo : CppClass
{
	public Color ambient;	// 環境光の色
	/// <summary>
	/// Fixed at four; the indexed accessors reject numbers outside 0-3.
	/// </summary>
	public DirLight[] dirlight = new DirLight[4]; //方向ラベル（平行光）
	public Color	loff_col;		//物が影で被る時の色
	public Color	env_col;		//環境光マッピングの色

	public mgLightInfo(){ Init();}

    public void SetDirLight(DirLight[] light)
    {
        Conversion.memcpy<DirLight>( dirlight, light );
    }

    public void SetDirLight( int no, DirLight light )
    {
		if( no < 0 || no >= 4 ){
			return;
		}
        dirlight[no] = light;
    }

    public void GetDirLight(int no, out DirLight light)
    {
		if( no < 0 || no >= 4 ){
			// Out of range gives a fresh DirLight instead of an error.
			light = new DirLight();
			return;
		}
        light = dirlight[no];
    }

    public void GetDirLight(ref DirLight[] light )
    {
		Conversion.memcpy<DirLight>( light, dirlight );
	}
    public void SetAmbient(Color	amb)
	{
		ambient = amb;
	}
    public Color	GetAmbient()
	{
		return ambient;
    }
    public void SetEnvColor(Color env)
    {
    	env_col = env;
    }
    public Color GetEnvColor()
    {
    	return env_col;
    }
    public void SetLoffColor(Color loff)
    {
    	loff_col = loff;
    }
    public Color GetLoffColor()
    {
    	return loff_col;
    }
    
    //表示用の値は０－２５５の整数
    public void InitLightInfo()
    {
   	    // 128 is the middle of the 0-255 scale and becomes 1.0 in GetUnityLightColor.
   	    loff_col.r = loff_col.g = loff_col.b = loff_col.a = 128f;
   	    env_col   = loff_col;
    }
    public void Init()
    {
		InitLightInfo();
	}
	public void CopyFrom(mgLightInfo src)
	{
		ambient = src.ambient;
		for (int i = 0; i < 4; i++) dirlight[i] = src.dirlight[i];
		loff_col = src.loff_col;
		env_col  = src.env_col;
	}


	public struct UnityLightColor
	{
		public Color ambient;		// 環境光の色
		public Color env_col;		//環境光マッピングの色
		public Color loff_col;		//物が影で被る時の色

	    // aplha値だけセットする
	    public void SetAlpha(float alpha)
	    {
	    	ambient.a = alpha;
	    	env_col.a = alpha;
	    	loff_col.a = alpha;
	    }
	}

	public UnityLightColor GetUnityLightColor()
    {
		//unity側のライトはゆるくないとあたりすぎてやだ
		//ライトを加味した色入れ
		Color c = dirlight[0].color;
		
		UnityLightColor ret = new UnityLightColor();
		// 0.0078125 is 1/128, so 128 becomes 1.0; ambient also adds light 0's color and is damped
		// by 0.7, e.g. 64 plus 64 per channel gives 0.7. Alpha is scaled too, which
		// UnityLightColor.SetAlpha can overwrite.
		ret.ambient = (c + ambient) * 0.0078125f * 0.7f;
		ret.env_col = env_col * 0.0078125f;
		ret.loff_col = loff_col * 0.0078125f;
		return ret;
    }
}
