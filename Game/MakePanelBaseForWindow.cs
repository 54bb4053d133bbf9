/*
 * Builds a panel by cloning a prefab under objectToLink, then lets the base class name the clone.
 */
using System;
using UnityEngine;

public class MakePanelBaseForWindow : MakeBasePanel
{
	public GameObject prefab;

	private MakePanelBaseForWindow()
	{
	}

	public override void Create()
	{
		this.objectLinked = (GameObject)UnityEngine.Object.Instantiate(this.prefab);
		this.objectLinked.transform.parent = this.objectToLink.transform;
		// The base call reads objectLinked, so it must come after the instantiation.
		base.Create();
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
