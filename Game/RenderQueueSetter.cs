/*
 * Shifts listed materials' render queues by relative offsets at Start and can then deactivate its
 * own GameObject.
 */
using UnityEngine;

public class RenderQueueSetter : MonoBehaviour
{
	public OffsetList[] offsets;
	public bool to_disable_after_set;

	[System.Serializable]
	public class OffsetList
	{
		public Material material;
		public int offset;

		public OffsetList(Material material, int offset)
		{
			this.material = material;
			this.offset = offset;
		}
	}

	void Start()
	{	
		// マテリアルのqueueを変更
		if(offsets != null) {
			foreach(var data in this.offsets) {
				if(data.material) {
					// Adds to the current value, so two setters on the same material add both
					// offsets; for example 3000 + 10 gives 3010.
					data.material.renderQueue += data.offset;
				}
			}
		}

		// 動作を終了させる
		if(this.to_disable_after_set) {
			// Deactivating after applying the offsets makes the change happen only once for this
			// object.
			this.gameObject.SetActive(false);
		}
	}
} 
