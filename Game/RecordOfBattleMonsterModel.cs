/*
 * Loads one monster model asynchronously, places and scales it from battle dictionary data, and
 * animates it in a record-of-battle viewer. The expected call order is Init (creates a flat ground
 * quad) → Entry → LoadAsync → WaitLoad, polled until LOADED → Create; after that, Update and
 * LateUpdate run on their own, and Remove or Destroy tears everything down. creationStep holds the
 * progress through these steps. Create parses a script from the model's pack file through the
 * static work field to read a scale override. Update falls back to the looping default clip once a
 * one-shot clip ends. LateUpdate applies the yaw set by SetRotateY and, for monsters with wing
 * info, adds flapping rotations to named wing frames.
 */
using UnityEngine;
using System;

public class RecordOfBattleMonsterModel : MonoBehaviour
{
	/// <summary>
	/// Script tag table passed to CScriptInterpreter.Analysis in Create; a SCALE tag calls _SCALE.
	/// </summary>
	static private readonly SPI_TAG_PARAM[] tags = new SPI_TAG_PARAM[] {
        new SPI_TAG_PARAM("SCALE",		_SCALE),
    };

	/// <summary>
	/// Set to the instance being created only for the duration of the script parse, so the static
	/// tag handler knows which model to write to.
	/// </summary>
	public static RecordOfBattleMonsterModel work = null;

	private static int _SCALE(SPI_STACK st, int n)
	{
		// Reads three floats from the script stack into work.DefaultScale. Create resets
		// DefaultScale to 1 before parsing, so a SCALE tag overrides that value.
		if(work != null)
		{
			work.DefaultScale.x = strinput.spiGetStackFloat(st++);
			work.DefaultScale.y = strinput.spiGetStackFloat(st++);
			work.DefaultScale.z = strinput.spiGetStackFloat(st++);
		}
		return 1;
	}

	private const string DefaultAnimName = "立ち";

	public int uniqueId { get; private set; }

    private AssetManager assetManager;
	private AssetAccessor monsterModelAccessor;
	
	private string monsterModelPath;
    private CreationStep creationStep;
	
	private GameObject monsterModel;
	
    private Animation monsterAnime;
    private AnimationState currentAnimState;

	private int nowMotionIdx;
	private float angle;

	private readonly Quaternion DefaultRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
	private Vector3 DefaultPosition = Vector3.zero;
	public Vector3 DefaultScale = new Vector3(1.0f, 1.0f, 1.0f);

	mons_dic.MONSTER_WING_INFO2 wingInfo;
	mgCModel mgModel;
	float wingRot;

	class DummyGround
	{
		/// <summary>
		/// Flat square on layer 9 with queue 4000, so it sorts before the model materials, whose
		/// queues start at 12000.
		/// </summary>
		const int VERTEX_NUM = 4;	

		public GameObject m_GameObj;
		Mesh m_Mesh;
		Material m_Material;
		
		Vector3[]	m_Vertices = new Vector3[ VERTEX_NUM ];
		int[]		m_Triangles = new int[ 6 ];

		public DummyGround()
		{
		}

		public void CreateGround() {
			m_Mesh = new Mesh();

			// Square from -1500 to 1500 in source units, run through Conversion.DQ8ToUnityPos;
			// triangles 0-1-2 and 2-3-0 cover it.
			m_Vertices[0] = Conversion.DQ8ToUnityPos(new Vector3(-1500, 0.0f, 1500));
			m_Vertices[1] = Conversion.DQ8ToUnityPos(new Vector3(-1500, 0.0f, -1500));
			m_Vertices[2] = Conversion.DQ8ToUnityPos(new Vector3(1500, 0.0f, -1500));
			m_Vertices[3] = Conversion.DQ8ToUnityPos(new Vector3(1500, 0.0f, 1500));

			m_Triangles[0] = 0;
			m_Triangles[1] = 1;
			m_Triangles[2] = 2;
			m_Triangles[3] = 2;
			m_Triangles[4] = 3;
			m_Triangles[5] = 0;

			m_Material = new Material(Shader.Find("Touch/TransparentColorOnly"));

			m_Mesh.vertices = m_Vertices;
			m_Mesh.triangles = m_Triangles;
			m_Mesh.RecalculateBounds();
			m_Mesh.RecalculateNormals();

			m_GameObj = new GameObject();
			m_GameObj.AddComponent<MeshFilter>();
			m_GameObj.AddComponent<MeshRenderer>();

			m_GameObj.GetComponent<MeshFilter>().mesh = m_Mesh;
			m_GameObj.renderer.material = m_Material;

			m_GameObj.name = "DummyGround";

			m_GameObj.layer = 9;
			int minQueue = 4000;
			Utility.ForRenderQueue.EnumerateRenderQueue(m_GameObj, 
				(Utility.ForRenderQueue.Param param) => 
				{
					param.material.renderQueue = minQueue;
				});
		}

