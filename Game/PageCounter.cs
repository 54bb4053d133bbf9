/*
 * Drives a page indicator: either a "current/total" label, or a row of point sprites where only
 * the current page's point is on, plus a frame scaled to the point count and a set of page-change
 * buttons. Init must run first, because it reads the public fields, stores the caller's delegates,
 * clamps the point count, lays out the points, sizes the frame, picks which parts are visible,
 * draws page 0, shows the buttons and gathers their tweens and press buttons. After that,
 * SetCurrentPageIndex redraws the current page. ActPageChanger, ResetPageChanger and EnablePause
 * drive the buttons' press state, animation, sound and pause.
 */
using UnityEngine;

public class PageCounter
{
	//////////////////////////////////////////////////////////////////////////////////////////////////
	// ■ setting parameter ■

	// ポイントサイズ
	private const float PointWidth = 12.0f;

	// ポイント間のサイズ
	private const float PointBetweenWidth = 8.0f;

	// 点描画の幅（最小）
	private const int MinBGWidth = 50;

	// 点描画の幅（最大）
	private const int MaxBGWidth = 130;

	// 点描画の幅（増分）
	private const int AddBGWidth = 20;

	/// <summary>
	/// Indexed by (int)PointDraw, so False, True and Disable pick the first, second and third name;
	/// the two orders must stay in step.
	/// </summary>
	private readonly string[] pointTextName = new string[]{ "_page_off", "_page_on", "_air" };

	//////////////////////////////////////////////////////////////////////////////////////////////////
	// ■ 対象構成要素 ■

	// ページ数表示用Version
	// 対象テキスト
	public UILabel dispPageNumLabel;
	// 対象テキストスタイル
	public PageCounter.PageNumberDisp dispPageStyle;
	// ページテキストスタイル
	public PageCounter.PageStyle style;

	// 点描画のspriteの親
	public GameObject dispPagePointParent;
	// 点描画のspriteリスト
	public UISprite[] dispPagePoint = new UISprite[0];
	// 点の座標の基準
	public Transform pointOriginPos;	// 基準にするTransform

	// 背景画像
	public UISprite dispPageFrame;

	// ページチェンジ用
	public GameObject[] dispPageChanger = new GameObject[2]; // ページを変更するボタン
	/// <summary>
	/// Filled by Init from the UIImageButton on the dispPageChanger entry at the same index, with
	/// null where an entry is missing.
	/// </summary>
	private UIImageButton[] pageChangerImageButton = new UIImageButton[2]; // ページを変更するボタン

	//////////////////////////////////////////////////////////////////////////////////////////////////
	// ■ 外部パラメータ（外部で設定する）■

	// 総ページ
	private int TotalPageCount;
	// 点描画の最大表示数（配列の要素数はこの数以上確保しておくように。）
	private int MaxPointNum;

	// 点描画が可能かどうか
	private bool enablePointDraw = false;
	// このpageCounter自体が有効か
	private bool enablePageCounter = false;

	/// <summary>
	/// このクラスを使う前にSetごとに初期化しなければいけないもの
	/// </summary>
	private PageCounter.ControlOtherDelegate controlOtherFunc = null;  // 外部制御用delegate
	/// <summary>
	/// Called from SetActiveObject with sw telling whether the outside display should show, plus
	/// the total and the initial index (0 when called from Init).
	/// </summary>
	public delegate void ControlOtherDelegate(bool sw, int totalIndex, int currentIndex);

	private PageCounter.IsEnableDispDelegate isEnableDispFunc = null;  // 外部制御用delegate
	/// <summary>
	/// When given to Init, its result replaces the built-in total &gt;= 2 test that decides whether
	/// the page-change buttons show.
	/// </summary>
	public delegate bool IsEnableDispDelegate();

