/*
 * Torch control record. CopyFrom copies the values and the scene_id contents into this instance's
 * own array, while stack stays shared by reference with src.
 */
using System;
using UnityEngine;

public class TORCH_CTRL_INFO : CppClass
{
	public int num;

	public int level;

	public int plight_id;

	public mgCStack stack;

	public int option;

	public int[] scene_id = new int[8];

	public TORCH_CTRL_INFO()
	{
		this.plight_id = -1;
	}

	public void CopyFrom(TORCH_CTRL_INFO src)
	{
		this.num = src.num;
		this.level = src.level;
		src.scene_id.CopyTo(this.scene_id, 0);
		this.plight_id = src.plight_id;
		this.stack = src.stack;
		this.option = src.option;
	}
}
