using UnityEngine;

/// <summary>
/// dq_main.MoveRecorder: the trail of positions the main character walked, newest last; party
/// followers read it.
/// </summary>
public class CMoveRecorder : CppClass
{
	public const int RECORD_MAX = 64;

	private Vector3[]	pos = new Vector3[RECORD_MAX];
	private int			top;
	private int			num;

	public void Initialize()
	{
		top = 0;
		num = 0;
	}

	public void SetStackPos(Vector3 p)
	{
		// A position equal to the last one is not stored again.
		if (num > 0 && pos[(top + RECORD_MAX - 1) % RECORD_MAX] == p) {
			return;
		}
		pos[top] = p;
		top = (top + 1) % RECORD_MAX;
		if (num < RECORD_MAX) {
			num++;
		}
	}

	public int GetNum()
	{
		return num;
	}

	/// <summary>
	/// back 0 is the newest position.
	/// </summary>
	public Vector3 GetStackPos(int back)
	{
		if (num == 0) {
			return Vector3.zero;
		}
		if (back >= num) {
			back = num - 1;
		}
		return pos[(top + RECORD_MAX - 1 - back) % RECORD_MAX];
	}
}
