/*
 * Shows a common confirmation/progress window built from a child prefab. Init binds each button to
 * a Press method that only records which button was hit into PressBtn; callers poll PressBtn and
 * IsMove rather than receiving callbacks. Open and Close play the window tween and keep moveFlg
 * set until MoveFinishCallback runs at its end. SetTypeCommonWindow picks the button layout,
 * SetText formats text through a CMessage that takes values from SetTagStr and SetTagVal, and the
 * progress bar methods update the slider and its label.
 */
using System;
using UnityEngine;

/// <summary>
/// アセットダウンロード確認ウインドウ制御クラス.
/// </summary>
public class iDownloadWindow : GUIWindow
{
    /// <summary>
    /// 共通ウインドウ内パーツ位置.
    /// </summary>
    private enum eCommonListIndex
    {
        /// <summary>
        /// The groups restart at 0 because each one indexes a different list: textList, tweenList,
        /// setInvokeList and otherGameObjectList.
        /// </summary>
        Text_Message = 0,   // 共通ウインドウ表示文字列格納位置
        Text_BtnOK,         // 共通ウインドウ内OKボタンテキスト
        Text_BtnYes,        // 共通ウインドウ内Yesボタンテキスト
        Text_BtnNo,         // 共通ウインドウ内Noボタンテキスト
        Text_NowLoading,    // 共通ウインドウ内現在の状況ラベルテキスト
        Text_None,          // ダミー
        Text_BtnTopInput,   // 共通ウインドウ内InputPadボタンテキスト
        Text_BtnTopGet,     // 共通ウインドウ内パスワード入力ボタンテキスト

        /// <summary>
        /// These indices follow eCommonWindowType (OK=0, YesNo=1, Load=2, Top=3), which
        /// SetTypeCommonWindow uses directly as tween indices.
        /// </summary>
        Tween_In_BtnOK = 0, // 共通ウインドウ内BtnOK有り時のTween
        Tween_In_BtnYesNo,  // 共通ウインドウ内BtnYesNo有り時のTween
        Tween_In_NowLoading, // 共通ウインドウ内NowLoading有り時のTween
        Tween_In_BtnTop,    // 共通ウインドウ内BtnTop有り時のTween

        Invoke_BtnOK = 0,   // BtnOKが押下された時に呼ばれるInvoke
        Invoke_BtnYes,      // BtnYesが押下された時に呼ばれるInvoke
        Invoke_BtnNo,       // BtnNoが押下された時に呼ばれるInvoke
        Invoke_None,        // ダミー
        Invoke_BtnTopInput, // BtnIntputが押下された時に呼ばれるInvoke
        Invoke_BtnTopGet,   // BtnGetが押下された時に呼ばれるInvoke

        GameObject_ProgressBarLoad = 0,
    }

    /// <summary>
    /// ダウンロードウインドウのリストインデックス.
    /// </summary>
    private enum eListIndex
    {
        /// <summary>
        /// Each member indexes a different windowPrefabTag list, so all of them are 0.
        /// </summary>
        Tween_In_CommonWindow = 0,      // 共通ウインドウのボタン配置用Tween

        GameObject_BlackBG = 0,         // 背景が黒くなるパネル位置

        Child_CommonWindow = 0,         // 共通ウインドウビルド
    }

    /// <summary>
    /// ユーザによる操作ボタンのEnum.
    /// </summary>
    public enum ePressBtn
    {
        None = 0,
        CommonOK,           // 共通ウインドウ内OKボタン押下
        CommonYes,          // 共通ウインドウ内Yesボタン押下
        CommonNo,           // 共通ウインドウ内Noボタン押下
        CommonTopInput,     // 共通ウインドウ内パスワード入力ボタン押下
        CommonTopGet,       // 共通ウインドウ内パスワード取得ボタン押下
    }

    public enum eCommonWindowType
    {
        /// <summary>
        /// None (-1) never equals a tween index, so SetTypeCommonWindow(None) passes false to every
        /// tween.
        /// </summary>
        None = -1,
        OK = 0,
        YesNo,
        Load,
        Top,
    }

        /// <summary>
        /// This keeps the last pressed button until Open, Close or ClearPressBtn set it back to
        /// None.
        /// </summary>
        private ePressBtn m_pressBtn = ePressBtn.None;


