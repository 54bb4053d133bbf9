/// <summary>
/// 地形パーツIDデータ
/// </summary>
public class MAP_PARTS_ID
{
	public int mID;
	public string mName0;
	public string mName1;

	public MAP_PARTS_ID()
	{
	}

	public void Init()
	{
		// -1 marks the ID as unset after Init.
		mID = -1;

		mName0 = mName1 = string.Empty;
	}
}

/// <summary>
/// 地形パーツ変更情報データ
/// </summary>
public class MAP_PARTS_MOD_DATA
{
	/// <summary>
	/// The type codes are distinct bits, so they can be combined, e.g. TYPE_POS | TYPE_SCALE = 5.
	/// </summary>
	public const int TYPE_NONE = 0;
	public const int TYPE_POS = 1;
	public const int TYPE_ROT = 2;
	public const int TYPE_SCALE = 4;
	public const int TYPE_ENABLE = 8;

	public MAP_PARTS_ID mID;
	public bool mFlag;
	public int mType;

	public UnityEngine.Vector3 mPos;
	public UnityEngine.Vector3 mRot;
	public UnityEngine.Vector3 mScale;

	public MAP_PARTS_MOD_DATA()
	{
	}

	public void Init()
	{
		if(mID == null)
		{
			mID = new MAP_PARTS_ID();
		}
		// An existing mID instance is reused and reset, not replaced.
		mID.Init();

		mFlag = false;
		mType = TYPE_NONE;
		mPos = mRot = UnityEngine.Vector3.zero;
		// Scale resets to 1 on every axis, not 0, so a reset entry leaves size unchanged.
		mScale.x = mScale.y = mScale.z = 1f;
	}
}

/// <summary>
/// 各地形の当たり判定のON/OFF関連のデータ
/// </summary>
public class FUNC_POINT_ENABLE
{
	public MAP_PARTS_ID mID;
	public bool mField;
	public bool mEnable;

	public FUNC_POINT_ENABLE()
	{
	}

	public void Init()
	{
		if(mID == null)
		{
			mID = new MAP_PARTS_ID();
		}
		// As in MAP_PARTS_MOD_DATA, the ID object is created only when missing and is otherwise
		// reset in place.
		mID.Init();

		mField = mEnable = false;
	}
}
