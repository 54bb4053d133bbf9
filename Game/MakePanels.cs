/*
 * Assembles a UI hierarchy at Start from inspector settings: a manager object, panels parented
 * under it, and optional contents parented under each panel. Each setting names a builder prefab.
 * The builder is cloned, configured and asked to create the real object, and then the builder
 * clone is destroyed, leaving only what it created.
 */
using System;
using UnityEngine;

[Serializable]
public class PanelSetting
{
	public int index;

	public string name;

	public GameObject basePanel;

	public GameObject contents;
}

[Serializable]
public class PanelManagerSetting
{
	public GameObject toLink;

	public string name;

	public GameObject manager;
}

public class MakePanels : MonoBehaviour
{
	public PanelManagerSetting panelManagerSetting = new PanelManagerSetting();

	public PanelSetting[] panelSetting = new PanelSetting[0];

	public void Create()
	{
		// Without a manager builder nothing is built, since every panel needs the manager's object
		// as its parent.
		if (this.panelManagerSetting.manager == null)
		{
			return;
		}
		GameObject managerObject = (GameObject)UnityEngine.Object.Instantiate(this.panelManagerSetting.manager);
		// The builder prefab must carry a MakePanelManager or subclass component, or the next line
		// throws on null.
		MakePanelManager managerMaker = managerObject.GetComponent<MakePanelManager>();
		managerMaker.objectToLink = this.panelManagerSetting.toLink;
		managerMaker.managerName = this.panelManagerSetting.name;
		managerMaker.Create();
		for (int i = 0; i < this.panelSetting.Length; i++)
		{
			// Entries with no base panel are skipped, and so are their contents.
			if (!(this.panelSetting[i].basePanel == null))
			{
				GameObject panelObject = (GameObject)UnityEngine.Object.Instantiate(this.panelSetting[i].basePanel);
				MakeBasePanel panelMaker = panelObject.GetComponent<MakeBasePanel>();
				// GetObjectLinked is valid here only because the manager's Create has already run.
				panelMaker.objectToLink = managerMaker.GetObjectLinked();
				panelMaker.panelIndex = this.panelSetting[i].index;
				panelMaker.panelName = this.panelSetting[i].name;
				panelMaker.Create();
				if (!(this.panelSetting[i].contents == null))
				{
					GameObject contentsObject = (GameObject)UnityEngine.Object.Instantiate(this.panelSetting[i].contents);
					MakePanelContents contentsMaker = contentsObject.GetComponent<MakePanelContents>();
					contentsMaker.objectToLink = panelMaker.GetObjectLinked();
					contentsMaker.Create();
					// Destroy is deferred to the end of the frame and removes only the builder
					// clone; the objects it parented elsewhere remain.
					UnityEngine.Object.Destroy(contentsObject);
				}
				UnityEngine.Object.Destroy(panelObject);
			}
		}
		UnityEngine.Object.Destroy(managerObject);
	}

	private void Awake()
	{
	}

	private void Start()
	{
		this.Create();
	}

	private void Update()
	{
	}
}
