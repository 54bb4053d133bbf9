/*
 * Assigns fixed render queue values to listed materials when the object starts. It also offers an
 * inspector toggle that sorts the list outside play mode.
 */
using UnityEngine;

public class RenderQueueChanger : MonoBehaviour
{
	public bool settingsSortButton;
	public Setting[] queueSettings;

	[System.Serializable]
	public class Setting : System.IComparable
	{
		public Material material;
		public int queue;

		public int CompareTo(object obj) {
			// Entries without a material sort last. The rest are ordered by ascending queue, then
			// by material name, so queue 3000 comes before 3100.
			if(material==null) return ((((Setting)obj).material==null ? 0 : 1));
			if(((Setting)obj).material==null) return -1;
			if(queue < ((Setting)obj).queue) return -1;
			if(queue > ((Setting)obj).queue) return 1;
			return System.String.Compare(material.name, ((Setting)obj).material.name);
		}
	}
	void Start ()
	{
		foreach(Setting setting in queueSettings) {
			if(setting.material != null) setting.material.renderQueue = setting.queue;
		}
	}

	void Update()
	{
		if(!Application.isPlaying && queueSettings != null && settingsSortButton == true)
		{
			// ソートボタン
			System.Array.Sort(queueSettings);
			// Clearing the flag makes the toggle act like a one-shot button.
			settingsSortButton = false;
		}
	}
}
