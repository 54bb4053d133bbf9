/*
 * Keeps a static list of temporary local rotation and position overrides for Unity transforms.
 * Regist records one override per transform. Apply saves each transform's current local values and
 * writes the overrides in their place. Reset writes the saved values back and empties the list, so
 * each use runs Regist, then Apply, then Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public static class turn_head
{
	/// <summary>
	/// Default frame name that CTurnHead looks up on a target character.
	/// </summary>
	public const string TURN_HEAD_1 = "C3";
	public const string TURN_HEAD_2 = "C2";

	public class NODE_ROTATION
	{
		public Transform  node = null;
		public Quaternion rot;
		public Vector3    pos;
		public bool       p_flg;
		public bool       c_flg;
		public Quaternion pre_rot;
		public Vector3    pre_pos;
	}
 
	private static List<turn_head.NODE_ROTATION> nodeRotList;


	//-----------------------------------------------------
	static turn_head(){
		nodeRotList = new List<turn_head.NODE_ROTATION>();
	}
 
	//-----------------------------------------------------
	public static void Regist( Transform n, Quaternion r, Vector3 p, bool pf = false ){
		turn_head.NODE_ROTATION node_info = null;
		// One entry per transform: registering the same transform again overwrites its values, so
		// the last call wins.
		for( int i = 0; i < nodeRotList.Count; i++ ){
			if( nodeRotList[i].node == n ){
				node_info = nodeRotList[i];
				break;
			}
		}
		if( node_info == null ){
			node_info = new turn_head.NODE_ROTATION();
			nodeRotList.Add( node_info );
		}
 
		node_info.node = n;
		node_info.rot = r;
		node_info.pos = p;
		node_info.p_flg = pf;
	}
 
 
	//-----------------------------------------------------
	public static void Apply(){		// なにかの前に呼んでください
		if( nodeRotList.Count > 0 ){
			for( int i = 0; i < nodeRotList.Count; i++ ){
				// Entries whose transform is null or destroyed are skipped.
				if( nodeRotList[i].node == null ) continue;
				nodeRotList[i].pre_rot = nodeRotList[i].node.localRotation;
				nodeRotList[i].node.localRotation = nodeRotList[i].rot;
					// Position is saved and replaced only when p_flg was set at registration.
					if( nodeRotList[i].p_flg ){
						nodeRotList[i].pre_pos = nodeRotList[i].node.localPosition;
						nodeRotList[i].node.localPosition = nodeRotList[i].pos;
					}
			}
		}
	}
 
 
	//-----------------------------------------------------
	public static void Reset(){		// なにかの後に呼んでください
		if( nodeRotList.Count > 0 ){
			for( int i = 0; i < nodeRotList.Count; i++ ){
				if( nodeRotList[i].node == null ) continue;
				nodeRotList[i].node.localRotation = nodeRotList[i].pre_rot;
				if( nodeRotList[i].p_flg )
					nodeRotList[i].node.localPosition = nodeRotList[i].pre_pos;
			}
			// Clearing makes the overrides one-shot; they must be registered again before the next
			// Apply.
			nodeRotList.Clear();
			nodeRotList.TrimExcess();
		}
	}
 
}
