/*
 * Holds the main drawing state: work textures, an effect script buffer, a weather flag and
 * MainOffBit, a mask whose bits are the MAIN_* constants. SetBit sets or clears the given bits and
 * returns the new mask, and CheckBit reports whether any of them is set, with the uint overload
 * reinterpreting its argument as int.
 */
using System.Runtime.CompilerServices;

public class MAIN_DRAW_INFO : CppClass
{
	public const int MAIN_MAPDRAWOFF        = 0x00000001;
	public const int MAIN_CHARADRAWOFF      = 0x00000002;
	public const int MAIN_ALLDRAWOFF        = 0x00000004;
	public const int MAIN_NPCDRAWOFF        = 0x00000008;
	public const int MAIN_COMPAS_DRAWOFF	= 0x00000040;//重力表示ON/OFF
	public const int MAIN_MAPSTEPOFF        = 0x00000080;
	public const int MAIN_CHARASTEPOFF      = 0x00000100;
	public const int MAIN_CAMERASTEPOFF     = 0x00000200;
	public const int MAIN_MAINCHARASTEPOFF  = 0x00000400;
	public const int MAIN_THROWOBJSTEP_OFF	= 0x00000800;//探索レーダ用シーケンス
	public const int MAIN_NPCCHARASTEPOFF   = 0x00001000;
	public const int MAIN_CHECKCOLOFF       = 0x00010000;
	public const int MAIN_MAINCHR_DARK_LGTOFF = 0x00020000;//メインキャラステップとメインキャラ描画時の暗部環境光
	public mgCTexture work_main;                 // メイン描画に使用するワークテクスチャ
	public mgCTexture[] work_glare = new mgCTexture[2];            // ソフトフォーカス用ワークテクスチャ（1：ブラーテクスチャ　2：ワーク用テクスチャ）
	public BytePtr effect_script_work_buff;
	public int MainOffBit;
	public int m_weather_flag;	// 天候フラグ(0のときフラグOFF)
	
	public MAIN_DRAW_INFO()
	{
	}

	public int SetBit(int bit, bool flag)
	{
		unchecked {
			if(flag)
				this.MainOffBit |= bit;
			else
				this.MainOffBit &= ~bit;//ビット反転
		}
		return this.MainOffBit;
	}

	public bool CheckBit(int bit)
	{
		// Any overlap counts: with MainOffBit 0x8, checking 0x9 (map plus NPC draw off) returns
		// true.
		return (bit & this.MainOffBit) != 0;
	}

	public bool CheckBit(uint bit)
	{
		return CheckBit(unchecked((int)bit));
	}

	public void Init()
	{
	}
}