		public void Destroy() {
			if (m_Mesh != null) {
				UnityEngine.Object.Destroy(m_Mesh);
				m_Mesh = null;
			}

			if (m_Material != null) {
				UnityEngine.Object.Destroy(m_Material);
				m_Material = null;
			}

			if (m_GameObj != null) {
				UnityEngine.Object.Destroy(m_GameObj);
				m_GameObj = null;
			}
		}
	};
	private DummyGround dummy_ground;

	public RecordOfBattleMonsterModel()
	{
		assetManager			= null;
		monsterModelPath		= string.Empty;
		monsterModel			= null;
		monsterModelAccessor	= null;
		monsterAnime			= null;
		currentAnimState		= null;
		creationStep			= CreationStep.NONE;
		uniqueId				= 0;
		nowMotionIdx			= -1;
		wingInfo				= null;
		mgModel					= null;
		wingRot					= 0.0f;
		angle					= 0.0f;
	}

	void OnDestroy()
	{
		if( UIDebug.IsMeasuresMemoryLeak == true ){
			mgModel					= null;
			wingInfo				= null;
			currentAnimState		= null;
			monsterAnime			= null;
			monsterModel			= null;
			monsterModelPath		= null;
			monsterModelAccessor	= null;
			assetManager			= null;
		}		
	}

	public void SetActivity(bool activity)
	{
		monsterModel.SetActive(activity);
	}

    public CreationStep GetCreationStep()
    {
        return this.creationStep;
    }

	public void Init() {
		dummy_ground = new DummyGround();
		dummy_ground.CreateGround();

		// Parented to this object's parent rather than to this object, so the quad does not turn
		// with the model's yaw. It is moved to the model's base height in Create, which needs Init
		// to have run first.
		dummy_ground.m_GameObj.transform.parent = transform.parent;
		dummy_ground.m_GameObj.transform.localPosition = Vector3.zero;
		dummy_ground.m_GameObj.transform.localScale = Vector3.one;
	}

    public void Entry(string modelPath, int id)
    {
		creationStep = CreationStep.INIT;
        assetManager = App.assetManager;
		monsterModelPath = modelPath;
		uniqueId = id;
		nowMotionIdx = -1;

		creationStep = CreationStep.INITED;

		// A null result means the monster has no wing animation, and LateUpdate skips the wing
		// code.
		wingInfo = mons_dic.SearchEnemyWingInfo2(uniqueId);
		angle = 0.0f;
    }

	public void LoadAsync()
	{
		creationStep = CreationStep.LOAD;

		monsterModelAccessor = assetManager.LoadDataAsync(monsterModelPath, false);
	}

    public void WaitLoad()
    {
        if (CheckLoaded())
        {
            creationStep = CreationStep.LOADED;
        }
    }
	
	private bool CheckLoaded()
	{
		bool loaded = true;
		// A null accessor counts as loaded.
		if( monsterModelAccessor != null )
		{
			loaded = monsterModelAccessor.isLoaded;
		}
		return loaded;
	}

