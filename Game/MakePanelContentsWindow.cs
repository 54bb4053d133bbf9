/*
 * Builds panel contents by cloning a prefab and parenting the clone under objectToLink, without
 * renaming it.
 */
using System;
using UnityEngine;

public class MakePanelContentsWindow : MakePanelContents
{
	public GameObject prefab;

	/// <summary>
	/// The base class has no such field; GetObjectLinked returns this value once Create has run.
	/// </summary>
	private GameObject objectLinked;

	protected MakePanelContentsWindow()
	{
	}

	public override void Create()
	{
		this.objectLinked = (GameObject)UnityEngine.Object.Instantiate(this.prefab);
		this.objectLinked.transform.parent = this.objectToLink.transform;
	}

	public override GameObject GetObjectLinked()
	{
		return this.objectLinked;
	}
}
