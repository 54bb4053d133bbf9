/// <summary>
/// dq_main.EvBoot: the queue of boot tasks raised during a frame (events to start, functions to
/// run); the main loop takes them in order of entry.
/// </summary>
public class CMainBootTask : CppClass
{
	public const int BOOTTASK_MAX = 16;

	private MAINCHECK_BOOTTASK[]	task = new MAINCHECK_BOOTTASK[BOOTTASK_MAX];
	private int						count;

	public CMainBootTask()
	{
		for (int i = 0; i < BOOTTASK_MAX; i++) {
			task[i] = new MAINCHECK_BOOTTASK();
		}
		Initialize();
	}

	public void Initialize()
	{
		for (int i = 0; i < BOOTTASK_MAX; i++) {
			task[i].Initialize();
		}
		count = 0;
	}

	/// <summary>
	/// Adds a copy of bt; a task equal to one already waiting, or one past the last slot, is
	/// dropped. Returns false when it was not added.
	/// </summary>
	public bool SetBootTask(MAINCHECK_BOOTTASK bt)
	{
		for (int i = 0; i < count; i++) {
			if (task[i].EventEqual(bt)) {
				return false;
			}
		}
		if (count >= BOOTTASK_MAX) {
			return false;
		}
		task[count].CopyFrom(bt);
		count++;
		return true;
	}

	public bool SetBootTask(int type, int main_val)
	{
		MAINCHECK_BOOTTASK bt = new MAINCHECK_BOOTTASK();
		bt.type = (sbyte)type;
		bt.main_val = main_val;
		return SetBootTask(bt);
	}

	public bool SetBootTask(AcceptFlag flag, AcceptResult result)
	{
		return SetBootTask((int)flag, (int)result);
	}

	public int CountTask()
	{
		return count;
	}

	public bool CheckSameTask(int type, int main_val)
	{
		for (int i = 0; i < count; i++) {
			if (task[i].type == type && task[i].main_val == main_val) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Takes the oldest task into dst and moves the rest up. False when the queue is empty.
	/// </summary>
	public bool PopTask(MAINCHECK_BOOTTASK dst)
	{
		if (count <= 0) {
			return false;
		}
		dst.CopyFrom(task[0]);
		for (int i = 1; i < count; i++) {
			task[i - 1].CopyFrom(task[i]);
		}
		count--;
		task[count].Initialize();
		return true;
	}
}