    public void Create()
    {
        creationStep = CreationStep.CREATE;

        monsterModel = Instantiate(monsterModelAccessor.getMainObject) as GameObject;
        if (monsterModel)
		{
			// Reset before the script parse so that a SCALE tag from the previous model does not
			// carry over.
			DefaultScale.Set(1.0f, 1.0f, 1.0f);
			
			string full_path;
			file.GetDevFullPath(monsterModelPath, out full_path);
			FileBytePtr fileBytes = new FileBytePtr();
			int packSize;
			bool isSuccess = file.LoadFile2(full_path, ref fileBytes, out packSize);
			if( isSuccess == true ){
				BytePtr packBytePtr = (BytePtr)file.GetPackFile(fileBytes, mloop._chara_build_cfgname, out packSize); 
				if( packBytePtr.isNull == false ){
					work = this;
					CScriptInterpreter.Analysis(packBytePtr, packSize, tags);
					work = null;
				}
			}

	        MONSTER_DATA data = dq_battle_data.btlMonsterID.GetData(uniqueId);
	        float draw_scale = data.dic_draw_scale * 1.0f;
	        DefaultPosition.x = 0.0f;
	        // Vertical offset from dictionary data: dic_draw_y 20 gives y = 20 * 0.05 = 1.0. The
	        // final scale is DefaultScale times dic_draw_scale.
	        DefaultPosition.y = 0.0f + (data.dic_draw_y * 0.05f);
	        DefaultPosition.z = 0.0f;
			transform.localPosition = DefaultPosition;
			transform.localRotation = DefaultRotation;
			transform.localScale = DefaultScale * draw_scale;

            monsterModel.transform.parent = transform;
			monsterModel.transform.localPosition = Vector3.zero;
			monsterModel.transform.localRotation = Quaternion.identity;
			monsterModel.transform.localScale = Vector3.one;
			
			monsterAnime = monsterModel.GetComponentInChildren<Animation>();
            if (monsterAnime != null)
			{
				// With user bounds, the animation keeps playing while the very large box is in
				// view; its center sits at half height, so the box runs from y 0 to 50000.
				monsterAnime.cullingType = AnimationCullingType.BasedOnUserBounds;
				
				Vector3 clizeSize = new Vector3(100000, 50000, 100000);// AABBのサイズ
				Vector3 clizeCenter = new Vector3(0.0f, clizeSize.y * 0.5f, 0.0f);
				monsterAnime.localBounds = new Bounds( clizeCenter, clizeSize );

				AnimationClip[] animationClips = monsterModelAccessor.getAnimationClips();
				if (animationClips != null)
				{
					foreach (AnimationClip animationClip in animationClips)
					{
						monsterAnime.AddClip(animationClip, animationClip.name);
					}

					this.PlayDefaultMotion();
				}
			}

			if (wingInfo != null)
			{
				mgModel = new mgCModel();
	            mgModel.CreateModel(monsterModel, null, null);
				mgModel.UnityAttachRoot(transform);
			}
	    }

        ChangeLayerRecursively(monsterModel.transform, 9);
		int minQueue = 12000;
		Utility.ForRenderQueue.EnumerateRenderQueue(gameObject, 
			(Utility.ForRenderQueue.Param param) => 
			{
				// Adds 12000 to each material's shader queue, which keeps the shaders' relative
				// order while drawing the model after the ground quad.
				param.material.renderQueue = minQueue+param.material.shader.renderQueue;
			});
		
		creationStep = CreationStep.CREATED;
		
		// The model is parked far above the scene, and creationStep is set to ADJUST + 2 = 9.
		// Update counts 9 → 8, then 8 → 7, and on that second call puts the model back at
		// DefaultPosition and sets CREATED.
		transform.localPosition = new Vector3(0, 100000.0f, 0);
		creationStep = CreationStep.ADJUST + 2;
		
		// The ground sits 0.02 below the model's base height.
		dummy_ground.m_GameObj.transform.localPosition = new Vector3(DefaultPosition.x,
			DefaultPosition.y - 0.02f, DefaultPosition.z);
    }

    public void Remove()
    {
        if (monsterAnime != null)
        {
            Destroy(monsterAnime);
            monsterAnime = null;
        }

        if (monsterModel != null)
        {
            Destroy(monsterModel);
            monsterModel = null;
        }
		
		if (mgModel != null)
		{
			mgModel = null;
		}

		// Remove keeps dummy_ground, so the viewer can call Entry and Create again; Destroy
		// removes the ground too.
		AssetAccessor.Dispose(ref monsterModelAccessor);

        creationStep = CreationStep.NONE;
    }

	public void Destroy() {
		dummy_ground.Destroy();
		dummy_ground = null;
		this.Remove();
	}

    public void Play()
    {
        if (monsterAnime != null)
        {
			// GetNextMotion advances nowMotionIdx; the clip plays once, and Update then returns to
			// the default loop.
			string next_motion = mons_dic.GetNextMotion(uniqueId, ref nowMotionIdx);
			if (next_motion != null) {
				AnimationState state = monsterAnime[next_motion];
				state.wrapMode = WrapMode.Once;
				_Play(state);
			}
        }
    }

	private void PlayDefaultMotion()
	{
		if (monsterAnime != null)
		{
			AnimationState state = monsterAnime[DefaultAnimName];
			state.wrapMode = WrapMode.Loop;
			_Play(state);
		}
	}

