/*
 * Scrolls a staff roll through two looping position tweens, A and B, with B starting after its
 * delay; it also shows a three-label block for fading. Three hidden label templates get their text
 * set and are cloned under whichever tween panel an entry belongs to.
 * CalcAddToScreenScrollPosition replays the timing ahead of play, giving each entry a parent
 * panel, a Y offset and a page index. StartScroll then clones pages 0 and 1, and each loop end of
 * a panel clears its clones and adds the next page. The calculation must run before StartScroll,
 * which zeroes the B delay that the calculation reads.
 */
using System;
using UnityEngine;

// スタッフロール専用ウインドウ
public class StaffRollWindow : GUIDelayWindow
{
	// ウインドウ内で使用するオブジェクトリスト
	private enum ListIndex
	{
		LabelTitle = 0,
		LabelStaff,
		LabelJob,

		TweenScrollA = 0,
		TweenScrollB,
	};

	private StaffRollData	 _staffRollData;
	/// <summary>
	/// The page most recently added to the screen; StartScroll leaves it at 1, and each loop end of
	/// either panel raises it by one.
	/// </summary>
	private int				 _scrollPageIndex;

	public StaffRollWindow()
	{
	}

	public int ScrollPageIndex
	{
		get
		{
			return _scrollPageIndex;
		}
	}

