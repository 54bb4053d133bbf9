/*
 * Base for panel builders: a subclass must set objectLinked before calling Create, which then
 * names it from the index and name.
 */
using UnityEngine;

public class MakeBasePanel : MonoBehaviour
{
	public GameObject objectToLink;

	protected GameObject objectLinked;

	public int panelIndex = -1;

	public string panelName = "NONAME";

	protected MakeBasePanel()
	{
	}

	public virtual void Create()
	{
		// With panelIndex 3 and panelName "Menu" this gives "P3_Menu"; the defaults give
		// "P-1_NONAME".
		this.objectLinked.name = "P" + this.panelIndex.ToString() + "_" + this.panelName;
	}

	public virtual GameObject GetObjectLinked()
	{
		return this.objectLinked;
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