	private void _Play(AnimationState state)
	{
		if( monsterAnime != null) {
			monsterAnime.Play(state.name);
			currentAnimState = state;
			angle = 0.0f;
			// Each new clip resets the yaw to the default facing.
			transform.localRotation = DefaultRotation;
		}
	}
	
    public void SetRotateY(float val)
    {
        // Rotation is accepted only while the default clip is current; during any other clip the
        // angle is forced to 0.
        if (currentAnimState.name != DefaultAnimName)
        {
            angle = 0.0f;
            return;
        }

        angle = val;
    }

	public float GetRotateY() {
		// Yaw relative to the default 180-degree facing.
		return transform.localRotation.eulerAngles.y - DefaultRotation.eulerAngles.y;
	}

    private void ChangeLayerRecursively(Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        if (transform.childCount > 0)
        {
            foreach (Transform child in transform)
            {
                ChangeLayerRecursively(child, layer);
            }
        }
    }

    public enum CreationStep
    {
        NONE			= 0,
        INIT			= 1,
        INITED			= 2,
        LOAD			= 3,
        LOADED			= 4,
        CREATE			= 5,
        CREATED			= 6,
		ADJUST			= 7,
    }
    
    public void Update()
    {
		if (creationStep >= CreationStep.ADJUST)
		{
			// CREATED (6) is below ADJUST, so this countdown stops once the model has been put
			// back.
			creationStep--;
			if (creationStep <= CreationStep.ADJUST)
			{
				transform.localPosition = DefaultPosition;
				creationStep = CreationStep.CREATED;
			}
		}
		
        // Once a one-shot clip stops, the looping default clip takes over.
        if (monsterAnime != null
			&& !monsterAnime.IsPlaying(currentAnimState.name))
        {
            PlayDefaultMotion();
        }
    }
	
	public void LateUpdate()
	{
		if (monsterModel != null)
		{
			// Rebuilt from the default rotation each frame, so angle is an absolute yaw and not
			// one that adds up over frames.
			transform.localRotation = DefaultRotation * Quaternion.Euler(0, angle, 0);
		}

		if (wingInfo != null && mgModel != null)
		{
            mgCFrame frame = mgModel.GetFrame();
			if (frame != null)
			{
				float lm;

				lm = wingInfo.wing_lm;

				// wingRot grows each frame and wraps at 2 * lm, and rot follows a triangle wave
				// between 0 and lm: with lm 10 and wingRot 14, rot = 10 - (14 - 10) = 6, before
				// center_zurashi is added.
				wingRot += lm * (0.8f + mg_calc.mgRnd() * 0.1f);
				float rot = wingRot;
				float dd = lm * 2;
				if (wingRot >= dd) wingRot -= dd;
				if (wingRot >= lm) rot = lm - (wingRot - lm);
				rot += wingInfo.center_zurashi;

				if (wingInfo.calc_type == 0)
				{
					String[] wing = new String[] {
						"r_hane1","r_hane2","r_hane3","r_hane4",
						"l_hane1","l_hane2","l_hane3","l_hane4",
						null
					};
					// The four right-side frames get +rot; after index 3 the sign flips, so the
					// four left-side frames get -rot and the wings flap in mirror image.
					for (int i = 0; wing[i] != null; i++)
					{
		                mgCFrame fp = frame.SearchFrame(wing[i]);
						if (fp)
						{
							Vector3 pos = new Vector3(0, rot, 0);
						    Quaternion rotation = Conversion.DQ8ToUnityRot(pos);
						    fp.unityNode.localRotation *= rotation;
						}
						if (i == 3) rot = -rot;
					}
				}

				if (wingInfo.calc_type == 1)
				{
					// Each of the four joints has its own axis and sign; the z entries use 70% of
					// rot.
					Vector3[] rotaset = new Vector3[] {
						new Vector3(0, rot, 0),
						new Vector3(0, 0, rot*0.7f),
						new Vector3(0, -rot, 0),
						new Vector3(0, 0, rot*0.7f)
					};
					String[] wing = new String[] { "jnt31_1","jnt33_1","jnt16_1","jnt21_1",null };
					for (int i = 0; wing[i] != null; i++)
					{
		                mgCFrame fp = frame.SearchFrame(wing[i]);
						if (fp)
						{
						    Quaternion rotation = Conversion.DQ8ToUnityRot(rotaset[i]);
						    fp.unityNode.localRotation *= rotation;
						}
					}
						
				}
			}
		}
	}
}
