/*
 * Runs a message window as a per-frame state machine: a caller calls one Main overload each frame
 * with the same arguments until it returns true. The first call opens the window, optionally
 * fading the background, and enters Disp. Later calls count each input as one page advance and
 * enter Term once the count reaches the page total. Term fades the background back and resets to
 * None. The state is static and shared by both overloads, so one box runs at a time; GetResult and
 * IsMessageClick read what the last call stored.
 */
namespace MsgUtil
{
	public static class MessageBox
	{
		private enum eSeq
		{
			None = 0,
			Disp,
			Term,
		}

		/// <summary>
		/// None before opening, Disp while waiting for input, Term for the single call that closes
		/// and resets to None.
		/// </summary>
		private static eSeq						_seq	= eSeq.None;
		/// <summary>
		/// Last value read from GetInputResult; it stays set after the box closes, so GetResult
		/// still reports the input that ended it.
		/// </summary>
		private static MessageWindowUtility.InputResult	_result		= MessageWindowUtility.InputResult.None;
		/// <summary>
		/// Count of inputs received since the window opened, one per page advance.
		/// </summary>
		private static int						_msgCnt;

        /// <summary>
        /// テキストボックスメインル処理
        /// </summary>
        public static bool Main( CMessage cmsg, string[] msgs, bool fade, MessageWindow.Style style, MessageWindow.Style end_style = MessageWindow.Style.None, MessageWindow.Position position = MessageWindow.Position.Unknown, bool is_page_cursor = false, bool is_auto_close = false, bool is_play_close_se = true)        
		{
			bool ret = false;

			if( _seq == eSeq.None ){
				MessageBox_NoneSeq_String( msgs, fade, style, position, is_page_cursor, is_auto_close, is_play_close_se );
			}
			else if( _seq == eSeq.Disp ){
				MessageBox_DispSeq_String( msgs, style, end_style );
			}
			// Checked separately from the else-if above, so a Disp step that reaches the end
			// closes and returns true on that same call.
			if( _seq == eSeq.Term ){
				MessageBox_TermSeq(fade);
				ret = true;
			}
			return ret;
		}		
		
		/// <summary>
		/// NONE -> DISP 待機状態
		/// </summary>
		/// <param name="msgs">メッセージリスト</param>
		/// <param name="fade">フェードするか</param>
		/// <param name="style">表示スタイル</param>
		/// <param name="position">対象位置（nullならセンター）</param>
		/// <param name="is_page_cursor">ページカーソルを有効にする</param>
		/// <param name="is_auto_close">自動で閉じる</param>
        /// <param name="is_play_close_se">一般的な文章が閉じるSE</param>
		private static void MessageBox_NoneSeq_String( string[] msgs, bool fade, MessageWindow.Style style, MessageWindow.Position position, bool is_page_cursor, bool is_auto_close, bool is_play_close_se )
		{
			if( fade ){
				MessageWindowUtility.FadeBg( false ); 
			}
			MessageWindowUtility.Open( msgs, style, position, is_page_cursor, is_auto_close );
			MessageWindowUtility.SetPlayCloseSe( is_play_close_se );
			// Reset so page counting for a new box starts from zero.
			_msgCnt = 0;
			_seq = eSeq.Disp;
		}

		/// <summary>
		/// DISP 状態（入力待ち）
		/// </summary>
		/// <param name="msgs">メッセージリスト</param>
		/// <param name="style">ウインドウの表示スタイル</param>
		/// <param name="end_style">ページ切り替わりの時のスタイル</param>
		private static void MessageBox_DispSeq_String( string[] msgs, MessageWindow.Style style, MessageWindow.Style end_style )
		{
			_result = MessageWindowUtility.GetInputResult();

			if( _result != MessageWindowUtility.InputResult.None ) {
				// Any non-None result, whatever its kind, advances the count by one.
				++_msgCnt;

				// 強制のスタイル変更だが「.Message」の時はフェードアウトではなく
				// 単純に閉じる
				if( end_style != MessageWindow.Style.None &&
					end_style != style &&
					MessageBox_IsLastPage_String( msgs ) )
				{
					// Applied only on the last page; with Message style the box closes at once
					// instead of waiting for the end check.
					MessageWindowUtility.SetStyle( end_style );	
					if(end_style == MessageWindow.Style.Message)
					{
						_seq = eSeq.Term;	// スタイルの変更が入った時
											// "Message"ならクローズ状態へ
					}
				}
				
				// 終端判定
				if( MessageBox_IsEnd_String( msgs ) ) {
					_seq = eSeq.Term;
				}
			}
		}

		/// <summary>
		/// 最終ページか
		/// </summary>
		/// <param name="msgs">メッセージリスト</param>
		/// <returns>true : 最終ページ</returns>
		private static bool MessageBox_IsLastPage_String( string[] msgs )
		{
			// With 3 strings and GetAddCount returning 1, this is true only when _msgCnt is
			// exactly 3.
			return _msgCnt == 
				( msgs.Length - 1 + MessageWindowUtility.GetAddCount() );
		}

		/// <summary>
		/// 終端か判定
		/// </summary>
		/// <returns>true : 終端</returns>
		private static bool MessageBox_IsEnd_String( string[] msgs )
		{
			// With 3 strings and GetAddCount returning 0, the third input makes _msgCnt 3 and ends
			// the box.
			return _msgCnt >= 
				( msgs.Length + MessageWindowUtility.GetAddCount() );
		}


