using System;

// 冒険の書 共通スケナリオデータエリヤ

[Serializable]
public class CPersistItem : CppClass
{

    // フィールド宣言 
	private int m_genkiEX;

	private int m_genkiGold;


	private int m_toherosu;	// とへロス

	private int m_shinobi;	// すみっこ

	private int m_seisui;	// 聖水

	private int m_superSeisui; // 超聖水

	/// <summary>
	/// Initializes a new instance of the <see cref="CPersistItem"/> class.
	/// </summary>
	public CPersistItem() {
	}
	/// <summary>
	/// Rengeは指定された範囲に入っているかを判定し、範囲内の値だった場合はその値を返し、
	/// 範囲外の値だった場合は範囲の境界値を返します。
	/// </summary>
	/// <param name="min">最小値</param>
	/// <param name="value">値</param>
	/// <param name="max">最大値</param>
	/// <returns>範囲内ならそのまま、範囲外ならば最小値、または最大値</returns>
	private static int Renge(int min, int value, int max) {
		int ret;
		if ( value < min ) {
			ret = min;
		} else if ( max < value ) {
			ret = max;
		} else {
			ret = value;
		}
		return ret;
	}
	/// <summary>
	/// 元気の実
	/// </summary>
	public int Genki {
		get {
			return m_genkiEX;
		}
		set {
			// Genki is kept within 0 to 10, the other counters within 0 to 255; values outside are
			// clamped, never rejected.
			m_genkiEX = Renge(0, value, 10);
		}
	}
	/// <summary>
	/// とへロス
	/// </summary>
	public int Toherosu {
		get {
			return m_toherosu;
		}
		set {
			m_toherosu = Renge(0, value, 255);
		}
	}
	/// <summary>
	/// すみっこ
	/// </summary>
	public int Shinobi {
		get {
			return m_shinobi;
		}
		set {
			m_shinobi = Renge(0, value, 255);
		}
	}
	/// <summary>
	/// 聖水
	/// </summary>
	public int Seisui {
		get {
			return m_seisui;
		}
		set {
			m_seisui = Renge(0, value, 255);
		}
	}
	/// <summary>
	/// 超聖水
	/// </summary>
	public int SuperSeisui {
		get {
			return m_superSeisui;
		}
		set {
			m_superSeisui = Renge(0, value, 255);
		}
	}
	public void Initialize() {
		this.Genki = 0;
		this.Toherosu = 0;
		this.Shinobi = 0;
		this.Seisui = 0;
		this.SuperSeisui = 0;
	}

	public void CopyTo(CPersistItem other) {
		// Going through the setters means the target is clamped again, which has no effect since
		// the source values are already in range.
		other.Genki = Genki;
		other.Toherosu = Toherosu;
		other.Shinobi = Shinobi;
		other.Seisui = Seisui;
		other.SuperSeisui = SuperSeisui;
	}
}
