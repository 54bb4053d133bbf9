/*
 * Holds the arguments for setting up a map: which map, floor and event to load, the player's start
 * position and yaw, the BGM to play and whether to resume from a field save. When an interior is
 * shown, it also holds the outside position, yaw and camera to return to on leaving. The
 * constructor runs Initialize, so a new instance starts from fixed defaults rather than type
 * defaults. Rotations are stored as a single yaw float, and the Vector3 rotation properties only
 * read and write its y component. CopyTo writes every property onto another instance, so a caller
 * can copy a whole argument set in one call.
 */
using UnityEngine;

public class InitLoopArg
{
    public InitLoopArg()
    {
        Initialize();
    }

    /* マップ初期化 */
    private int m_mapNo;
    private string m_mapName;
    private int m_floor;
    private int m_eventNo;
    private bool m_mcLoad;
    private int m_funcBit;
    private float m_envTime;
    private FIELD_AREA m_areaType;
    private SnowLevel m_mapSnowLevel;
    private bool m_killerPanther;	//フィールド専用
    private bool m_fieldShip;		//フィールド専用
    private Vector3 m_position;
    private float m_rotation;

    /* BGM */
    private int m_bgmNo;
    private bool m_bgmPlay;

    /* フィールドセーブからのマップ読み込み */
    private bool m_resumeFlag;

    /* 家中のマップを見る時にのみTrue ***************************************************************/
    private bool m_interiorFlag;
    private string m_InteriorNowMapName;            /*  家中のマップ名   */
    private string m_InteriorPrevMapName;           /*  家のマップ名     */
    private Vector3 m_interiorPosition;			    /*  シーンでの家の位置（家から出た時、この場所に戻る） */
    private float m_interiorRotation;			    /*  シーンでの家の角度（家から出た時この角度で戻る） */

    private Vector3 m_interiorCamPos;			    /*  シーンでのカメラポジション（家から出た時この角度で戻る） */
    private Vector3 m_interiorCamRef;			    /*  シーンでのカメラ回転（家から出た時この角度で戻る） */
    //====================================================================
    //					プロパティ
    //====================================================================
    public int MapNo { set { m_mapNo = value; } get { return m_mapNo; } }
    public string MapName { set { m_mapName = value; } get { return m_mapName; } }
    public int Floor { set { m_floor = value; } get { return m_floor; } }
    public int EventNo { set { m_eventNo = value; } get { return m_eventNo; } }
    public bool McLoad { set { m_mcLoad = value; } get { return m_mcLoad; } }
    public int FuncBit { set { m_funcBit = value; } get { return m_funcBit; } }
    public float EnvTime { set { m_envTime = value; } get { return m_envTime; } }
    public FIELD_AREA AreaType { set { m_areaType = value; } get { return m_areaType; } }
    public SnowLevel MapSnowLevel { set { m_mapSnowLevel = value; } get { return m_mapSnowLevel; } }
    public bool KillerPanther { set { m_killerPanther = value; } get { return m_killerPanther; } }
    public bool FieldShip { set { m_fieldShip = value; } get { return m_fieldShip; } }
    public Vector3 Position { set { m_position = value; } get { return m_position; } }
    /// <summary>
    /// Only value.y is kept, so setting (10, 90, 5) and reading it back gives (0, 90, 0). Rotation
    /// and RotationY share m_rotation, so writing either one changes the other.
    /// </summary>
    public Vector3 Rotation { set { m_rotation = value.y; } get { return new Vector3(0f, m_rotation, 0f); } }
    public float RotationY { set { m_rotation = value; } get { return m_rotation; } }
    public int BgmNo { set { m_bgmNo = value; } get { return m_bgmNo; } }
    public bool BgmPlay{ set { m_bgmPlay = value; } get { return m_bgmPlay; } }
    public bool ResumeFlag { set { m_resumeFlag = value; } get { return m_resumeFlag; } }
    public bool InteriorFlag { set { m_interiorFlag = value; } get { return m_interiorFlag; } }
    public string InteriorNowMapName { set { m_InteriorNowMapName = value; } get { return m_InteriorNowMapName; } }
    public string InteriorPrevMapName { set { m_InteriorPrevMapName = value; } get { return m_InteriorPrevMapName; } }
    public Vector3 InteriorPosition { set { m_interiorPosition = value; } get { return m_interiorPosition; } }
    /// <summary>
    /// The same yaw-only rule as Rotation applies here: InteriorRotation and InteriorRotationY both
    /// read and write m_interiorRotation.
    /// </summary>
    public Vector3 InteriorRotation { set { m_interiorRotation = value.y; } get { return new Vector3(0f, m_interiorRotation, 0f); } }
    public float InteriorRotationY { set { m_interiorRotation = value; } get { return m_interiorRotation; } }
    public Vector3 InteriorCameraPos { set { m_interiorCamPos = value; } get { return m_interiorCamPos; } }
    public Vector3 InteriorCameraRef { set { m_interiorCamRef = value; } get { return m_interiorCamRef; } }

