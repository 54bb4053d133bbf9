/*
 * Clones the prefab under objectToLink, then calls the base Create, which names the clone and so
 * needs it set first.
 */
using System;
using UnityEngine;

public class MakePanelManagerForWindow : MakePanelManager
{
	public GameObject prefab;

	protected MakePanelManagerForWindow()
	{
	}

	public override void Create()
	{
		this.objectLinked = (GameObject)UnityEngine.Object.Instantiate(this.prefab);
		this.objectLinked.transform.parent = this.objectToLink.transform;
		base.Create();
	}
}
