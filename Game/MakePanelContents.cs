/*
 * Base for content builders; Create does nothing and GetObjectLinked returns null unless a
 * subclass overrides both.
 */
using UnityEngine;

public class MakePanelContents : MonoBehaviour
{
	public GameObject objectToLink;

	protected MakePanelContents()
	{
	}

	public virtual void Create()
	{
	}

	public virtual GameObject GetObjectLinked()
	{
		return null;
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