	/// <summary>
	/// Used only when the style is not Auto: it sets the label, point and outside visibility and
	/// replaces the built-in count rules.
	/// </summary>
	private PageCounter.PageCounterActiveObjectDelegate checkPageCounterActiveObjectFunc = null;	// 外部制御用delegate
	public delegate void PageCounterActiveObjectDelegate(PageCounter.PageNumberDisp pnd,	// 表示タイプ
														int total,							// 総数
														out bool isText,					// テキストの表示をするかどうか
														out bool isMark,					// マーク（点）の表示をするかどうか
														out bool isOther);					// その他の表示（外部表示）をするかどうか

	// 現在のページ数
	private int firstIndex = 0;

	/// <summary>
	/// Last applied pause state; EnablePause ignores a call that repeats it.
	/// </summary>
	private bool pauseSwitch = false;	// ポーズのOn／Off
	/// <summary>
	/// One slot per dispPageChanger entry, null where the object or its tween is missing; it stays
	/// empty until Init, so EnablePause does nothing before then.
	/// </summary>
	private UITweener[] pauseTarget = new UITweener[0];	// ポーズをかける対象（エフェクト以外のアニメーション）
	private TweenPauser tweenPauser = new TweenPauser();

	/// <summary>
	/// Values double as indices into pointTextName.
	/// </summary>
	public enum PointDraw
	{
		False = 0,
		True,
		Disable
	}

	//スタイル
	public enum PageStyle
	{
		Default = 0,
	}

	// ページ送りの矢印（dispPageChanger の並び：0＝前、1＝次）
	public enum PageArrow
	{
		A_LEFT = 0,
		A_RIGHT
	}

	/// <summary>
	/// Auto picks the label or the points from the page count; Text always uses the label, with
	/// visibility from the delegate or from the count rules.
	/// </summary>
	public enum PageNumberDisp
	{
		Auto = 0,
		Text,
	}

	//デストラクタ
	~PageCounter() {
		Term();
	}

	// 初期化
	//		pointNum	ポイントの数へ外部から指定して制御する場合設定する。
	//					負の数の時は、全てのポイントを使用する。
	public void Init(int total, int pointNum,
					PageCounter.ControlOtherDelegate codfunc = null,
					PageCounter.IsEnableDispDelegate iedfunc = null,
					PageCounter.PageCounterActiveObjectDelegate pcaodFunc = null)
	{
		// The delegates are stored first because SetActiveObject, called later in this method,
		// uses them.
		this.controlOtherFunc = codfunc;
		this.isEnableDispFunc = iedfunc;
		this.checkPageCounterActiveObjectFunc = pcaodFunc;

		// 総ページ数を取得
		TotalPageCount = total;

		// 初期のページ番号を指定
		firstIndex = 0;

		//最大表示数
		MaxPointNum = (pointNum<0)? dispPagePoint.Length : pointNum;
		// Example with six point sprites: pointNum -1 or 10 gives 6, and pointNum 4 gives 4.
		if( MaxPointNum > dispPagePoint.Length )
		{
			MaxPointNum = dispPagePoint.Length;
		}

		// 点描画用spriteの座標を再定義
		InitPointPos(MaxPointNum);

		// 背景画像の幅を再設定
		InitFrame(MaxPointNum);

		//オブジェクトの表示
		SetActiveObject(total, firstIndex);
		// Set after the visibility pass and before SetCurrentPageIndex, which does nothing while
		// this flag is false.
		enablePageCounter = true;

		// ページNo、点描画セット
		SetCurrentPageIndex(firstIndex);

		// ページチェンジボタンの表示
		bool sw = false;
		// Example: with no delegate, a total of 1 hides the buttons and a total of 2 shows them.
		if (this.isEnableDispFunc != null)
		{
			sw = this.isEnableDispFunc();
		}
		else
		{
			//総ページ数でチェック
			sw = total >= 2;
		}
		SetPageChanger(sw);

		//ポーズの取得
		pauseSwitch = false;
		// Rebuilt on each Init so its length follows dispPageChanger.
		pauseTarget = new UITweener[dispPageChanger.Length];
		for(int i=0; i<dispPageChanger.Length; i++)
		{
			if( dispPageChanger[i] != null )
			{
				UITweener target = dispPageChanger[i].GetComponent<UITweener>();
				pauseTarget[i] = target;
				
				// ページチェンジの「押しっぱなし対応ボタン」を取得
				UIImageButton target2 = dispPageChanger[i].GetComponent<UIImageButton>();
				pageChangerImageButton[i] = target2;
			}
			else
			{
				pauseTarget[i] = null;
				pageChangerImageButton[i] = null;
			}
		}
		
		//ページチェンジ有効ならリセットしとく
		if( sw )
		{
			// Runs after the loop because ResetPageChanger reads the pageChangerImageButton
			// entries filled there.
			ResetPageChanger();
		}
	}

