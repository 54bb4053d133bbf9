/*
 * Plays system sound effects and streamed melodies, with an optional time limit on melodies. Setup
 * registers callbacks so that UIButtonSound and UIPopupList sounds go through PlaySystemSe. PlayMe
 * and PlayMeLimit open and start a stream and set isMePlay. MonitorMe must then be polled, because
 * it is the code that closes the stream and clears the flag when playback ends or the limit runs
 * out.
 */
using Debug = cpp.Debug;
public static class GUISound
{
	private static float _fLimitTime = 0.0f;
	private static float _fPlayStartTime = 0.0f;
	private static bool isMePlay = false;

	public static void Setup()
	{
		UIButtonSound.SetPlaySoundMethod( new UIButtonSound.PlaySoundDelegate( PlaySoundForUIButtonSound ) );
		UIPopupList.SetPlaySoundMethod( new UIPopupList.PlaySoundDelegate( PlaySoundForUIPopupList ) );
	}

	/**
	 * システムSEを再生する
	 * @param	seId	SEのID
	 */
	public static void PlaySystemSe(SystemSeCall.SystemSeId seId)
	{
		// DUMMY means "no sound", so it is filtered out before reaching SystemSeCall.
		if( seId != SystemSeCall.SystemSeId.DUMMY )
		{
			SystemSeCall.Play(seId);
		}
	}

	/**
	 * メロディーを再生する
	 * @param	meNo	演奏するメロディの番号
	 * @param	bBlockInput メロディの演奏中は入力を禁止するかどうか
	 */
	public static void PlayMe( int meNo, bool bBlockInput = true )
	{
		// Only one melody at a time: calling PlayMe again before MonitorMe has returned false
		// trips this assert.
		Debug.Assert( isMePlay == false );
		dq_sound.OpenStreamingMe( meNo, false );
		dq_sound.PlayStreamingMe( bBlockInput );
		isMePlay = true;
	}

	/**
	 * プレイ中かどうか
	 * @return	プレイしていればtrue、していなければfalseを返す
	 */
	public static bool IsPlayMe()
	{
		return isMePlay; 
	}

	/**
	 * メロディーを再生する（制限時間つき）
	 * @param	meNo	演奏するメロディの番号
	 * @param	fLimitTime	演奏開始から演奏を強制的に終了するまでの時間（0の場合は制限しない）
	 * @param	bBlockInput メロディの演奏中は入力を禁止するかどうか
	 */
	public static void PlayMeLimit( int meNo, float fLimitTime, bool bBlockInput = true )
	{
		_fLimitTime = fLimitTime;
		// A start time of 0 means "not yet started". MonitorMe records Time.time on the first poll
		// where the stream is open, so the limit counts from that moment, not from this call.
		_fPlayStartTime = 0.0f;

		PlayMe( meNo, bBlockInput );
	}

	/**
	 * メロディ演奏の監視
	 * メロディを演奏中かどうか、制限時間をオーバーしたかどうかをチェックする
	 * @return	メロディが演奏中の場合はtrue、演奏中でない場合はfalseを返す
	 */
	public static bool MonitorMe()
	{
		// 演奏中でなければfalseを返す
		if( isMePlay == false )
		{
			return false;
		}

		// 演奏が終わっているかのチェック
		if( dq_sound.IsNowPlayingStreamingMe( -1 ) == false )
		{
			dq_sound.CloseStreamingMe();
			isMePlay = false;
			// The limit is cleared so that a later plain PlayMe call is not cut short by an old
			// limit.
			_fLimitTime = 0.0f;
			return false;
		}

		// 制限時間をオーバーしていないかのチェック
		if( _fLimitTime > 0.0f )
		{
			if( _fPlayStartTime == 0.0f )
			{
				if( dq_sound.IsOpenStreamingMe() == true )
				{
					_fPlayStartTime = UnityEngine.Time.time;
				}
			}
			else
			{
				// Example: with a limit of 3.0 and a recorded start of 10.0, the stream is closed
				// on the first poll at or after time 13.0.
				if( UnityEngine.Time.time - _fPlayStartTime >= _fLimitTime )
				{
					dq_sound.CloseStreamingMe();
					isMePlay = false;
					_fLimitTime = 0.0f;
					return false;
				}
			}
		}

		return true;
	}

	private static void PlaySoundForUIButtonSound( UIButtonSound btnSound )
	{
		PlaySystemSe( btnSound.seId );
	}

	private static void PlaySoundForUIPopupList( SystemSeCall.SystemSeId seId )
	{
		PlaySystemSe( seId );
	}
}
