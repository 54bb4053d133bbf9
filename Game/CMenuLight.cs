/*
 * Load builds a CMap on the given stack, fills it from the lighting data when there is any, and
 * sets its time to 15. UpdateLight sends that map's lighting for the current time to the scene.
 * Then it reads the current directional lights and ambient, adjusts them with GetCharaLightingDq
 * and writes them back. Until Load has created the map, SetTime and UpdateLight do nothing.
 */
using UnityEngine;

public class CMenuLight : CppClass
{
	public void Load(mgCStack stack, BytePtr dat, int dat_size)
	{
		this.pLightMap = mg_memory.NEW<CMap>(stack);
		this.pLightMap.Initialize();
		if (dat)
		{
			this.pLightMap.LoadMapInfo(dat, dat_size, stack);
		}
		this.SetTime(15f);
	}

	public void SetTime(float time)
	{
		if (!this.pLightMap)
		{
			return;
		}
		this.pLightMap.SetNowTime(time);
	}

	public void UpdateLight()
	{
		if (!this.pLightMap)
		{
			return;
		}
		CMapLightingInfo cmapLightingInfo = new CMapLightingInfo();
		this.pLightMap.GetLightInfo(ref cmapLightingInfo);
		dq_scene.scene_update_mapinfo(cmapLightingInfo);
		DirLight[] array = new DirLight[4];
		mglib.mgGetLight(ref array);
		Color color = mglib.mgGetAmbient();
		xscene.GetCharaLightingDq(ref array, ref color, 0);
		mglib.mgSetLight(array);
		mglib.mgSetAmbient(color);
	}

	public void Initialize()
	{
		this.pLightMap = null;
	}

	public CMap pLightMap;
}