	// 終了時
	public void Term()
	{
		// Clears only these two delegates; call Init again to install new ones.
		controlOtherFunc = null;
		isEnableDispFunc = null;
	}

	// 要素の表示非表示
	private void SetActiveObject(int totalIndex, int initIndex)
	{
		// Becomes the first argument of controlOtherFunc; it stays true unless a branch turns it
		// off.
		bool sw = true;
		
		switch(dispPageStyle)
		{
		// Example with six point sprites: a total of 0 hides both, 8 shows the label, 4 shows the
		// points, and 1 hides both and passes sw false.
		case PageNumberDisp.Auto:
			//ページ数によって、オブジェクトの表示を行う
			if( totalIndex <= 0 )
			{
				dispPageNumLabel.gameObject.SetActive(false);
				dispPagePointParent.SetActive(false);
				sw = false;
			}
			else if( totalIndex > dispPagePoint.Length )
			{	//数値表示
				dispPageNumLabel.gameObject.SetActive(true);
				dispPagePointParent.SetActive(false);
			}
			else if( totalIndex >= 2 )
			{	//ポイント表示
				dispPageNumLabel.gameObject.SetActive(false);
				dispPagePointParent.SetActive(true);
			}
			else
			{
				dispPageNumLabel.gameObject.SetActive(false);
				dispPagePointParent.SetActive(false);
				sw = false;
			}
			break;
		default:
		// Any value other than Auto falls through to this Text handling.
		case PageNumberDisp.Text:
			bool isText;
			bool isMark;
			bool isOther;
		
			if(this.checkPageCounterActiveObjectFunc != null)
			{
				this.checkPageCounterActiveObjectFunc(PageNumberDisp.Text, totalIndex,
						out isText, out isMark, out isOther);
			}
			else
			{
				// Built-in rules: a total of 0 shows nothing, 1 shows only the outside display,
				// and 3 shows the label and the outside display; points never show here.
				if( totalIndex <= 0 )
				{
					isText = false;
					isMark = false;
					isOther = false;
				}
				else if( totalIndex <= 1 )
				{
					isText = false;
					isMark = false;
					isOther = true;
				}
				else
				{
					isText = true;
					isMark = false;
					isOther = true;
				}
			}
			
			dispPageNumLabel.gameObject.SetActive(isText);
			dispPagePointParent.SetActive(isMark);
			sw = isOther;
			break;
		}

		// Runs after visibility is applied, so the callback sees the final state.
		if( this.controlOtherFunc != null )
		{
			this.controlOtherFunc(sw, totalIndex, initIndex);
		}
	}

	// 外部から、現在のページを指定できる
	public void SetCurrentPageIndex(int currentIndex)
	{
		// Auto repeats the test in SetActiveObject: a total above the sprite count draws the
		// label, otherwise the points.
		if( this.enablePageCounter )
		{
			switch(dispPageStyle)
			{
			case PageNumberDisp.Auto:
				if( this.TotalPageCount > this.dispPagePoint.Length )
				{
					SetPageNumberDraw(currentIndex, this.TotalPageCount);
				}
				else
				{
					SetPointDraw(currentIndex);
				}
				break;
			default:
			case PageNumberDisp.Text:
				SetPageNumberDraw(currentIndex, this.TotalPageCount);
				break;
			}
		}
	}

