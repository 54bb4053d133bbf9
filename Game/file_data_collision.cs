/*==========================================================
以下ファイルはシステムで自動作成されたものです
==========================================================*/
public class CollisionInfo : CppClass  
{
	public int poly_num;//ポリゴン数
	public CCPoly[] poly;	// count : poly_num

	public int frame_num;//コリジョンの数
	public CColFrame[] col_frame;	// count : frame_num


	public CollisionInfo()
	{
	}
};

public class MoveCheckInfo : CppClass
{
  public MoveCheckInfo()
  {
    // Field initializers run before this body, so fpoly already exists when Initialize resets it.
    this.Initialize();
  }

  public void Initialize()
  {
    this.width = 0f;
    this.check_width = 0f;
    this.tall = 0f;
    this.half_tall = 0f;
    this.width_chk_height = 0f;
    this.ground_gap = 0f;
    this.wall_slope = 0f;
    this.foot = false;
    this.fpoly.ZeroClear();
    this.water = false;
    this.water_pos.ZeroClear();
  }

  // カンタンにコピーする
  public MoveCheckInfo ShallowCopy()
  {
    // MemberwiseClone copies field values only, so if CCPoly is a reference type the clone shares
    // fpoly with this object; CopyFrom instead copies into this object's own fpoly.
    return (MoveCheckInfo)this.MemberwiseClone();
  }

  /// <summary>
  /// Overwrites the same eleven fields that Initialize resets, taking each from src; a null src
  /// throws NullReferenceException.
  /// </summary>
  public void CopyFrom(MoveCheckInfo src)
  {
    this.width = src.width;
    this.check_width = src.check_width;
    this.tall = src.tall;
    this.half_tall = src.half_tall;
    this.width_chk_height = src.width_chk_height;
    this.ground_gap = src.ground_gap;
    this.wall_slope = src.wall_slope;
    this.foot = src.foot;
    this.fpoly.CopyFrom(src.fpoly);
    this.water = src.water;
    // water_pos is assigned whole, while fpoly above goes through CCPoly.CopyFrom.
    this.water_pos = src.water_pos;
  }

  //checker用
  public bool IsOnTarap()
  {
	  // The result depends on whichever polygon was last stored in fpoly.
	  return (this.fpoly.attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP);
  }

  public CCPoly fpoly = new CCPoly();

  public float width;
  public float check_width;
  public float tall;
  public float half_tall;
  public float width_chk_height;
  public float ground_gap;
  public float wall_slope;
  public bool foot;

  public bool water;
  public sceVu0FVECTOR water_pos; // 体に一番近い側面を通る直線の点

};
