using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine side of a CCharacter: the GameObject holding its model, the motion that plays on it
/// (name, flags, time, speed), its touch collision and shadow object, and procedures to run after
/// the frame's animation (late update).
/// </summary>
public class UnityCharacter : MonoBehaviour
{
	/// <summary>Shader set of a map piece: normal or see-through (flag combination).</summary>
	public enum FCS
	{
		DEFAULT = 0,
		TRANS,
	}

	/// <summary>
	/// A character being built and then updated each frame by UnityMain.
	/// </summary>
	public class BuildData
	{
		public enum State
		{
			None = 0,
			Loading,
			Update,
		}

		public State			state = State.None;
		public UnityCharacter	controller;

		public void Reset()
		{
			if (controller != null) {
				controller.Remove(true);
			}
			controller = null;
			state = State.None;
		}
	}

	/// <summary>A procedure run once after the frame's animation.</summary>
	public abstract class LateUpdateProc
	{
		public abstract void Execute(UnityCharacter chara);
	}

	/// <summary>
	/// Puts the event camera on the character the camera sequence follows, after it moved this
	/// frame: the target is the character plus the offset, the eye is at angle/height/distance.
	/// </summary>
	public class CameraFollowFrameProc : LateUpdateProc
	{
		private CSceneCmrSeq seq;

		public CameraFollowFrameProc(CSceneCmrSeq s)
		{
			seq = s;
		}

		public override void Execute(UnityCharacter chara)
		{
			CCameraControl camera = mloop.GetMainScene().GetActiveCamera();
			if (!camera) {
				return;
			}
			Vector3 refer = chara.transform.position + seq.mSyncOfsRef;
			Vector3 pos = refer + new Vector3(Mathf.Sin(seq.mSyncAngle) * seq.mSyncDist, seq.mSyncHeight, Mathf.Cos(seq.mSyncAngle) * seq.mSyncDist);
			camera.SetPos(pos);
			camera.SetRef(refer);
		}
	}

	/// <summary>Adds a rotation to a node after the animation (wings, tails).</summary>
	public class NodeRotationProc : LateUpdateProc
	{
		private mgCFrame	frame;
		private Vector3		rot;

		public NodeRotationProc(mgCFrame f, Vector3 r)
		{
			frame = f;
			rot = r;
		}

		public override void Execute(UnityCharacter chara)
		{
			frame.SetAddRotation(rot);
		}
	}

	//------------------------------------------------------------------
	public string		filepath;
	public GameObject	modelObject;
	public Renderer[]	modelRenderers;
	public int			MainCharaID = -1;
	public MTN			playMotionType = MTN.PLAY;
	public float		nowMotionTime;

	private CCharacter	owner;
	private BuildData	buildData;
	private bool		ready;
	private string		motionName;
	private float		motionSpeed = 1.0f;
	private float		motionBlend;
	private SCN_TYPE	scnType;
	private GameObject	shadowObject;
	private bool		shadowActive;
	private bool		collisionEnable;
	private Vector3		collisionPos;
	private Vector3		collisionSize;
	private Dictionary<int, List<string>>	motions = new Dictionary<int, List<string>>();
	private List<LateUpdateProc>			lateProcs = new List<LateUpdateProc>();

	//==================================================================
	//	構築
	//==================================================================

	/// <summary>
	/// Makes the GameObject and controller for chara under parent; the model comes with LoadBody.
	/// </summary>
	public static BuildData Build(LoadChrInfo info, Transform parent, CCharacter chara)
	{
		string path = !info.pack ? null : info.pack.filepath;
		GameObject go = new GameObject(string.IsNullOrEmpty(path) ? "chara" : GetRelativePath(path));
		go.transform.parent = parent;
		BuildData bd = new BuildData();
		bd.controller = go.AddComponent<UnityCharacter>();
		bd.controller.owner = chara;
		bd.controller.filepath = path;
		bd.controller.buildData = bd;
		bd.state = BuildData.State.Loading;
		return bd;
	}

