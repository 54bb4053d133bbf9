/* DM_DEBUG_INFO クラスの実際を持たせる(ゲーム用) */

public class DEBUG_INFO
{
    public int      CameraDebug;		//カメラデバック関係
    public int      CharaMove;			//キャラクター移動モード
    public int      CaptureMode;		//画面キャプチャモード:
    public int      SkyRot_angle;		//天球動きサンプル確認タイマー(試しに回そう)用
    public int      ViewInfo;			//各種情報表示のフラグ
    public int      CollisonViewInfo;	//当たり判定情報表示のフラグ
    public int      StepFlag;			//システム強制停止用
    public int      ViewFunctionFlag;	//関数名表示用フラグ HPアクセスチェック等
    public int      LightFlag;			//ライティングON OFFフラグ
    public int      DebugBtlPlay;		//バトルスクリプトのデバッグ中フラグ
    public int      DebugBGMOff;		//バトルスクリプトデバッグ中のBMG再生を無効にするフラグ
    public int      DebugEnvBGMOff;     // 環境音を止める
    public int      DebugBtlCamera;		//バトルスクリプトデバッグ中のバトル終了時の戦闘画面へのもどりを監修し、強制的にカメラを変更する
    public int      BattleLoop;			//バトルスクリプトデバッグ中のバトル画面ループ
    public int      BattleNormalAtkFlag;//バトルスクリプトデバッグ中の強制通常攻撃
    public int      BattleNormalAtkID;	//強制的に次の通常攻撃ターゲット位置変更
    public int      AlwaysViewInfo;     // 特殊フラグ用　0x00000001：デバッグ表示 0x00000002：POSキャプチャ 0x00000004：ロード許可 0x00000008：xy0面操作 0x00000010：戦闘情報
    public int      DashMove;			//ダッシュモード
    public int      BattleInfoView;	    //戦闘情報の表示
    public int      BattleCheckLoop;    //戦闘情報をチェック
    public sbyte    enc_time;            //エンカウント制限

    /// <summary>
    /// Every field starts at 0, so all debug modes and every AlwaysViewInfo bit begin switched off,
    /// and IsEnableDebug returns false until a flag is set.
    /// </summary>
    public DEBUG_INFO()
    {
        CameraDebug				= 0;
        CharaMove				= 0;
        CaptureMode				= 0;
        SkyRot_angle			= 0;
        ViewInfo				= 0;
        CollisonViewInfo		= 0;
        StepFlag				= 0;
        ViewFunctionFlag		= 0;
        LightFlag				= 0;
        DebugBtlPlay			= 0;
        DebugBGMOff				= 0;
        DebugEnvBGMOff          = 0;
        DebugBtlCamera			= 0;
        BattleLoop				= 0;
        BattleNormalAtkFlag		= 0;
        BattleNormalAtkID		= 0;
        AlwaysViewInfo          = 0;
        DashMove				= 0;
        BattleInfoView			= 0;
        BattleCheckLoop         = 0;
        enc_time                = 0;
    }

    // デバッグ画面制御
    public void CtrlAlwaysFlag(eDBG_VIEW_AL chk_mode, bool flag)
    {
        // The enum value is used as a bit index. A mode whose value is 3 gives the mask 1 << 3 =
        // 0x8, which is ORed in to turn the mode on or cleared with ~0x8 to turn it off; the other
        // bits are left as they are. C# masks an int shift count to its low five bits, so a value
        // of 32 would address bit 0.
        if (flag) AlwaysViewInfo |= (1 << (int)chk_mode);
        else AlwaysViewInfo &= ~(1 << (int)chk_mode);

        //ファイルアクセスマーク表示設定
        if (chk_mode == eDBG_VIEW_AL.FILEACCESS)
        {
            // FILEACCESS is the only mode with an effect beyond its bit: the same on/off value is
            // also passed to the now-loading display.
            nowload.SetEnableNowLoading(flag);
        }
    }

    // 各モードのオンオフチェック
    public bool CheckAlwaysFlag(eDBG_VIEW_AL chk_mode)
    {
        return ((AlwaysViewInfo & (1 << (int)chk_mode)) != 0);
    }

    // 各モードの反転
    public void ReverseAlwaysFlag(eDBG_VIEW_AL chk_mode)
    {
        // Toggling goes through CtrlAlwaysFlag rather than flipping the bit directly, so the
        // FILEACCESS side effect also runs on a toggle.
        CtrlAlwaysFlag(chk_mode, !CheckAlwaysFlag(chk_mode));
    }

    //デバッグが有効かどうかの判定
    public bool IsEnableDebug()
    {
        // Debug counts as enabled exactly when the DBGFLG bit of AlwaysViewInfo is set.
        return (CheckAlwaysFlag(eDBG_VIEW_AL.DBGFLG));
    }
}