        private bool openFlg = false;                   // ウィンドウの表示状態

        // ウインドウが動作中か.
        private bool moveFlg = false;                   // ウィンドウの動作中フラグ

        private UISlider mpUISlider;
        private TempMessageControl mMsgCtrl;
        private CMessage mMsg;

        /// <summary>
        /// イベントの押下情報取得用関数.
        /// </summary>
        /// <value>ユーザの押下結果の取得</value>
        public ePressBtn PressBtn
        {
            get { return m_pressBtn; }
            set { m_pressBtn = value; }
        }

        /// <summary>
        /// ダウンロード確認モジュールInit.
        /// </summary>
        public override void Init()
        {
            // textList[0] is the Text_Message label; its CMessage buffer is filled from
            // TalkMsgManager.
            UILabel main_text = GetTagCommonWindow().textList[0];
            CMessage win_msg = LabelMsgDic.GetMessage( main_text );
            win_msg.SetBuff( TalkMsgManager.GetMsgData() );

            // Invoke_None (3) is not bound, so only the indices 0, 1, 2, 4 and 5 get handlers.
            UIButtonInvoke.SetInvokeParameter(GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnOK], this, "PressCommonOK");
            UIButtonInvoke.SetInvokeParameter(GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnYes], this, "PressCommonYes");
            UIButtonInvoke.SetInvokeParameter(GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnNo], this, "PressCommonNo");
            UIButtonInvoke.SetInvokeParameter(GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopInput], this, "PressCommonTopInput");
            UIButtonInvoke.SetInvokeParameter(GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopGet], this, "PressCommonTopGet");

			PrefabChildTag pct = GetTagCommonWindow();
            // The slider is cached only here, so SetProgressBar needs Init to have run.
            mpUISlider = pct.otherGameObjectList[(int)eCommonListIndex.GameObject_ProgressBarLoad].GetComponent<UISlider>();

            // TempMessage.cs
            mMsgCtrl = new TempMessageControl();
            // This separate CMessage is the formatter used by SetText, SetTagStr and SetTagVal.
            mMsg = new CMessage( mMsgCtrl );
        }
        
        /// <summary>
        /// ウインドウを表示.
        /// </summary>
        public bool Open()
        {
            // PressBtn is reset even when the window is already open, in which case false is
            // returned.
            PressBtn = ePressBtn.None;
            if (openFlg == false)
            {
                // moveFlg stays true until the tween finishes and MoveFinishCallback, named by
                // string on this gameObject, clears it.
                moveFlg = true;
                MoveWindowAndFinished(true , gameObject, "MoveFinishCallback");
                openFlg = true;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// ウインドウを閉じる.
        /// </summary>
        public bool Close()
        {
            // Close mirrors Open: false means the window was already closed.
            PressBtn = ePressBtn.None;
            if (openFlg == true)
            {
                moveFlg = true;
                MoveWindowAndFinished(false, gameObject, "MoveFinishCallback");
                openFlg = false;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// 廃棄処理.
        /// </summary>
        public void Destroy()
        {
            DestroyInstanceDelay(0.0f);
            IsCreateWindow = false;

            // After Destroy, SetText writes the raw string unformatted, and SetTagStr and
            // SetTagVal do nothing.
            this.mMsgCtrl = null;
            this.mMsg = null;

        }

        /// <summary>
        /// ウインドウ移動/表示完了コールバック関数.
        /// </summary>
        void MoveFinishCallback()
        {
                moveFlg = false;
        }

        #region from DownloadWindow.cs

        public virtual void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod, System.Int32 twn_list_id = (0))
        {
            // The default index 0 is Tween_In_CommonWindow. The finish callback is registered
            // before the tween plays, forward for true and backward for false.
            SetPrefabTagTweenWhinished(twn_list_id, callTarget, callMethod);
            windowPrefabTag.tweenList[twn_list_id].Play(sw);    // Tween実行
        }


        /// <summary>
        /// ウインドウ移動中問い合わせ.
        /// </summary>
        /// <value>ウィンドウ移動中の場合はtrue</value>
        public bool IsMove
        {
            get { return moveFlg; }
        }

        /// <summary>
        /// 共通ウインドウ内OK選択.
        /// </summary>
        public void PressCommonOK()
        {
            // The Press methods only record the choice; nothing closes the window automatically.
            PressBtn = ePressBtn.CommonOK;
        }

        /// <summary>
        /// 共通ウインドウ内Yes選択.
        /// </summary>
        public void PressCommonYes()
        {
            PressBtn = ePressBtn.CommonYes;
        }

        /// <summary>
        /// 共通ウインドウ内No選択.
        /// </summary>
        public void PressCommonNo()
        {
            PressBtn = ePressBtn.CommonNo;
        }

        /// <summary>
        /// 共通ウインドウ内InputPad選択.(Top専用)
        /// </summary>
        public void PressCommonTopInput()
        {
            PressBtn = ePressBtn.CommonTopInput;
        }

        /// <summary>
        /// 共通ウインドウ内パスワード取得選択.(Top専用)
        /// </summary>
        public void PressCommonTopGet()
        {
            PressBtn = ePressBtn.CommonTopGet;
        }
        
        /// <summary>
        /// ダウンロード確認情報クリア.
        /// </summary>
        public void ClearPressBtn()
        {
            PressBtn = ePressBtn.None;
        }

        public void SetText(int msgNo)
        {
        }

        public void SetText( string msg )
        {
            UILabel textMsg = GetTagCommonWindow().textList[(int)eCommonListIndex.Text_Message];

            if( this.mMsg != null )
            {
                // The text is formatted with any tag values set earlier, and only the first line,
                // Text[0], is shown on the label.
                this.mMsg.MakeMesWin( msg );
                msg = this.mMsgCtrl.Text[0];
                UIDebug.Log( msg );
            }

            textMsg.text = msg;
        }

        public void SetTagStr( int no, string str )
        {
            if( this.mMsg != null )
            {
                this.mMsg.SetStr( no, str );
            }
        }

        public void SetTagVal( int no, int val )
        {
            if( this.mMsg != null )
            {
                this.mMsg.SetValue( no, val );
            }
        }

        public void SetProgressBar( long progress, long total )
        {
            // CalcRate turns progress and total into the value written to the slider.
            float rate = GUIUtility.CalcRate( progress, total );
            this.mpUISlider.sliderValue = rate;
        }

        public void SetProgressBarLabel( string text )
        {
            PrefabChildTag pct = GetTagCommonWindow();
            pct.textList[(int)eCommonListIndex.Text_NowLoading].text = text;
        }

        /// <summary>
        /// OKボタン文字列設定.
        /// </summary>
        /// <param name="text">設定する文字列</param>
        public void SetTextBtnOK( string text )
        {
            GetTagCommonWindow().textList[(int)eCommonListIndex.Text_BtnOK].text = text;
        }

        /// <summary>
        /// Yesボタン文字列設定.
        /// </summary>
        /// <param name="text">設定する文字列</param>
        public void SetTextBtnYes( string text )
        {
            GetTagCommonWindow().textList[(int)eCommonListIndex.Text_BtnYes].text = text;
        }

        /// <summary>
        /// Noボタン文字列設定.
        /// </summary>
        /// <param name="text">設定する文字列</param>
        public void SetTextBtnNo( string text )
        {
            GetTagCommonWindow().textList[(int)eCommonListIndex.Text_BtnNo].text = text;
        }

        public void SetFont( UIFont font )
        {
            // This sets replacement on the font object the label uses, not on the label itself.
            GetTagCommonWindow().textList[(int)eCommonListIndex.Text_Message].font.replacement = font;
        }

        /// <summary>
        /// 共通部分設定.
        /// </summary>
        /// <param name="type">設定する共通部分タイプ</param>
        public void SetTypeCommonWindow(eCommonWindowType type)
        {
            PrefabChildTag prefab = GetTagCommonWindow();

            // Example: with YesNo (1), tween 1 gets true and tweens 0, 2 and 3 get false.
            for (int i = 0; i < prefab.tweenList.Length; ++i)
            {
                prefab.tweenList[i].PlayImmediate(i == (int)type ? true : false);
            }
        }

        /// <summary>
        /// ウインドウタグ取得.
        /// </summary>
        /// <returns>ウインドウタグ</returns>
        public PrefabChildTag GetTagCommonWindow()
        {
            // The common window is always child 0 of the window prefab.
            return windowPrefabTag.prefabChildList[(int)eListIndex.Child_CommonWindow];
        }

        
        #endregion from DownloadWindow.cs
}