	/// <summary>
	/// A controller for dest showing the same model and motions as this one.
	/// </summary>
	public BuildData Clone(CCharacter dest_chr, CCharacter src_chr, Transform parent)
	{
		GameObject go = new GameObject(gameObject.name);
		go.transform.parent = parent;
		BuildData bd = new BuildData();
		UnityCharacter uc = go.AddComponent<UnityCharacter>();
		uc.owner = dest_chr;
		uc.filepath = filepath;
		if (modelObject != null) {
			uc.modelObject = (GameObject)UnityEngine.Object.Instantiate(modelObject);
			uc.modelObject.transform.parent = go.transform;
			uc.modelRenderers = uc.modelObject.GetComponentsInChildren<Renderer>();
		}
		foreach (KeyValuePair<int, List<string>> kv in motions) {
			uc.motions[kv.Key] = new List<string>(kv.Value);
		}
		uc.ready = ready;
		uc.buildData = bd;
		bd.controller = uc;
		bd.state = ready ? BuildData.State.Update : BuildData.State.Loading;
		return bd;
	}

	/// <summary>
	/// The part of a file path from the character folder on, lower case, without extension:
	/// "data/chara/C001PC.chr" gives "chara/c001pc".
	/// </summary>
	public static string GetRelativePath(string path)
	{
		if (string.IsNullOrEmpty(path)) {
			return path;
		}
		string p = path.Replace('\\', '/').ToLowerInvariant();
		int top = p.IndexOf("chara/");
		if (top > 0) {
			p = p.Substring(top);
		}
		int dot = p.LastIndexOf('.');
		if (dot > p.LastIndexOf('/')) {
			p = p.Substring(0, dot);
		}
		return p;
	}

	public void LoadBody(LoadChrInfo info)
	{
		string name = info.unity.GetModelName();
		if (modelObject == null) {
			// The model's prefab (its node tree: the frames the game looks up), else a blank placeholder.
			GameObject prefab = string.IsNullOrEmpty(name) ? null : Resources.Load<GameObject>(name);
			modelObject = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
			modelObject.name = string.IsNullOrEmpty(name) ? "model" : name;
			modelObject.transform.parent = transform;
		}
		modelRenderers = modelObject.GetComponentsInChildren<Renderer>();
		ready = true;
	}

	/// <summary>Registers the motions of info under data_id.</summary>
	public void LoadAddMotion(LoadChrInfo info, int data_id)
	{
		List<string> list;
		if (!motions.TryGetValue(data_id, out list)) {
			list = new List<string>();
			motions[data_id] = list;
		}
		for (int i = 0; i < info.unity.GetMotionCount(); i++) {
			string m = info.unity.GetMotionName(i);
			if (!list.Contains(m)) {
				list.Add(m);
			}
		}
	}

	public void RemoveMotion(int data_id, string name)
	{
		List<string> list;
		if (motions.TryGetValue(data_id, out list)) {
			list.Remove(name);
			if (name == motionName) {
				motionName = null;
			}
		}
	}

	public void DeleteExtMotionData(int data_id)
	{
		List<string> list;
		if (motions.TryGetValue(data_id, out list)) {
			if (motionName != null && list.Contains(motionName)) {
				motionName = null;
			}
			motions.Remove(data_id);
		}
	}

