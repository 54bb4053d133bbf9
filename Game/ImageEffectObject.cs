/*
 * Base type for one step in the manager's effect chain. It carries the enabled flag and the sort
 * priority the manager reads.
 */
using UnityEngine;

public abstract class ImageEffectObject
{
	public ImageEffectObject()
	{
		this.enable = false;
		this.priority = eIMAGE_EFF_PRI.PRI_DEFAULT;
	}

	public bool enable { get; protected set; }
	public eIMAGE_EFF_PRI priority { get; set; }

	public virtual void Enable(bool b)
	{
		this.enable = b;
	}

	public virtual void Release()
	{

	}

	/// <summary>
	/// Must write a full image to destination, because the manager swaps buffers after each enabled
	/// effect and feeds the output to the next one.
	/// </summary>
	public abstract void RenderImage( RenderTexture source, RenderTexture destination);
}