        /// <summary>
        /// テキストボックスメインル処理
        /// </summary>
        public static bool Main( CMessage cmsg, int[] msgNo, bool fade, MessageWindow.Style style, MessageWindow.Style	end_style= MessageWindow.Style.None, MessageWindow.Position	position = MessageWindow.Position.Unknown, bool is_page_cursor = false, bool is_auto_close = false, bool is_play_close_se = true )
		{
			bool ret = false;

			if( _seq == eSeq.None ){
				MessageBox_NoneSeq_Int( msgNo, fade, style, position, is_page_cursor, is_auto_close, is_play_close_se );
			}
			else if( _seq == eSeq.Disp ){
				MessageBox_DispSeq_Int( msgNo, style, end_style, cmsg);
			}
			if( _seq == eSeq.Term ){
				MessageBox_TermSeq(fade);
				ret = true;
			}
			return ret;
		}
		
		/// <summary>
		/// MessageBox_NoneSeq のint型ID版
		/// </summary>
		/// <param name="msgNo">メッセージIDリスト</param>
		/// <param name="fade">フェードするか</param>
		/// <param name="style">表示スタイル</param>
		/// <param name="position">対象位置（nullならセンター）</param>
		/// <param name="is_page_cursor">ページカーソルを有効にする</param>
		/// <param name="is_auto_close">自動で閉じる</param>
        /// <param name="is_play_close_se">一般的な文章が閉じるSE</param>
		private static void MessageBox_NoneSeq_Int( int[] msgNo, bool fade, MessageWindow.Style style, MessageWindow.Position position, bool is_page_cursor, bool is_auto_close, bool is_play_close_se )
		{
			if( fade ){
				MessageWindowUtility.FadeBg( false ); 
			}
			MessageWindowUtility.Open( msgNo, style, position, is_page_cursor, is_auto_close );
			MessageWindowUtility.SetPlayCloseSe( is_play_close_se );
			_msgCnt = 0;
			_seq = eSeq.Disp;
		}

		/// <summary>
		/// MessageBox_DispSeq のint型ID版
		/// </summary>
		/// <param name="msgNo">メッセージIDリスト</param>
		/// <param name="style">ウインドウの表示スタイル</param>
		/// <param name="end_style">ページ切り替わりの時のスタイル</param>
		private static void MessageBox_DispSeq_Int( int[] msgNo, MessageWindow.Style style, MessageWindow.Style end_style, CMessage cmsg)
		{
			_result = MessageWindowUtility.GetInputResult();

			if( _result != MessageWindowUtility.InputResult.None ) {
				++_msgCnt;

				// 強制のスタイル変更だが「.Message」の時はフェードアウトではなく
				// 単純に閉じる
				if( end_style != MessageWindow.Style.None &&
					end_style != style &&
					MessageBox_IsLastPage_Int( msgNo,cmsg) )
				{
					MessageWindowUtility.SetStyle( end_style );	
					if(end_style == MessageWindow.Style.Message)
					{
						_seq = eSeq.Term;	// スタイルの変更が入った時
											// "Message"ならクローズ状態へ
					}
				}
				
				// 終端判定
				if( MessageBox_IsEnd_Int( msgNo,cmsg) ) {
					_seq = eSeq.Term;
				}
			}
		}

		/// <summary>
		/// MessageBox_IsLastPage のint型ID版
		/// </summary>
		/// <param name="msgNo">メッセージIDリスト</param>
		/// <returns>true : 最終ページ</returns>
		private static bool MessageBox_IsLastPage_Int( int[] msgNo,CMessage cmsg )
		{
			// Uses >= and the page count from cmsg, so with 4 pages it is true from the third
			// input onward.
			return _msgCnt >= 	
				( cmsg.GetPageNum() - 1 );
		}

		/// <summary>
		/// MessageBox_IsEnd のint型ID版
		/// </summary>
		/// <returns>true : 終端</returns>
		private static bool MessageBox_IsEnd_Int( int[] msgNo ,CMessage cmsg)
		{// strのページ数ではなくCMessageのページ数を見ることでロード前後を含めて正しく終了判定が行える
			// With GetPageNum returning 4, the fourth input ends the box.
			return _msgCnt >= cmsg.GetPageNum();
		}
		/// <summary>
		/// 結果を取得
		/// </summary>
		/// <returns>ユーザー入力結果</returns>
		public static MessageWindowUtility.InputResult GetResult()
		{
			return _result;
		}

		public static bool IsMessageClick( int count )
		{
			bool ret = false;

			// Example: after the first input _msgCnt is 1 and _result is non-None, so
			// IsMessageClick(1) returns true on that frame.
			if( _result != MessageWindowUtility.InputResult.None ) {
				if( _msgCnt == count ) {
					ret = true;
				}
			}
			return ret;
		}
		/// <summary>
		/// 終了処理
		/// </summary>
		private static void MessageBox_TermSeq(bool fade)
		{
			// Pass the same fade value as at open so a background faded at open is restored.
			if( fade ){
				MessageWindowUtility.FadeBg( true );
			}
			// Back to None so the next Main call opens a new window; _result is left as is.
			_seq = eSeq.None;
		}
	}
}