    /// <summary>
    /// This is private and the constructor calls it, so a new instance starts with these values
    /// (BgmNo -1, BgmPlay true) rather than type defaults.
    /// </summary>
    private void Initialize()
    {
        MapNo = 0;
        // MapName starts as null, whereas the interior map names below start as string.Empty, so
        // code reading these fields has to allow for both empty states.
        MapName = null;
        Floor = 0;
        EventNo = 0;
        McLoad = false;
        FuncBit = 0;
        EnvTime = 0f;
        AreaType = FIELD_AREA.INVALID;
        MapSnowLevel = SnowLevel.SNOW_NOT;
        KillerPanther = false;
        FieldShip = false;
        Position = new Vector3(0f, 0f, 0f);
        RotationY = 0f;
        // -1 is the reset value, which a new instance also starts with.
        BgmNo = -1;
        BgmPlay = true;
        ResumeFlag = false;
        InteriorFlag = false;
        InteriorNowMapName = string.Empty;
        InteriorPrevMapName = string.Empty;
        InteriorPosition = new Vector3(0f, 0f, 0f);
        InteriorRotationY = 0f;
        InteriorCameraPos = new Vector3(0f, 0f, 0f);
        InteriorCameraRef = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Overwrites each property of other with this instance's value and leaves this instance
    /// unchanged. other must not be null, or the first assignment throws NullReferenceException.
    /// Vector3 is a struct, so positions are copied by value, while the map-name strings end up
    /// referring to the same immutable string objects.
    /// </summary>
    public void CopyTo(InitLoopArg other)
    {
        other.MapNo = MapNo;
        other.MapName = MapName;
        other.Floor = Floor;
        other.EventNo = EventNo;
        other.McLoad = McLoad;
        other.FuncBit = FuncBit;
        other.EnvTime = EnvTime;
        other.AreaType = AreaType;
        other.MapSnowLevel = MapSnowLevel;
        other.KillerPanther = KillerPanther;
        other.FieldShip = FieldShip;
        other.Position = Position;
        // Copying RotationY transfers the yaw, the only rotation component this class stores;
        // InteriorRotationY below does the same for the interior yaw.
        other.RotationY = RotationY;
        other.BgmNo = BgmNo;
        other.BgmPlay = BgmPlay;
        other.ResumeFlag = ResumeFlag;
        other.InteriorFlag = InteriorFlag;
        other.InteriorNowMapName = InteriorNowMapName;
        other.InteriorPrevMapName = InteriorPrevMapName;
        other.InteriorPosition = InteriorPosition;
        other.InteriorRotationY = InteriorRotationY;
        other.InteriorCameraPos = InteriorCameraPos;
        other.InteriorCameraRef = InteriorCameraRef;
    }
}