	// 必要な記述をする
	public void BeginSetting()
	{
		// コールバック設定
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].onReachedLoopTerminal = WhenReachedLoopTerminal;
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].onReachedLoopTerminal = WhenReachedLoopTerminal;

		// テキストのトランスフォーム初期化
		TweenPosition scrollA = windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA] as TweenPosition;
		Vector3 vec = new Vector3(scrollA.from.x, scrollA.from.y, 0.0f );
		// Templates start at A's from position and inactive; only their clones are switched on.
		windowPrefabTag.textList[(int)ListIndex.LabelStaff].transform.localPosition = vec;
		windowPrefabTag.textList[(int)ListIndex.LabelTitle].transform.localPosition = vec;
		windowPrefabTag.textList[(int)ListIndex.LabelJob].transform.localPosition = vec;
        windowPrefabTag.textList[(int)ListIndex.LabelStaff].gameObject.SetActive(false);
        windowPrefabTag.textList[(int)ListIndex.LabelTitle].gameObject.SetActive(false);
        windowPrefabTag.textList[(int)ListIndex.LabelJob].gameObject.SetActive(false);

		_scrollPageIndex = 0;
	}

	// スタッフロールに表示するデータをセット
	public void SetStaffRollData( StaffRollData data )
	{
		_staffRollData	= data;
	}

	public override void Dispose()
	{
		base.Dispose();

		_staffRollData = null;
	}

	// ループ末端到達時に呼ばれる関数
	private void WhenReachedLoopTerminal(UITweener tween)
	{
		// ループしたタイミングで同一オブジェクトを削除
		foreach( Transform child in tween.transform )
		{
			// Clears only the panel that looped, leaving the other panel's text in place.
			Destroy( child.gameObject );
		}

		// Pages 0 and 1 were placed by StartScroll, so the first loop end adds page 2.
		_scrollPageIndex++;

		// aidebugでデータセットしてるので必ずnull以外なはず
		Debug.Assert( _staffRollData != null );
		if( _staffRollData != null )
		{
			// 2ページ目以降の表示されるセリフを設定
			AddToScreenScroll( _staffRollData, _scrollPageIndex );
		}
	}

	// スクロール開始
	public void StartScroll( bool restart = false )
	{
		if( restart == false )
		{
			// 再生位置を初期位置に
			windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].Reset();
			windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].Reset();
		}

		// The delay is zeroed here, so CalcAddToScreenScrollPosition, which reads B's delay, gives
		// different pages if run after this.
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].ignoreTimeScale = false;
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].ignoreTimeScale = false;
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].delay = 0.0f;
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].delay = 0.0f;

		// 再生
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].Play(true);
		UICamera.UnlockInput( windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].name );
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].Play(true);
		UICamera.UnlockInput( windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].name );

		// 1ページ目を設定
		for( int i = 0; i < 2; i++ )
		{
			_scrollPageIndex = i;
			AddToScreenScroll( _staffRollData, _scrollPageIndex );
		}

		return;
	}

	public void PauseScroll()
	{
	}

	// スクロール停止
	public void StopScroll()
	{
		// 再生位置を開始位置に進める
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].PlayImmediate( true );
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].PlayImmediate( true );

		// 文字を消し去る
		foreach (Transform child0 in windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].transform)
		{
			Destroy(child0.gameObject);
		}
		foreach (Transform child1 in windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].transform)
		{
			Destroy(child1.gameObject);
		}

		// With clones destroyed and tweens reset, a following StartScroll(false) begins from empty
		// panels.
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].Reset();
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].Reset();
	}


	public UIWidget[] StartFade()
	{
		// フェード開始
		AddToScreenFade();

		// フェード中のWidgetのRendererQueueの設定の為、
		// Widgetのインスタンスを返す。
		UIWidget[] widgets = windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].gameObject.GetComponentsInChildren<UIWidget>();

		// Includes every UIWidget under panel A: the fade labels plus any scroll clones still
		// there.
		return widgets;
	}

	public void EndFade()
	{
		// フェード終了
		foreach (Transform child in windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].transform)
		{
			Destroy(child.gameObject);
		}
	}

	// セリフ表示の上書き
	public void ApplyStaff(string str)
	{
		windowPrefabTag.textList[(int)ListIndex.LabelStaff].text = ParseTag( str );
	}

	// 肩書表示の上書き
	public void ApplyJob(string str)
	{
		windowPrefabTag.textList[(int)ListIndex.LabelJob].text = ParseTag( str );
	}

	// スタッフ表示の上書き
	public void ApplyTitle(string str)
	{
		windowPrefabTag.textList[(int)ListIndex.LabelTitle].text = ParseTag( str );
	}

	// タグを解析した文字列を返す
	private string ParseTag(string str)
	{
		// Null or empty input skips the parser. Otherwise the text runs through CMessage with the
		// common message buffer, and the pieces written into msg.Text are joined with no
		// separator.
		if (str == null || str == String.Empty)
		{
			return string.Empty;
		}

		TempMessageControl msg = new TempMessageControl();
		CMessage cMessage = new CMessage(msg);
		cMessage.SetBuff(MessageManager.GetCommonMsg());
		cMessage.MakeMesWin(str);

		return String.Join(null, msg.Text);
	}

	// ページめくりに使う関数
	private void AddToScreenScroll( StaffRollData data, int pageIndex )
	{
		for( int i = 0; i < data.ScrollDataNum; i++ )
		{
			if( data.GetScrollData( i ).pageIndex == pageIndex )
			{
				int labelIndex = 0;
				// The template's text is set before it is cloned, so the clone carries that text;
				// Wait and other types hit continue and create nothing.
				switch( data.GetScrollData( i ).fontType )
				{
					case StaffRollScrollData.FontType.Title:
						ApplyTitle( data.GetScrollData( i ).text );
						labelIndex = (int)ListIndex.LabelTitle;
						break;
					case StaffRollScrollData.FontType.Job:
						ApplyJob( data.GetScrollData( i ).text );
						labelIndex = (int)ListIndex.LabelJob;
						break;
					case StaffRollScrollData.FontType.Staff:
						ApplyStaff( data.GetScrollData( i ).text );
						labelIndex = (int)ListIndex.LabelStaff;
						break;
					default:
						continue;
				}

				// オブジェクト生成して、親に登録
				GameObject obj = Instantiate( windowPrefabTag.textList[labelIndex].gameObject ) as GameObject;
				// Parent and Y come from CalcAddToScreenScrollPosition; X and Z are kept from the
				// template, which BeginSetting placed at A's from position.
				obj.transform.parent				= data.GetScrollData( i ).parent;
				obj.transform.localPosition
									= new Vector3( obj.transform.localPosition.x,
					data.GetScrollData( i ).positionY, obj.transform.localPosition.z );
				obj.SetActive( true );
			}
		}
	}

	// 全スクロールデータを画面用のスクロールデータに変換、スクロールを開始しているか分からないので
	// 画面用スクロールデータからスクロールデータに変換方法は無理かも
	public int CalcAddToScreenScrollPosition( StaffRollData data )
	{
		// 1/n秒幅で計算
		float time      = 0.0f;
		float updateced = 0.0f;
		float waited    = 0.0f;
		float factor0   = 0.0f;
		float factor1	= 0.0f;
		int i			= 0;
		int pageIndex	= 0;
		bool bWait		= false;

		while( i < data.ScrollDataNum )
		{
			// Simulates play in fixed steps: with App.FixedFrameRate 30 each step is 1/30 s.
			// factor0 and factor1 track how far A and B are through their loop.
			float delta = 1.0f / App.FixedFrameRate;

			factor0 += ( windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].amountPerDelta * delta );
			// B advances only after its delay; if no wrap has happened yet, the first step past
			// the delay raises pageIndex from 0 to 1.
			if( time > windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].delay )
			{
				// 初回ループ終了後しか設定しない(パネル表示初回時)
				if( pageIndex == 0 )
				{
					pageIndex++;
				}
				factor1 += ( windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].amountPerDelta * delta );
			}

			// Each wrap of either factor starts a new page and keeps only the fractional part, so
			// 1.02 becomes 0.02.
			if( factor0 > 1.0f )
			{
				// ページめくり
				pageIndex++;
				factor0 -= Mathf.Floor( factor0 );
			}
			if( factor1 > 1.0f )
			{
				// ページめくり
				pageIndex++;
				factor1 -= Mathf.Floor( factor1 );
			}

			// One entry is consumed every GetScrollUpdateCount seconds. A Wait entry holds i until
			// waitTime has passed, and no entries are placed during that time.
			if( time >= updateced )
			{
				// データ更新
				// ただし、待機時間中はデータが増えない
				if( data.GetScrollData( i ).fontType == StaffRollScrollData.FontType.Wait )
				{
					if( bWait == false )
					{
						waited = time;
						waited += data.GetScrollData( i ).waitTime;
						bWait = true;
					}
				}
				else if( data.GetScrollData( i ).fontType == StaffRollScrollData.FontType.Title ||
					data.GetScrollData( i ).fontType == StaffRollScrollData.FontType.Job ||
					data.GetScrollData( i ).fontType == StaffRollScrollData.FontType.Staff )
				{
					SettingScrollPostion( data.GetScrollData( i ), factor0, factor1, pageIndex );
				}

				if( bWait == false )
				{
					i++;
				}
				updateced += GetScrollUpdateCount();
			}
			if( bWait && time >= waited )
			{
				// 待機時間を経過したら、終わったデータを次
				i++;
				bWait		= false;
			}

			time += delta;
		}

		// 初期ページ加算
		return pageIndex + 1;
	}

	// m_scrollにスクロール用のデータを設定で、両立できなかつたのは、何もしてない時間がある為
	private void SettingScrollPostion( StaffRollScrollData data, float factorA, float factorB, int pageIndex )
	{
		// 再生開始時間で当たりを付ける(TweenScrollA before TweenScrollB、小さい再生時間から設定)
		TweenPosition scrollA = windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA] as TweenPosition;
		// Length of A's travel in Y, used to turn a factor into a local offset.
		float length	 = Mathf.Abs( scrollA.to.y - scrollA.from.y );

		bool bTypeA	= false;
		bool bTypeB	= false;

		// An entry goes to A while A is in its first half, otherwise to B while B is in its first
		// half, otherwise to the panel with the smaller factor. Length 600 and factorA 0.25 give
		// parent A and positionY -150.
		if( factorA < 0.5f )
		{
			bTypeA = true;
			// まだB(後続)の移動が始まらない時
		}
		else if( factorB < 0.5f )
		{
			bTypeB = true;
			// Bの移動が始まったがAの移動が終わらない時(長いストーリーズレ)
		}
		else if( factorA < factorB )
		{
			bTypeA = true;
		}
		else
		{
			bTypeB = true;
		}

		if( bTypeA )
		{
			data.parent					= windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].gameObject.transform;
			data.positionY				= length * factorA * -1.0f;
		}
		if( bTypeB )
		{
			data.parent					= windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].gameObject.transform;
			data.positionY				= length * factorB * -1.0f;
		}

		// スクロールの対象ページを設定
		data.pageIndex = pageIndex;
	}

	// ページめくりに使う関数
	private void AddToScreenFade()
	{
		// オブジェクト生成して、親に登録
		GameObject staffObj = Instantiate( windowPrefabTag.textList[(int)ListIndex.LabelTitle].gameObject ) as GameObject;
		// staffObj is cloned from the title template and titleObj from the staff template;
		// titleObj is placed at Y 568 and the others stack from there.
		GameObject jobObj   = Instantiate( windowPrefabTag.textList[(int)ListIndex.LabelJob].gameObject ) as GameObject;
		GameObject titleObj = Instantiate( windowPrefabTag.textList[(int)ListIndex.LabelStaff].gameObject ) as GameObject;

		Transform parent = windowPrefabTag.tweenList[0].gameObject.transform;
		staffObj.transform.parent				= parent;
		jobObj.transform.parent					= parent;
		titleObj.transform.parent				= parent;

		// 位置調整
		float TITLE	= 568.0f;
		// A job text height of 40 and a normal height of 20 give JOB 628; a title height of 30
		// then gives STAFF 678.
		float JOB	= TITLE + TextUtility.GetTextHeight( windowPrefabTag.textList[ (int)ListIndex.LabelJob] ) + GetNormalLabelHeight();
		float STAFF	= JOB   + TextUtility.GetTextHeight( windowPrefabTag.textList[ (int)ListIndex.LabelTitle] ) + GetNormalLabelHeight();
		titleObj.transform.localPosition		= new Vector3( titleObj.transform.localPosition.x, TITLE, titleObj.transform.localPosition.z );
		jobObj.transform.localPosition			= new Vector3( jobObj.transform.localPosition.x, JOB, jobObj.transform.localPosition.z );
		staffObj.transform.localPosition		= new Vector3( staffObj.transform.localPosition.x, STAFF, staffObj.transform.localPosition.z );

		staffObj.SetActive( true );
		jobObj.SetActive( true );
		titleObj.SetActive( true );
	}

	// 在籍のテキストが動く最小単位
	public float GetScrollUpdateCount()
	{
		TweenPosition scrollA = windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA] as TweenPosition;
		float length	 = Mathf.Abs( scrollA.to.y - scrollA.from.y );
		// Time the tween needs to move one line: length 600, line height 30 and duration 10 give
		// 20 lines and 0.5 s per line.
		float update	 = length / GetNormalLabelHeight();
		float width		 = scrollA.duration / update;
		return width;
	}

	// 標準の高さを返す
	private float GetNormalLabelHeight()
	{
		// Height of a single line, measured from the staff label with a one-character sample.
		return TextUtility.GetTextHeight( windowPrefabTag.textList[(int)ListIndex.LabelStaff], "|" );
	}

	// フェードの終わりの色
	public Color GetFadeColorDark()
	{
		Color c = windowPrefabTag.textList[(int)ListIndex.LabelStaff].color;
		// Same colour as the staff label with alpha 0; GetFadeColorBright keeps its alpha.
		return new Color( c.r, c.g, c.b, 0.0f );
	}
	// フェードの終わりの色
	public Color GetFadeColorBright()
	{
		Color c = windowPrefabTag.textList[(int)ListIndex.LabelStaff].color;
		return new Color( c.r, c.g, c.b, c.a );
	}

	// スクロールの速度
	public void SetTweenDuration( float speed )
	{
		// Multiplies rather than sets, so a speed of 2 doubles the durations and calling it twice
		// with 2 quadruples them; B's delay scales with them.
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].duration *= speed;
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].duration *= speed;
		windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB].delay	 *= speed;
	}

	// フェードの速度
	public float GetScreenDuration()
	{
		return windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA].duration  / 2.0f;
	}

	// 本来は補正されるTweenFactorを手動調整する
	public void AdjustTweenFactor( float margin )
	{
		UITweener scrollA = windowPrefabTag.tweenList[(int)ListIndex.TweenScrollA];
		UITweener scrollB = windowPrefabTag.tweenList[(int)ListIndex.TweenScrollB];
		scrollA.tweenFactor += ( scrollA.amountPerDelta * margin );

		// 最初のポジションWindowするサンプルがゴチャゴチャになったか、リファクタすれば変化する？
		// 2ページ目以降ならパネルに対するスキップ量を同一の処理にする
		if( _scrollPageIndex < 2 )
		{
			// Before page 2, B is kept half a loop behind A and clamped to 0..1: A at 0.7 puts B
			// at 0.2, and A at 0.3 puts B at 0.
			scrollB.tweenFactor = Mathf.Clamp( scrollA.tweenFactor - 0.5f, 0.0f, 1.0f );
		}
		else
		{
			// From page 2 on, B advances by the same margin at its own rate.
			scrollB.tweenFactor += ( scrollB.amountPerDelta * margin ); 
		}
	}
}
