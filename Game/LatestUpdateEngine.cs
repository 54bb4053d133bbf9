using System.Collections.Generic;

/// <summary>
/// Updates that must run after everything else in a frame (sky following the camera...), in
/// order of priority, then of entry.
/// </summary>
public static class LatestUpdateEngine
{
	public enum PRIORITY
	{
		DEFAULT = 0,
		SKY,
	}

	/// <summary>One registered update; m_update gets the updater itself.</summary>
	public class DelegateUpdater
	{
		public delegate void UpdateFunc(DelegateUpdater updater);

		public UpdateFunc	m_update;
		public PRIORITY		priority;
	}

	private static List<DelegateUpdater> updaters = new List<DelegateUpdater>();

	public static void AddUpdater(PRIORITY priority, DelegateUpdater updater)
	{
		if (updater == null || updaters.Contains(updater)) {
			return;
		}
		updater.priority = priority;
		int i = 0;
		while (i < updaters.Count && updaters[i].priority <= priority) {
			i++;
		}
		updaters.Insert(i, updater);
	}

	public static void RemoveUpdater(DelegateUpdater updater)
	{
		updaters.Remove(updater);
	}

	/// <summary>Runs every registered update once (end of frame).</summary>
	public static void LateUpdate()
	{
		DelegateUpdater[] list = updaters.ToArray();
		foreach (DelegateUpdater u in list) {
			if (u.m_update != null) {
				u.m_update(u);
			}
		}
	}
}
