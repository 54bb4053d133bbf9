/*
 * Coordinates the map manager and the character models. Init registers the static instance and
 * clears the build records. LoadUpdate and PostUpdate pass each frame to the map first and then to
 * the characters. Exit runs the map's exit before clearing the instance. Each controller built or
 * cloned here keeps a build record, so its per-frame updates run until RemoveList takes it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMain
{
	public static UnityMain instance = null;
	public UnityMapManager mapManager = new UnityMapManager();
	public static bool LandingTrigger = false;

	List<UnityCharacter.BuildData> chrBuildDatas = new List<UnityCharacter.BuildData>();

	public UnityMain() {}

	public void Init()
	{
		instance = this;
		CharaInit();
        mapManager.Init();
	}
	public IEnumerator Exit()
	{
		IEnumerator it = mapManager.Exit ();
		// Each step of the map's exit takes one frame, and the values it yields are not passed on.
		while( it.MoveNext() ) {
			yield return null;
		}
		instance = null;
	}
	public void LoadUpdate()
	{
		mapManager.LoadUpdate();
		CharaLoadUpdate();
	}
    public void PostUpdate()
	{
        mapManager.PostUpdate();
		CharaPostUpdate();

        MessageWindowUtility.Update();
		// Cleared after all post-updates, so a value set earlier in the frame is seen by
		// everything that runs before this point.
		LandingTrigger = false;
	}

	void CharaInit()
	{
		chrBuildDatas.Clear();
		chrBuildDatas.TrimExcess();
	}
	void CharaLoadUpdate()
	{
		// Records that are loading or running get BuildUpdate, while only running ones get
		// PostUpdate.
		foreach(UnityCharacter.BuildData bd in chrBuildDatas){
			switch( bd.state ) {
			case UnityCharacter.BuildData.State.Loading:
			case UnityCharacter.BuildData.State.Update:
				bd.controller.BuildUpdate();
				break;
			}
		}
	}
	void CharaPostUpdate()
	{
		foreach(UnityCharacter.BuildData bd in chrBuildDatas){
			switch( bd.state ) {
			case UnityCharacter.BuildData.State.Update:
                bd.controller.PostUpdate();
			break;
			}
		}
	}
	public UnityCharacter CharaModelLoadModel( CCharacter chara, LoadChrInfo info )
	{
		// A controller is built and registered only once per character. Later calls reuse it and
		// load only what the info's flags ask for.
		if ( !chara.unityCharacter ) {
			UnityCharacter.BuildData bd = UnityCharacter.Build( info, main.instance.transform, chara );
			chrBuildDatas.Add(bd);
			chara.unityCharacter = bd.controller;
		}
		if ( info.unity.IsFlag( LoadChrInfo.Unity.Flag.Model ) ) {
			chara.unityCharacter.LoadBody( info );
		}
		return chara.unityCharacter;
	}
	public UnityCharacter CharaMotionLoadModel( CCharacter chara, LoadChrInfo info, int data_id )
	{
		if ( !chara.unityCharacter ) {
			UnityCharacter.BuildData bd = UnityCharacter.Build( info, main.instance.transform, chara );
			chrBuildDatas.Add(bd);
			chara.unityCharacter = bd.controller;
		}

		if ( info.unity.IsFlag( LoadChrInfo.Unity.Flag.Motion ) ) {
			if ( info.unity.GetMotionCount() > 0 ) {
                chara.unityCharacter.LoadAddMotion(info, data_id);
			}
		}
		return chara.unityCharacter;
	}
	public UnityCharacter CharaClone( CCharacter dest_chr, CCharacter src_chr )
	{
		// The source character must already have a controller.
		UnityCharacter.BuildData bd = src_chr.unityCharacter.Clone( dest_chr, src_chr, main.instance.transform );
		chrBuildDatas.Add(bd);
		return bd.controller;
	}
	public void RemoveList( ref UnityCharacter.BuildData data )
	{
		if ( data == null ) {
			return;
		}
		chrBuildDatas.Remove(data);
		data.Reset();
		// Clears the caller's own variable through ref. A null record is ignored.
		data = null;
	}
}
