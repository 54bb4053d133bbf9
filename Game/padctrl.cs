/*
 * Pad-control key words pack button bits in the low 16 bits, an on, down or up state in bits 16 to
 * 19, and a logical operator in the top four bits.
 */
using System;
// PADデバイスの入力を通常のゲーム操作に変換し取得する

public static class padctrl {
    // キー状態定義
    public const UInt32 CPC_KEY_BTN_MASK = 0x0000ffff;	// ボタンマスク

    public const UInt32 CPC_KEY_CTRL_MASK = 0x000f0000;	// キー操作マスク
    public const UInt32 CPC_KEY_ON = 0x00000000;	// Onフラグ
    public const UInt32 CPC_KEY_DOWN = 0x00010000;	// Downフラグ
    public const UInt32 CPC_KEY_UP = 0x00020000;	// Upフラグ

    public const UInt32 CPC_KEY_EXP_MASK = 0xf0000000;	// 論理式マスク
    /// <summary>
    /// AND and OR also carry the Down and Up state bits, so masking 0x10010000 with
    /// CPC_KEY_CTRL_MASK yields CPC_KEY_DOWN.
    /// </summary>
    public const UInt32 CPC_KEY_AND = 0x10010000;	// かつ
    public const UInt32 CPC_KEY_OR = 0x20020000;	// または

    public const int CPC_ANALOG_NONE = 0;
    public const int CPC_ANALOG_LX = 1;
    public const int CPC_ANALOG_LY = 2;
    public const int CPC_ANALOG_RX = 3;
    public const int CPC_ANALOG_RY = 4;

    // キー状態
    public const int CPC_KEY_MAP_NUM = 128;
    // アナログキー状態
    public const int CPC_ANALOG_MAP_NUM = 32;

} //mg_padctrl
