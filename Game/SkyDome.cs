/*
 * Keeps the sky dome centred on followTarget through an updater registered at SKY priority with
 * LatestUpdateEngine in Start and removed in OnDestroy. It copies the target position and, unless
 * a SkyFlagFreeY component is present, pins Y to zero.
 */
using UnityEngine;

/// SkyDome Component
public class SkyDome : MonoBehaviour {

	/// target to follow
	public Transform followTarget = null;
	
	private LatestUpdateEngine.DelegateUpdater	late_updater{get;set;}

	/// Y Float active
	public bool yFree{get;set;}

	void Start()
	{
		late_updater = new LatestUpdateEngine.DelegateUpdater();
		
		late_updater.m_update = ChangePosition;
		
		LatestUpdateEngine.AddUpdater(LatestUpdateEngine.PRIORITY.SKY, late_updater);

		yFree = GetComponent<SkyFlagFreeY>() != null;
	}
	
	
	
	private void OnDestroy()
	{
		if (late_updater != null)
		{
			LatestUpdateEngine.RemoveUpdater(late_updater);
		}
	}
	
	
	private void ChangePosition()
	{
		
			
			if( followTarget )
			{
				Vector3	p = followTarget.position;
				
				if( yFree == false )
				{
					p.y = 0.0f;
				}
				
				this.transform.position = p;
			}
		
	}
	
	
	/// <summary>
	/// Adapter with the updater parameter that forwards to the parameterless version and ignores
	/// its argument.
	/// </summary>
	private void ChangePosition(LatestUpdateEngine.DelegateUpdater updater)
	{
		ChangePosition();
	}
}
