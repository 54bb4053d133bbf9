//------------------------------------------------------------
/// <summary>
///	DQ専用の音ＩＤクラス
/// 将来変更する可能性あり
/// 16bit > cb (1byte) : 音類型・大グループ(ex BGM / SE)
///		  + rsv (1bit) : 予約
///		  + id  (2bit) : グループ内類型(ex 標準 / ミュート / ...)
///		  + idx (9bit) : グループ内連番(ex DQの楽曲番号・曲名単位) > データ番号                                     * 
/// !! SndIDへの暗示的キャストもオーバーロードできる
/// </summary>
//------------------------------------------------------------
public struct SND_ID
{
	/// <summary>
	/// Packed 16-bit sound ID; equality, hash and text all use only this raw value.
	/// </summary>
	uint	val;
	/// <summary>No sound (id 0).</summary>
	public static readonly SND_ID NULL = new SND_ID(0);
	public SND_ID(uint v)
	{
		val = v;
	}
	
	/// <summary>true if object equals the val of SndID.</summary>
  public override bool Equals(object obj)
  {
    // Only a boxed SND_ID can be equal; a bare uint with the same value is not.
    if (!(obj is SND_ID))
    {
      return false;
    }
    return val == ((SND_ID)obj).val;
  }
 
  /// <summary>return one = val of SndID.</summary>
  public override int GetHashCode()
  {
    return val.GetHashCode();
  }
 
  /// <summary>return string format of val.</summary>
  public override string ToString()
  {
    return val.ToString();
  }


	public static implicit operator uint(SND_ID t)
	{
		return t.val;
	}
	public static implicit operator SND_ID(uint v)
	{
		return new SND_ID(v);
	}
	/// <summary>explicit int cast</summary>
	public static explicit operator int(SND_ID t)
	{
		// Values above int.MaxValue come back negative after this cast.
		return (int)t.val;
	}
	/// <summary>explicit SndID cast</summary>
	public static explicit operator SND_ID(int i)
	{
		// Negative ints wrap to large unsigned values.
		return new SND_ID((uint)i);
	}
}