	/// <summary>
	/// Takes the object away; destroy also drops the GameObject.
	/// </summary>
	public void Remove(bool destroy)
	{
		lateProcs.Clear();
		motions.Clear();
		ready = false;
		owner = null;
		if (destroy && gameObject != null) {
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public bool IsReady()
	{
		return ready;
	}

	public bool IsActive()
	{
		return gameObject != null && gameObject.activeSelf;
	}

	public void SetScnType(SCN_TYPE type)
	{
		scnType = type;
	}

	//==================================================================
	//	モーション
	//==================================================================

	public void SetMotion(string name, MTN type)
	{
		// CONT keeps the time when the same motion is set again.
		if (name != motionName || (type & MTN.CONT) == 0) {
			nowMotionTime = 0f;
		}
		motionName = name;
		playMotionType = type;
	}

	public string GetMotionName()
	{
		return motionName;
	}

	public void SetMotionSpeed(float speed)
	{
		motionSpeed = speed;
	}

	public void SetNowMotionTime(float t)
	{
		nowMotionTime = t;
	}

	/// <summary>Blend weight between the previous and the new motion (0..1).</summary>
	public void SetNowMotionFrame(float w)
	{
		motionBlend = w;
	}

	public void RewindMotion()
	{
		nowMotionTime = 0f;
	}

	/// <summary>
	/// Advances the motion by one frame's time unless stopped; REVERSE plays backwards, never
	/// below 0.
	/// </summary>
	public void DrawStep(CCharacter me)
	{
		if ((playMotionType & MTN.STOP) != 0 || motionName == null) {
			return;
		}
		float dt = Time.deltaTime * motionSpeed;
		if ((playMotionType & MTN.REVERSE) != 0) {
			nowMotionTime = Mathf.Max(0f, nowMotionTime - dt);
		} else {
			nowMotionTime += dt;
		}
	}

	public void Draw(CCharacter me)
	{
		if (modelObject != null) {
			modelObject.SetActive(true);
		}
	}

	//==================================================================
	//	当たり・影
	//==================================================================

	public void SetCollision(Vector3 pos, Vector3 size)
	{
		collisionPos = pos;
		collisionSize = size;
		collisionEnable = true;
	}

	public void EnableCollision(bool flag)
	{
		collisionEnable = flag;
	}

	public void RemoveCollision()
	{
		collisionEnable = false;
		collisionSize = Vector3.zero;
	}

	/// <summary>
	/// True when p lies in the touch box (centred on the character plus the offset).
	/// </summary>
	public bool HitCollision(Vector3 p)
	{
		if (!collisionEnable) {
			return false;
		}
		Vector3 c = transform.position + collisionPos;
		Vector3 h = collisionSize * 0.5f;
		return Mathf.Abs(p.x - c.x) <= h.x && Mathf.Abs(p.y - c.y) <= h.y && Mathf.Abs(p.z - c.z) <= h.z;
	}

	public void ShadowInstantiate()
	{
		if (shadowObject == null) {
			shadowObject = new GameObject("shadow");
			shadowObject.transform.parent = transform;
		}
	}

	public void SetShadowObjActive(bool flag)
	{
		shadowActive = flag;
		if (shadowObject != null) {
			shadowObject.SetActive(flag);
		}
	}

	//==================================================================
	//	更新
	//==================================================================

	public void AddLateUpdateProc(LateUpdateProc proc)
	{
		lateProcs.Add(proc);
	}

	/// <summary>Once the model is in, the build turns to per-frame updates.</summary>
	public void BuildUpdate()
	{
		if (ready && buildData != null && buildData.state == BuildData.State.Loading) {
			buildData.state = BuildData.State.Update;
		}
	}

	/// <summary>Puts the object where its character stands, turned as it is; runs the procedures queued this frame, once each.</summary>
	public void PostUpdate()
	{
		if (owner) {
			transform.localPosition = Conversion.DQ8ToUnityPos(owner.GetPosition());
			transform.localRotation = Conversion.DQ8ToUnityRot(owner.GetRotation());
		}
		for (int i = 0; i < lateProcs.Count; i++) {
			lateProcs[i].Execute(this);
		}
		lateProcs.Clear();
	}

	/// <summary>
	/// Swaps the materials of renderers to the normal or see-through map shader; log reports it.
	/// </summary>
	public static void ChangeFlagCombShader(Transform node, Renderer[] renderers, FCS fcs, Action<string> log)
	{
		string shader = (fcs == FCS.TRANS) ? "Custom/FlagCombTrans" : "Custom/FlagComb";
		foreach (Renderer r in renderers) {
			r.material = new Material(Shader.Find(shader));
		}
		if (log != null) {
			log(node.name + " -> " + shader);
		}
	}
}