	// 対象の点描画可能な座標を再定義
	private void InitPointPos( int pointNum )
	{
		// Cleared first so that an early return leaves SetPointDraw disabled.
		this.enablePointDraw = false;

		if(null == this.pointOriginPos)
		{
			UIDebug.Log("pointOriginPos is null.");
			return;
		}

		if(null == this.dispPagePoint)
		{
			UIDebug.Log("dispPagePoint is null.");
			return;
		}

		// 指定した点の数にあわせて配置する
		float[] work = new float[pointNum];
		// Typography receives the point count, PointWidth and PointBetweenWidth and fills work;
		// its return is used as the row width for centering.
		float maxWidth = Typography.CalcPlacementCoordinate(ref work, pointNum, PointWidth, PointBetweenWidth, 0.0f);
		
		float[] setPos = new float[3];
		// Only setPos[0] is read below, as the base x for every point, with Center alignment about
		// pointOriginPos's world x.
		Typography.CalcTypographicAlignment(ref setPos, maxWidth, Typography.Alignment.Center, pointOriginPos.position.x);

		float posX = 0.0f;
		Vector3 setVec;
		for(int i=0; i<pointNum; i++)
		{
			if( dispPagePoint[i] != null )
			{
				// The position is the base plus the point's offset plus 6.0f, which equals half of
				// PointWidth; only x changes, y and z are kept.
				posX = setPos[0] + work[i] + 6.0f;
				setVec = dispPagePoint[i].transform.position;

				dispPagePoint[i].transform.position = new Vector3(posX, setVec.y, setVec.z);

				// 初期化の状態ではディスプレイ外へ（外部から初期状態化を行わないときのため）
				SetPointDrawTexture(i, PointDraw.False);
			}
		}
		// あまりの点の食い込み画像をInvisibleにする
		for(int i=pointNum; i<dispPagePoint.Length; i++)
		{
			// Sprites past pointNum get the Disable name instead of off.
			SetPointDrawTexture(i, PointDraw.Disable);
		}

		// Reached only when both references exist and every point has been placed.
		this.enablePointDraw = true;
	}

	// 点描画（onとoffのTextureを切り替えることで点描画の動作とする）
	private void SetPointDraw(int index)
	{
		// Does nothing until InitPointPos completes; an index outside 0..MaxPointNum-1 turns every
		// point off.
		if( this.enablePointDraw )
		{
			PointDraw dw = PointDraw.False;
			
			//現在のカーソル位置だけOn,それ以外はOff
			for(int i=0;i<MaxPointNum;++i)
			{
				dw = PointDraw.False;
				if( i == index)
				{
					dw = PointDraw.True;
				}
				
				SetPointDrawTexture(i, dw);
			}
		}
	}

	//点描画のテクスチャを変更する
	private void SetPointDrawTexture(int index, PointDraw drawType)
	{
		// Null sprite slots are skipped.
		if( dispPagePoint[index] != null )
		{	//テクスチャのチェンジ
			dispPagePoint[index].spriteName = this.pointTextName[(int)drawType];
		}
	}

	// 数値描画
	private void SetPageNumberDraw(int current, int total)
	{
		// Unity's object test is false for a null or destroyed label.
		if( dispPageNumLabel )
		{
			dispPageNumLabel.text = SetPageNumString(current, total);
		}
	}

	// 数値描画用のTextを生成
	private string SetPageNumString(int current, int total)
	{
		string retStr = string.Empty;

		// Converts the zero-based index to one-based: current 0 and total 5 give "1/5".
		retStr = (current+1) + "/" + total;

		return retStr;
	}

	// 背景の幅を再定義
	private void InitFrame(int pointNum)
	{
		int addX = 0;

		// Examples: 0, 1 or 2 points give 50; 5 points give 50 + 20 * 3 = 110.
		if( pointNum <= 1)
		{
			// １点以下の場合は最低幅を使用する
			addX = MinBGWidth;
		}
		else if( pointNum > this.dispPagePoint.Length )
		{
			// 数値表示の場合は最大幅を使用する
			addX = MaxBGWidth;
		}
		else
		{
			// ２点以上の場合は点の数に応じて幅を使用する
			addX = MinBGWidth + AddBGWidth * ( pointNum-2 );
		}

		// The width is applied as the frame's x scale, and y and z are kept.
		Vector3 setScale = this.dispPageFrame.transform.localScale;
		setScale.x = addX;
		this.dispPageFrame.transform.localScale = setScale;
	}

