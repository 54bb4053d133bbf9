/*
 * Base for manager builders: a subclass sets objectLinked, then Create renames it to managerName
 * so later panels can attach under it.
 */
using UnityEngine;

public class MakePanelManager : MonoBehaviour
{
	public GameObject objectToLink;

	protected GameObject objectLinked;

	public string managerName = "NONONEMan";

	protected MakePanelManager()
	{
	}

	public virtual void Create()
	{
		this.objectLinked.name = this.managerName;
	}

	public virtual GameObject GetObjectLinked()
	{
		// Stays null until a subclass's Create has run.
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
