/*
 * Hit-tests a press point against a fixed box around this object; Enable, set true in Awake, can
 * turn the test off.
 */
using UnityEngine;

public class AlchemyPotCandidateCollision : MonoBehaviour
{
	private float top;

	private float bottom;

	private float left;

	private float right;

	public bool Enable
	{
		get;
		set;
	}

	public void Awake()
	{
		this.Enable = true;
	}

	public bool IsPress(Vector2 press_pos)
	{
		if (!this.Enable)
		{
			return false;
		}
		// The box is 480 by 185 centred on the position, edges inclusive: centre (0,0) spans x
		// from -240 to 240 and y from -92.5 to 92.5.
		Vector2 vector = base.gameObject.transform.position;
		this.left = vector.x - 240f;
		this.top = vector.y - 92.5f;
		this.right = this.left + 480f;
		this.bottom = this.top + 185f;
		bool result = true;
		result &= (press_pos.x >= this.left);
		result &= (press_pos.y >= this.top);
		result &= (press_pos.x <= this.right);
		return result & press_pos.y <= this.bottom;
	}
}