	// ページチェンジボタンの表示
	public void SetPageChanger(bool sw)
	{
		// Null entries are skipped, so a missing button is not an error.
		if( dispPageChanger != null )
		{
			for(int i=0; i<dispPageChanger.Length; i++)
			{
				if( dispPageChanger[i] != null )
				{
					dispPageChanger[i].SetActive(sw);
				}
			}
		}
	}

	//ページチェンジぼたんのリセット
	public void ResetPageChanger()
	{
		// Calls StartOnPress(false) on each cached button; nothing is cached before Init.
		if( pageChangerImageButton != null )
		{
			for(int i=0; i<pageChangerImageButton.Length; i++)
			{
				if( pageChangerImageButton[i] != null )
				{
					pageChangerImageButton[i].StartOnPress(false);
				}
			}
		}
	}
	
	
	//ページチェンジの対象ボタンを有効化orリセットする
	//	index…ボタンのインデックス
	//	mode…０＝画像を有効化して、エフェクト等、指定したアニメーション「2セット等、使用するのは1個を有効化するだけ」
	//		１＝画像をリセットする。
	//	target…finishするときのコールバックの対象（対象にコールバック用の関数を持たせておく必要あり）
	//	finishFunc…finish時にコールさせる関数
	public void ActPageChanger(int index, int mode, GameObject target=null, string finishFunc="")
	{
		// The components are looked up on every call, not cached.
		if( dispPageChanger != null && dispPageChanger[index] != null )
		{
			// 押しっぱなし対応ボタン
			UIImageButton imageButton = dispPageChanger[index].GetComponent<UIImageButton>();
			// アニメーション
			UIButtonPlayAnimation buttonPlayAnimation = dispPageChanger[index].GetComponent<UIButtonPlayAnimation>();
			// 効果音
			UIButtonSound buttonSound = dispPageChanger[index].GetComponent<UIButtonSound>();

			switch(mode)
			{
			// Any mode other than 1 behaves as 0.
			default:
			case 0:
				// 押しっぱなし対応ボタン
				if( imageButton != null )
				{
					imageButton.StartOnPress(true);
				}
				// アニメーション
				if( buttonPlayAnimation != null )
				{
					// Receiver and function name are set before StartPlay so the finish callback
					// goes to this call's target.
					buttonPlayAnimation.eventReceiver = target;
					buttonPlayAnimation.callWhenFinished = finishFunc;
					buttonPlayAnimation.StartPlay(true);
				}
				// 効果音
				if( buttonSound != null )
				{
					buttonSound.StartPlay();
				}
				break;
			case 1:
				// 押しっぱなし対応ボタン
				if( imageButton != null )
				{
					imageButton.StartOnPress(false);
				}
				// アニメーション
				if( buttonPlayAnimation != null )
				{	//指定したアニメーションをリセット
					// Clears the finish callback that mode 0 set; the sound needs no reset.
					buttonPlayAnimation.eventReceiver = null;
					buttonPlayAnimation.callWhenFinished = string.Empty;
				}
				break;
			}
		}
	}
	
	//ポーズ処理（エフェクトはのぞく）
	public void EnablePause(bool sw)
	{
		// ポーズはアニメーションデータを持っているものだけ
		if (pauseSwitch != sw && pauseTarget.Length >= 1)
		{	//途中送りに対応
			// Turning on calls SetPause(true) on the tween targets and turning off calls Revert;
			// pauseSwitch changes only when one of these runs.
			if(sw)
			{	//Onの処理
				tweenPauser.SetPause(pauseTarget, true);
			}
			else
			{	//Offの処理
				tweenPauser.Revert(pauseTarget);
			}
			pauseSwitch = sw;
		}
	}
	
}
