/*
 * Implements the sound-related script commands plus a few object-handle commands, each with the
 * same handler signature. Every handler reads its arguments in order with
 * ScriptFunc.GetStackInt/GetStackFloat/GetStackString, advancing stack after each read, and often
 * branches on argc or on the type of the next stack slot. Most work is handed to snd_mngr, to the
 * dqCScene held in mData.mEventScene, or to mData.mEventStreamMan. Values for the script are
 * written back with ScriptFunc.SetStack into the slots after the arguments that were read. Bad
 * input is reported by throwing ScriptAssertException, several commands always throw, and
 * _EOH_SET_ROT uses the retry parameter to put off its work.
 */
using UnityEngine;
using System;

///==========
/// 拡張命令　サウンド
///==========
/// 
public partial class ScriptExtFunctionCode
{
	//// [SE] エフェクトサウンドのボリュームを設定する
	//	SndID snd_id,   // くくり番号
	//	int port,   // ポート番号　　　　0<=port
	//	int vol,    // ボリューム値　    0<=vol<=127　デフォルト値：127
	//	int time    // 時間　            0<=time　　　単位:msec　デフォルト値：0
	public bool _SND_SET_SE_VOL( ScriptStack stack, int argc, ref int retry, object obj){
		// The first two arguments are always the sound group and the port; how the rest is read
		// depends on argc.
		SND_ID snd_id	= (SND_ID)ScriptFunc.GetStackInt( stack++);	// くくり番号
		int port		= ScriptFunc.GetStackInt( stack++);	// ポート番号
		int time		= 0;	// ループ無し

		// Any argc other than 3 or 4 reads only the first two arguments, changes no volume and
		// still returns true.
		switch(argc){
		case 3:
			// The volume's stack type picks the call: an int goes to sndSetSeVol and a float goes
			// to sndSetSeVolf, so the script chooses the scale by how it writes the number.
			switch ( stack.GetStackType()){
			case SCRIPT_DATA_TYPE.TYPE_INT:
				int vol = ScriptFunc.GetStackInt( stack++);	// ボリューム値
				snd_mngr.sndSetSeVol( snd_id,port,vol,time);
				break;
			case SCRIPT_DATA_TYPE.TYPE_FLOAT:
				float volf = ScriptFunc.GetStackFloat( stack++);	// ボリューム値
				snd_mngr.sndSetSeVolf( snd_id,port,volf,time);	// ソフト上での音量を指定する。127*volf
				break;
			default:
				throw new ScriptAssertException( "_SND_SET_SE_VOL: GetStackType() unknown");
			}
			break;
		case 4:
			// With four arguments the third is the time and the fourth is the volume, so the order
			// differs from the three-argument form, where the volume is third and time stays 0.
			time = ScriptFunc.GetStackInt( stack++);
			switch ( stack.GetStackType()){
			case SCRIPT_DATA_TYPE.TYPE_INT:
				int vol = ScriptFunc.GetStackInt( stack++);	// ボリューム値
				snd_mngr.sndSetSeVol( snd_id,port,vol,time);
				break;
			case SCRIPT_DATA_TYPE.TYPE_FLOAT:
				float volf = ScriptFunc.GetStackFloat( stack++);	// ボリューム値
				snd_mngr.sndSetSeVolf( snd_id,port,volf,time);	// ソフト上での音量を指定する。127*volf
				break;
			default:
				throw new ScriptAssertException( "_SND_SET_SE_VOL: GetStackType() unknown");
			}
			break;
		}

		return	( true);
	}

	//// [SE] エフェクトサウンドのパン値を設定する
	//	SndID snd_id,   // くくり番号
	//	int port,   // ポート番号　　　　0<=port
	//	int pan,    // パン値　          0<=vol<=127　デフォルト値：64
	//	int time    // 時間　            0<=time　　　単位:msec デフォルト値：0
	public bool _SND_SET_SE_PAN( ScriptStack stack, int argc, ref int retry, object obj){
		// Unlike the volume command, pan is always the third argument and is read before argc is
		// checked.
		SND_ID snd_id	= (SND_ID)ScriptFunc.GetStackInt( stack++);	// くくり番号
		int port		= ScriptFunc.GetStackInt( stack++);	// ポート番号
		int pan			= ScriptFunc.GetStackInt( stack++);	// パン値
		// With argc 3 the time is 0; with argc 4 it is the fourth argument; any other count sets
		// nothing and still returns true.
		switch(argc){
		case 3:
			snd_mngr.sndSetSePan( snd_id,port,pan,0);
			break;
		case 4:
			int time	= ScriptFunc.GetStackInt( stack++);	// 時間
			snd_mngr.sndSetSePan( snd_id,port,pan,time);
			break;
		}

		return( true);
	}

	//// [SE] ピッチを設定
	//	SndID snd_id,   // くくり番号
	//	int port,   // ポート番号　　　　0<=port
	//	int val,    // ピッチ値　
	//	int time    // 時間　            0<=time　　　単位:msec 
	public bool _SND_SET_SE_PITCH( ScriptStack stack, int argc, ref int retry, object obj){

		// Same layout as the pan command: pitch is always third and an optional fourth argument
		// gives the time, 0 when left out.
		SND_ID snd_id	= (SND_ID)ScriptFunc.GetStackInt( stack++);	// くくり番号
		int port		= ScriptFunc.GetStackInt( stack++);	// ポート番号
		int val			= ScriptFunc.GetStackInt( stack++);	// ピッチ値
		switch(argc){
		case 3:
			snd_mngr.sndSetSePitch( snd_id,port,val,0);
			break;
		case 4:
			int time	= ScriptFunc.GetStackInt( stack++);	// 時間
			snd_mngr.sndSetSePitch( snd_id,port,val,time);
			break;
		}

		return( true);
	}

	//// [SE] エフェクトサウンドの全停止
	//	int port	// ポート番号		0-15
	public bool _SND_SE_ALL_STOP( ScriptStack stack, int argc, ref int retry, object obj){
		// The port arrives as an int and is cast to SND_PORT without any range check here.
		int port		= ScriptFunc.GetStackInt( stack++);	// ポート番号

		snd_mngr.sndSeAllStop( (SND_PORT)port);
		return true;
	}

	//// [BGM] ＢＧＭ数字指定ロード
	//	int bgmno	// ＢＧＭ番号
	public bool _LOAD_BGM( ScriptStack stack, int argc, ref int retry, object obj){

		// Pairs with _LOAD_BGM_PACK, which does the same load but throws when the check fails
		// instead of returning quietly.
		int bgmno	= ScriptFunc.GetStackInt( stack++);	// ＢＧＭ番号

		// The event scene is cast to dqCScene, so this command needs the current event scene to be
		// that type.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		// ＢＧＭ準備チェック
		if ( scene.CheckLoadBGMTrue( bgmno)==false ){
			// bgmがきりかわっていたらここに入る
			return	( true);
		}

		// ＢＧＭ ＳＭＤ読み込み
		bool ret = scene.LoadBGMPackTrue( bgmno, BytePtr.Null, false);
		// A failed load stops the script, while a failed readiness check just above returns true
		// without loading.
		if ( ret==false ){
			throw new ScriptAssertException( "_LOAD_BGM: LoadBGMPackTrue() fail");
		}

		return true;
	}

	//// [BGM] ＢＧＭ数字指定再生
	//	int bgmno	// ＢＧＭ番号
	//	int time	// ループ設定（未実装）　0=ループ指定なし、time=ループ情報
	public bool _PLAY_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		// The number of arguments picks the loop value: one argument passes -1, two arguments pass
		// the second as the loop information.
		switch( argc){
		case 1:
			{
				int bgmno	= ScriptFunc.GetStackInt( stack++);	// ＢＧＭ番号
				((dqCScene)mData.mEventScene).PlayBGM( bgmno, -1);
			}
			break;
		case 2:
			{
				int bgmno	= ScriptFunc.GetStackInt( stack++);	// ＢＧＭ番号
				int time	= ScriptFunc.GetStackInt( stack++);	// ループ情報
				((dqCScene)mData.mEventScene).PlayBGM( bgmno, time);
			}
			break;
		default:
			// Any count other than 1 or 2 throws, so this command needs a BGM number.
			throw new ScriptAssertException( "_PLAY_BGM:Invalid arg num[" + argc + "]");
		}
		return( true);
	}

	//// [BGM] ＢＧＭ再生停止
	public bool _STOP_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		// The BGM number is passed to StopBGM, so a script names which BGM to stop.
		int bgmno	= ScriptFunc.GetStackInt( stack++);	// ＢＧＭ番号
		((dqCScene)mData.mEventScene).StopBGM( bgmno);
		return( true);
	}

	//// [BGM] ＢＧＭファイルオープン
	//	String fname	//	ファイル名
	public bool _STREAM_OPEN( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws, so any script that reaches this command stops with that error.
		throw new ScriptAssertException( "_STREAM_OPEN: not use at ps2");
	}

	//// [BGM] 再生
	// 引数
	//	int addr	//	先頭アドレス指定
	//	int size	//	領域サイズ指定
	//	int start	//	音声再生開始位置指定[0:先頭 / 1〜:配置番号指定(仕様未決定)]
	//	int loop	//	ループ再生指定 [0=再生終了後にエラー / 1=ループ再生]
	// ※代わりにPLAY_BGMで行う
	public bool _STREAM_PLAY( ScriptStack stack, int argc, ref int retry, object obj){
		// The loop value is fixed at 1 and is written into the loop slot instead of being read
		// from it.
		int loop = 1; // __bgm.EV で固定
		// Only the first argument's type is checked (int address or string file name); in both
		// cases it is skipped without being read.
		switch ( stack.GetStackType()){
		case SCRIPT_DATA_TYPE.TYPE_INT:
			stack++;	// addr
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:
			stack++;	// fname
			break;
		default:
			throw new ScriptAssertException( "_STREAM_PLAY:Invalid stack type[" + stack.GetStackType() + "]");
		}

		// No playback is started here; the switch only steps over the remaining arguments and, for
		// argc 2, 4 or 5, stores 1 into the last one. For example, with argc 4, size and start are
		// skipped and the fourth slot becomes 1.
		switch( argc){
		case 1:
			break;
		case 2:
			ScriptFunc.SetStack( stack++,loop);	// ループ情報
			break;
		case 3:
			stack++;	// size
			stack++;	// start
			break;
		case 4:
			stack++;	// size
			stack++;	// start
			ScriptFunc.SetStack( stack++,loop);	// ループ情報　将来的にはある本格化
			break;
		case 5:
			stack++;	// size
			stack++;	// start
			stack++;	// fromstop
			ScriptFunc.SetStack( stack++,loop);	// ループ情報　将来的にはある本格化
			break;
		}

		return( true);
	}

	//// [BGM] 停止
	//	int addr	//	先頭アドレス指定　（省略可）
	//	int size	//	領域サイズ指定　（省略可）
	public bool _STREAM_STOP( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws; stopping is done by other commands in this class, such as _STOP_BGM or
		// _STREAM_STOP3.
		throw new ScriptAssertException( "_STREAM_STOP: not use at ps2");
	}

	//// [BGM] スタンバイ
	// 引数
	//	void		*addr	// サウンドデータの先頭アドレス
	//	long		size	// サウンドデータのサイズ
	//	char		flag	// バックグラウンド指定　0=FG（現状のデフォルト）　1=BG
	//	long		capsec	// CAPCOM拡張情報　秒
	//	long		caphour	// CAPCOM拡張情報　時間

	public bool _STREAM_STANDBY( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws whatever arguments are given.
		throw new ScriptAssertException( "_STREAM_STANDBY: not use at ps2");
	}

	//// [BGM] ステータス取得
	//	int mode	//  0 : EN_Get_Status // 要求処理状態を取得する
	//				//  1 : EN_Get_Command // 要求処理輪が使用され下かを取得する
	//				//  2 : EN_Check_Status // 引数の番号と処理中の番号を比較し、削除可能なのか
	//	int req		//　mode=2のとき　stack_databuffに読まれている番号かを確認し、そのリクエストが終了しているかを取る
	public bool _STREAM_GET_STATUS( ScriptStack stack, int argc, ref int retry, object obj){
		// ans stays 0 unless a mode sets it, and it is always written back after the switch.
		int ans = 0;
		// The first argument is the mode; modes 2 and 3 read a second argument as the request
		// number, and any mode outside 0 to 4 throws.
		switch( ScriptFunc.GetStackInt( stack++)){
		case 0:	// mdCSstream.IsEnableDelete() は PS2専用機能;
			ans = mData.mEventStreamMan.IsEnableDelete()?(1):(0);
			break;
		case 1:
			ans = mData.mEventStreamMan.IsUsed()?(1):(0);
			break;
		case 2:
			// req is declared in this case section, but the switch body is one scope, so case 3
			// assigns the same variable.
			int req = ScriptFunc.GetStackInt(stack++);
			ans = mData.mEventStreamMan.IsEnableDelete( req)?(1):(0);			
			break;
		case 3:
			req = ScriptFunc.GetStackInt(stack++);
			ans = (int)mData.mEventStreamMan.GetStatus( req);
			break;
		case 4:
			// Mode 4 writes the idle flag into the next slot and then falls through to the shared
			// write below, so it returns two values: the flag followed by ans, which is still 0.
			ScriptFunc.SetStack( stack++, mData.mEventStreamMan.IsWaitIdel());
			break;
		default:
			throw new ScriptAssertException( "_STREAM_GET_STATUS:Invalid stack type");
		}
		// For modes 0 to 2 the result is 1 or 0; for mode 3 it is the status cast to int.
		ScriptFunc.SetStack( stack++, ans);

		return( true);
	}

	//// [SE] SystemサウンドのSndID取得
	public bool _GET_SYS_SND_ID( ScriptStack stack, int argc, ref int retry, object obj){

		// Pushes the system sound group id as an int so scripts can pass it back to the [SE]
		// commands that take a group number.
		SND_ID id	= dq_sound.GetSystemSndID();

		ScriptFunc.SetStack( stack++, (int)id);

		return	( true);
	}

	/// <summary>
	/// Always throws, like the other stream-open commands.
	/// </summary>
	public bool _STREAM_OPEN_CHECK( ScriptStack stack, int argc, ref int retry, object obj){
		throw new ScriptAssertException( "_STREAM_OPEN_CHECK: not use at ps2");
	}

	//// [BGM] 環境音ロード(ALLOC)
	//	int	env_no	//	環境音番号	0ｵﾘｼﾞﾅﾙ　1 wc地下海止め等　2ティンカーベル等　3カンチョ　4プサイ落下　5mg近くの波☆　6明かり消す ７高級住宅街しぶき１ ８高級住宅街しぶき２ ９高級住宅街しぶき３ 10 高級住宅街しぶき４
	public bool _LOAD_SE_ENV( ScriptStack stack, int argc, ref int retry, object obj){

		// The readiness check comes first, and a false result stops the script instead of skipping
		// the load as _LOAD_BGM does.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		int env_no	= ScriptFunc.GetStackInt( stack++);	// 環境音番号

		// 環境音準備チェック
		if ( scene.CheckLoadSeEnv( env_no)==false){
			throw new ScriptAssertException( "_LOAD_SE_ENV: CheckLoadSeEnv( no) fail no="+env_no);
		}

		// バッファ取得
		mgCStack stackp	= scene.GetReadMemory();
		// The buffer comes from the scene's read-memory stack with fixed arguments 2, 0 and 64,
		// and the same pattern appears in every SE and sound load below.
		BytePtr buf		= stackp.StartStackMode(
				2, 0, 64);
		stackp.EndStackMode();
		stackp.Free( buf);
	
		// 環境音読み込み
		scene.LoadSeEnv( env_no, (FileBytePtr)buf);

		return	( true);
	}

	//// [BGM] 環境音再生(ALLOC)
	//	int	env_no	//　再生環境音頭　-1なら自動
	//	int	val		//	ボリューム
	public bool _PLAY_ENV_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		// The first argument is the environment sound number; -1 switches to automatic selection.
		int envno = ScriptFunc.GetStackInt( stack++);
		float vol;

		dqCScene scene = (dqCScene)(mData.mEventScene);
		// The current environment sound is stopped before anything else, so it is already stopped
		// even when the argument count later turns out to be invalid.
		scene.StopEnvBGM();

		// In automatic mode the flag 1 is passed to AutoChangeEnvBGM, the volume is reset to 1.0
		// and no explicit sound is played.
		if ( envno==-1){
			scene.AutoChangeEnvBGM( 1);
			scene.SetEnvBGMVol( 1.0f);
			return	( true);
		}

		// The volume is always set through SetEnvBGMVol, and PlayEnvBGM always gets 1.0f. For
		// example, argc 2 with 0.5 sets the environment volume to 0.5 before playing.
		switch ( argc){
		case 1:
			scene.SetEnvBGMVol( 1.0f);
			scene.PlayEnvBGM( envno, 1.0f);
			return	( true);
		case 2:
			vol = ScriptFunc.GetStackFloat( stack++);
			scene.SetEnvBGMVol( vol);
			scene.PlayEnvBGM( envno, 1.0f);
			return	( true);
		}
		// Reached only for argc other than 1 or 2 when envno is not -1.
		throw new ScriptAssertException( "_PLAY_ENV_BGM: Invalid arg num[" + argc + "]");
	}

	//// [SE] SYSTEM SE
	//	int	no
	// system se ４　が番号３　なので３は特別扱いにして鳴らない事にしておきます
	public bool _SYS_SE_PLAY( ScriptStack stack, int argc, ref int retry, object obj){
		// Negative ids stop the script, and id 3 is accepted but plays nothing.
		int no = ScriptFunc.GetStackInt( stack++);
		if ( no<0){
			throw new ScriptAssertException( "_SYS_SE_PLAY: wrong se_id="+no);
		}

		if ( no!=3){
			// Plays on the shared system sound group with 0 as the third argument.
			snd_mngr.sndSePlay( dq_sound.SystemSND_ID, no, 0);
		}

		return	( true);
	}

	//// [BASE] SRC管理情報初期化
	public bool _INIT_SE_SRC( ScriptStack stack, int argc, ref int retry, object obj){
		((dqCScene)(mData.mEventScene)).InitSeSrc();
		// Only resets the SRC management data in the scene and reads no arguments.
		return	( true);
	}

	//// [BASE] ENV管理情報初期化
	public bool _INIT_SE_ENV( ScriptStack stack, int argc, ref int retry, object obj){
		((dqCScene)(mData.mEventScene)).InitSeEnv();
		return	( true);
	}

	//// [BASE] BAS管理情報初期化
	public bool _INIT_SE_BAS( ScriptStack stack, int argc, ref int retry, object obj){
		((dqCScene)(mData.mEventScene)).InitSeBas();
		return	( true);
	}

	//// [SE] エフェクトサウンド　ＳＲＣ読み込みのアロケート指定ロード
	public bool _LOAD_SE_SRC( ScriptStack stack, int argc, ref int retry, object obj){
		// Same shape as the other allocating loads: check, take the read buffer, load, then throw
		// if either the check or the load fails.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		// The management number is used for both the check and the load, so they always refer to
		// the same entry.
		int no			= ScriptFunc.GetStackInt( stack++);	// 追加管理番号

		// ロードチェック
		if ( scene.CheckLoadSeSrc( no)==false){
			throw new ScriptAssertException( "_LOAD_SE_SRC: CheckLoadSeSrc( no) fail no="+no);
		}

		// バッファ取得
		mgCStack stackp	= scene.GetReadMemory();
		BytePtr buf		= stackp.StartStackMode(
				2, 0, 64);
		stackp.EndStackMode();
		stackp.Free( buf);

		// 指定の番号のデータを読み込む
		bool ret = scene.LoadSeSrc( no, (FileBytePtr)buf);
		if ( ret==false){
			throw new ScriptAssertException( "_LOAD_SE_SRC: LoadSeSrc( no, buf) fail no="+no);
		}

		return true;
	}

	//// [SE] エフェクトサウンド　ＢＡＴＴＬＥ読み込みのアロケート指定ロード
	public bool _LOAD_SE_BATTLE( ScriptStack stack, int argc, ref int retry, object obj){
		// Battle SE load; identical in flow to _LOAD_SE_SRC, but uses the battle check and load
		// methods.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		int no			= ScriptFunc.GetStackInt( stack++);	// 追加管理番号

		// ロードチェック
		if ( scene.CheckLoadSeBattle( no)==false){
			throw new ScriptAssertException( "_LOAD_SE_BATTLE: CheckLoadSeBattle( no) fail no="+no);
		}

		// バッファ取得
		mgCStack stackp	= scene.GetReadMemory();
		BytePtr buf		= stackp.StartStackMode(
				2, 0, 64);
		stackp.EndStackMode();
		stackp.Free( buf);

		// 指定の番号のデータを読み込む
		bool ret = scene.LoadSeBattle( no, (FileBytePtr)buf);
		if ( ret==false){
			throw new ScriptAssertException( "_LOAD_SE_BATTLE: LoadSeBattle( no, buf) fail no="+no);
		}

		return true;
	}

	//// [SE] ポートの管理情報削除
	//	int port	//	port番号
	public bool _SND_DELETE_PORT( ScriptStack stack, int argc, ref int retry, object obj){
		// The int port is cast to SND_PORT, the same way _SND_SE_ALL_STOP does it.
		int port = ScriptFunc.GetStackInt( stack++);	// ポート番号

		snd_mngr.sndDeletePort( (SND_PORT)port);
		return	( true);
	}

	//// [BGM] 環境音停止
	public bool _STOP_ENV_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		// Stops the environment sound, as _PLAY_ENV_BGM does before it starts a new one.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		scene.StopEnvBGM();
		return	(true);
	}

	//// [BGM] ＢＧＭのフェードイン処理
	//	t	// ﾌｪｰﾄﾞｲﾝ終了フレーム、（以下はt==0ならあり）、ループ設定。0未満ならループ指定無し。
	public bool _FADE_IN_BGM( ScriptStack stack, int argc, ref int retry, object obj){

		// argc picks between a plain fade-in and a recovery fade, which take different argument
		// types.
		dqCScene scene = (dqCScene)mData.mEventScene;
		switch( argc){
		case 1:
			{
				// With one argument the frame count is an int and is passed unchanged.
				int t = ScriptFunc.GetStackInt( stack++);	// フレーム数
				scene.FadeInBGM( t);
			}
			break;
		case 2:
			{
				// With two arguments the first is the recovery flag; any nonzero value turns into
				// true for the scene call.
				int rec_flag = ScriptFunc.GetStackInt( stack++);	// =0:外回りからの復帰、!=0 停止からの復帰
				float t = ScriptFunc.GetStackFloat( stack++);	// フレーム数
				bool nomal_flag = !( rec_flag==0);
				// Frames are turned into seconds at 30 per second; for example, t = 45 gives 1.5.
				scene.FadeRecoverBGM( nomal_flag, t / 30.0f);
			}
			break;
		default:
			throw new ScriptAssertException( "_FADE_IN_BGM:Invalid arg num[" + argc + "]");
		}
		return	( true);
	}


	//// [BGM] ＢＧＭのフェードアウト処理
	public bool _FADE_OUT_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		// With one argument this is a fade-out over an int frame count; with two it fades to a
		// target volume instead.
		dqCScene scene;

		switch( argc){
		case 1:{
			int t = ScriptFunc.GetStackInt( stack++);	// フレーム数
			scene = (dqCScene)mData.mEventScene;
			scene.FadeOutBGM( t);
			}
			break;

		case 2:{
			// この命令は外回り用
			float vol = ScriptFunc.GetStackFloat( stack++);	// ボリューム
			// The frame count is read as a float and divided by 30, so 90 frames pass 3.0 to
			// FadeSetBGM.
			float t	= ScriptFunc.GetStackFloat( stack++);	// フレーム数
			scene = (dqCScene)mData.mEventScene;
			scene.FadeSetBGM( vol, t / 30.0f);
			}
			break;
		default:
			throw new ScriptAssertException( "_FADE_OUT_BGM:Invalid arg num[" + argc + "]");
		}
		return	( true);
	}

	//// [BGM] マスター音量設定
	public bool _SET_BGM_VOL( ScriptStack stack, int argc, ref int retry, object obj){

		// The stack type of the single argument chooses between an absolute volume and a rate
		// applied to the current one.
		SCRIPT_DATA_TYPE stack_type = stack.GetStackType();

		dqCScene scene	= (dqCScene)(mData.mEventScene);

		// ２種類の処理を振り分ける
		if ( stack_type==SCRIPT_DATA_TYPE.TYPE_INT){
			int vol_no = ScriptFunc.GetStackInt( stack++);	// ボリューム番号(INT)
			scene.SetVolBGM( vol_no);
		}else
		if ( stack_type==SCRIPT_DATA_TYPE.TYPE_FLOAT){
			// The float form scales the current BGM volume and truncates when casting; for
			// example, a base of 127 and a rate of 0.5 gives 63.5, stored as 63.
			int base_vol = scene.GetVolBGM();
			float rate = ScriptFunc.GetStackFloat( stack++);	// ボリューム率(FLOAT)
			scene.SetVolBGM(( int)(base_vol*rate));
		}else{
			// Any argument type other than int or float stops the script.
			throw new ScriptAssertException( "_SET_BGM_VOL: GetStackType() wrong type ");
		}
		return	( true);
	}

	//// [SE] エフェクトサウンドリバーブ指定
	//	Bool rev	//　ON/OFFフラグ（違う値を変更する場合は、OFF状態が必須）
	public bool _SND_SET_REVERB( ScriptStack stack, int argc, ref int retry, object obj){
		// VitaではReverbは無し
		return	( true);
	}

	//// [BGM] フィールド環境音のVolume指定
	public bool _SND_SET_ENV_VOL( ScriptStack stack, int argc, ref int retry, object obj){
		// The float goes straight to SetEnvBGMVol, the same setter _PLAY_ENV_BGM uses.
		float val = ScriptFunc.GetStackFloat( stack++);	// ボリューム

		((dqCScene)(mData.mEventScene)).SetEnvBGMVol( val);
		return	( true);
	}

	//// [BGM] 波の濁流音をしぶき音が無い時は１	
	public bool _STREAM_SILENT_CHECK( ScriptStack stack, int argc, ref int retry, object obj){
		// Returns 1 when the current voice level is above mData.mPakuShikiiLevel, otherwise 0.
		int back_sound_level;
		int result = 0;
		// With one argument the level is read without a port; with two, the second argument names
		// the port.
		switch ( argc){
		case 1:
			back_sound_level = mData.mEventStreamMan.GetNowVoiceLevel();
			break;
		case 2:
			int port = ScriptFunc.GetStackInt( stack++);
			back_sound_level = mData.mEventStreamMan.GetNowVoiceLevel( port);
			break;
		default:
			throw new ScriptAssertException( "_STREAM_SILENT_CHECK:Invalid arg num[" + argc + "]");
		}

		// The comparison is strict; with a threshold of 10, a level of 10 gives 0 and a level of
		// 11 gives 1.
		bool paku_back_cond = ( mData.mPakuShikiiLevel < back_sound_level);
		if ( paku_back_cond){
			result	= 1;
		}
		ScriptFunc.SetStack( stack++, result);
		return	( true);
	}

	//// [BGM] 足音に合わせて環境音を切り替える 
	public bool _AUTO_CHANGE_ENV( ScriptStack stack, int argc, ref int retry, object obj){
		// The int flag is passed on as it is; _PLAY_ENV_BGM passes 1 to the same method for
		// automatic mode.
		int flag = ScriptFunc.GetStackInt( stack++);
		((dqCScene)(mData.mEventScene)).AutoChangeEnvBGM( flag);

		return	( true);
	}

	//// [BGM] BGMのロードキャンセル
	public bool _BGM_LOAD_CANCEL( ScriptStack stack, int argc, ref int retry, object obj){
		// Paired with _BGM_LOAD_ENABLE, which lifts this cancel state in the scene.
		dqCScene scene = (dqCScene)mData.mEventScene;
		scene.BgmLoadCancel();

		return	( true);
	}

	//// [SE] SoundのSrcのロードキャンセル
	public bool _SOUND_LOAD_CANCEL( ScriptStack stack, int argc, ref int retry, object obj){
		// Paired with _SOUND_LOAD_ENABLE.
		dqCScene scene = (dqCScene)mData.mEventScene;
		scene.SoundLoadCancel();
		return	( true);
	}

	//// [BGM] BGMのロードキャンセルの解除
	public bool _BGM_LOAD_ENABLE( ScriptStack stack, int argc, ref int retry, object obj){
		// Undoes _BGM_LOAD_CANCEL.
		dqCScene scene = (dqCScene)mData.mEventScene;
		scene.BgmLoadEnable();

		return	( true);
	}

	//// [SE] SoundのSrcのロードキャンセルの解除
	public bool _SOUND_LOAD_ENABLE( ScriptStack stack, int argc, ref int retry, object obj){
		// Undoes _SOUND_LOAD_CANCEL.
		dqCScene scene = (dqCScene)mData.mEventScene;
		scene.SoundLoadEnable();

		return	( true);
	}

	//// [SE] エフェクトサウンド　BAS読み込みのアロケート指定ロード
	//	int no	//	エフェクトサウンド番号
	public bool _LOAD_SE_BASE( ScriptStack stack, int argc, ref int retry, object obj){
		// Unlike the SRC and battle loads, the number is read before the scene is fetched; the
		// order of the steps is otherwise the same.
		int no			= ScriptFunc.GetStackInt( stack++);	// 管理番号

		dqCScene scene	= (dqCScene)(mData.mEventScene);

		// ロードチェック
		if ( scene.CheckLoadSeBase( no)==false){
			throw new ScriptAssertException( "_LOAD_SE_BASE: CheckLoadSeBase( no) fail no="+no);
		}

		// バッファ取得
		mgCStack stackp	= scene.GetReadMemory();
		BytePtr buf		= stackp.StartStackMode(
				2, 0, 64);
		stackp.EndStackMode();
		stackp.Free( buf);

		// 指定の番号のデータを読み込む
		bool ret = scene.LoadSeBase( no, (FileBytePtr)buf);
		if ( ret==false){
			throw new ScriptAssertException( "_LOAD_SE_BASE: LoadSeBase( no, buf) fail no="+no);
		}

		return true;
	}

	//// [SE] 鍵の音をロードする
	//	int	no	//　鍵の音用の番号　通常は０を指定
	public bool _LOAD_SOUND( ScriptStack stack, int argc, ref int retry, object obj){
		// Unlike the other loads, no readiness check runs before this one, and the result of
		// LoadSound is not checked.
		int no		= ScriptFunc.GetStackInt( stack++);	//　鍵の音用の番号

		dqCScene scene	= (dqCScene)(mData.mEventScene);

		// バッファ取得
		mgCStack stackp	= scene.GetReadMemory();
		BytePtr buf		= stackp.StartStackMode(
				2, 0, 64);
		stackp.EndStackMode();
		stackp.Free( buf);
		
		scene.LoadSound( no, (FileBytePtr)buf);
		return true;
	}

	//// [BGM] ＢＧＭファイルクローズ
	//	int no=0	// ポート番号
	public bool _STREAM_CLOSE( ScriptStack stack, int argc, ref int retry, object obj){
		// A number of 0 or more closes that entry, and a negative number uses the overload with no
		// argument.
		int no= ScriptFunc.GetStackInt( stack++);

		if ( 0<=no){
			mData.mEventStreamMan.Close( no);
		}else{
			mData.mEventStreamMan.Close();
		}
		return	( true);
	}

	//// [BGM] ＢＧＭファイルオープン
	//	スクリプトフォルダから相対パスでファイル名を指定する
	//	String fname	//	先頭アドレス指定
	public bool _STREAM_OPEN2( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws, like _STREAM_OPEN.
		throw new ScriptAssertException( "_STREAM_OPEN2: not use at ps2");
	}

	//// PS3版新速度Priorityに対応させるため追加の機能
	//	int	no		//	エフェクトサウンド番号
	//	Bool load	//	Load時は１
	public bool _LOAD_BGM_PACK( ScriptStack stack, int argc, ref int retry, object obj){
		// Same load as _LOAD_BGM, but a failed readiness check throws here instead of returning
		// quietly.
		int bgmno= ScriptFunc.GetStackInt( stack++);

		dqCScene scene	= (dqCScene)(mData.mEventScene);
		// ＢＧＭ準備チェック
		if ( scene.CheckLoadBGMTrue( bgmno)==false){
			// ロードチェックにひっかかった
			throw new ScriptAssertException( "_LOAD_BGM_PACK: CheckLoadBGMTrue( bgm_no) fail bgm_no=" + bgmno);
		}
		
		// ＢＧＭ ＳＭＤ読み込み
		bool ret = scene.LoadBGMPackTrue( bgmno, BytePtr.Null, false);
		if ( ret==false){
			// BGMのロードに失敗した
			throw new ScriptAssertException( "_LOAD_BGM_PACK: LoadBGMPackTrue( bgm_no) fail bgm_no=" + bgmno);
		}

		return	( true);	
	}	

	//// [BGM] リアルタイムＳＭＤ再生番号取得
	public bool _GET_BGM_NO( ScriptStack stack, int argc, ref int retry, object obj){
		// Pushes the scene's current BGM number as an int.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		int bgmno		= scene.GetBgmNo();

		ScriptFunc.SetStack( stack++, bgmno);

		return	( true);
	}

	//// [BGM] マスター音量取得（特殊系専用）
	public bool _GET_MASTER_VOL( ScriptStack stack, int argc, ref int retry, object obj){
		// Returns an int, while _SET_MASTER_VOL takes a float.
		dqCScene scene	= (dqCScene)(mData.mEventScene);
		int vol			= scene.GetMasterVolBGM();
		ScriptFunc.SetStack( stack++, vol);
		return	( true);
	}

	//// [BGM] マスター音量設定（特殊系専用）
	public bool _SET_MASTER_VOL( ScriptStack stack, int argc, ref int retry, object obj){
		// The master volume is read as a float and handed to the scene unchanged.
		float vol = ScriptFunc.GetStackFloat( stack++);	// マスター音量

		((dqCScene)(mData.mEventScene)).SetMasterVolBGM( vol);
		return	( true);
	}

	//// [SE] エフェクトサウンドリバーブ指定
	//	Bool rev	//　ON/OFFフラグ（違う値を変更する場合は、OFF状態が必須）
	//	Bool stop とBOOL変更
	public bool _SND_IN_REVERB( ScriptStack stack, int argc, ref int retry, object obj){
		// VitaではReverbは無し
		return	( true);
	}

	//// [Stream] StreamがLoadされるまでSE再生を止めとく
	public bool _SND_STOP_SRC( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws whatever arguments are given.
		throw new ScriptAssertException( "_SND_STOP_SRC: not availe ps2 file");
	}

	//// [Stream] ポートを一時停止する（仮実装）
	public bool _SND_PAUSE_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws; pausing is done by _PAUSE_BGM.
		throw new ScriptAssertException( "_SND_PAUSE_BGM: not availe ps2 file");
	}

	//// [BGM] 音声付きながらＳＭＤを再生する
	public bool _STREAM_OPEN3( ScriptStack stack, int argc, ref int retry, object obj){
		// bstack is taken before any argument is read and is the one used for the write-back at
		// the end, so the result goes to the first argument position.
		ScriptStack bstack = stack;
		stack++;	// nameは捨てる
		// voice_mode is read only to step past it; nothing below uses it.
		int voice_mode = ScriptFunc.GetStackInt( stack++);	// 音声付の場合２、モーションのみの場合に０
		switch( argc){
		case 3:{
			dqCScene scene = (dqCScene)(mData.mEventScene);
			string str = ScriptFunc.GetStackString( stack++);	// ファイル名
			// The BGM number is the piece just before the last one after splitting on '_' and '.';
			// for example, "ev_12.smd" splits into "ev", "12" and "smd", which gives 12. The name
			// needs at least one separator, or sp.Length - 2 is negative and the indexing throws.
			char[] separator={ '_','.'};
			string[] sp = str.Split( separator);
			int bgmno;
			// A piece that is not a whole number becomes -1, which then goes through the same
			// readiness check.
			if ( int.TryParse( sp[sp.Length - 2], out bgmno)==false){
				bgmno = -1;
			}

			// ＢＧＭ準備チェック
			if ( scene.CheckLoadBGMTrue( bgmno)==false ){
				// bgmがきりかわっていたらここに入る
				return true;
			}
			// ＢＧＭ ＳＭＤ読み込み
			bool ret = scene.LoadBGMPackTrue( bgmno, BytePtr.Null, false);
			if ( ret==false){
				throw new ScriptAssertException( "_LOAD_BGM: LoadBGMPackTrue() fail");
			}

			ScriptFunc.SetStack( bstack++, bgmno);
		}
			break;
		default:
			throw new ScriptAssertException( "_STREAM_OPEN3:Invalid arg num[" + argc + "]");
		}
		
		return	( true);		
	}

	//// [BGM] ステータスの取得
	public bool _GET_ACTIVE_BGM_STATUS( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws whatever arguments are given.
		throw new ScriptAssertException( "_GET_ACTIVE_BGM_STATUS: not availe ps2 file");
	}

	//// [BGM] ステータスの変更
	public bool _SET_ACTIVE_BGM_STATUS( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws.
		throw new ScriptAssertException( "_SET_ACTIVE_BGM_STATUS: not availe ps2 file");
	}

	//// [BGM] リアルタイムSMD再生番号取得
	public bool _GET_BGM_STATUS_NOW_NO( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws; _GET_BGM_NO returns the current BGM number instead.
		throw new ScriptAssertException( "_GET_BGM_STATUS_NOW_NO: not availe ps2 file");
	}

	//// [SE] エフェクトサウンドのステータスを取得する
	public bool _GET_SE_STATUS( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws.
		throw new ScriptAssertException( "_GET_SE_STATUS: not availe ps2 file");
	}

	//// [SE]エフェクトサウンドの全停止
	public bool _SE_ALL_STOP( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws; _SND_SE_ALL_STOP is the variant that stops a port.
		throw new ScriptAssertException( "_SE_ALL_STOP: not availe ps2 file");
	}

	//// [SE] キーの音の全停止
	public bool _SOUND_ALL_STOP( ScriptStack stack, int argc, ref int retry, object obj){
		// Always throws.
		throw new ScriptAssertException( "_SOUND_ALL_STOP: not availe ps2 file");
	}

	//// [BGM] ＢＧＭの再生キャンセル
	public bool _BGM_PLAY_CANCEL( ScriptStack stack, int argc, ref int retry, object obj){
		((dqCScene)mData.mEventScene).BgmPlayCancel();
		// Paired with _BGM_PLAY_ENABLE.
		return	( true);
	}

	//// [BGM] ＢＧＭの再生キャンセルの解除
	public bool _BGM_PLAY_ENABLE( ScriptStack stack, int argc, ref int retry, object obj){
		((dqCScene)mData.mEventScene).BgmPlayEnable();
		// Undoes _BGM_PLAY_CANCEL.
		return	( true);
	}

	//// [BGM] 再生
	public bool _STREAM_PLAY3( ScriptStack stack, int argc, ref int retry, object obj){
		// Sets the event voice flag before the arguments are checked, so it stays true even if an
		// invalid argc then throws.
		mData.mEvInfo.voice	= true;
		int bgmno	= ScriptFunc.GetStackInt( stack++);	// ＢＧＭ番号
		switch( argc){
		case 1:
			((dqCScene)mData.mEventScene).PlayBGM( bgmno, -1);
			break;
		case 2:
			// Same argument rules as _PLAY_BGM: without a second argument the loop value is -1.
			int time	= ScriptFunc.GetStackInt( stack++);	// ループ情報
			((dqCScene)mData.mEventScene).PlayBGM( bgmno, time);
			break;
		default:
			throw new ScriptAssertException( "_STREAM_PLAY3:Invalid arg num[" + argc + "]");
		}
		return	( true);
	}

	//// [BGM] 停止
	public bool _STREAM_STOP3( ScriptStack stack, int argc, ref int retry, object obj){
		// Clears the voice flag that _STREAM_PLAY3 set, then stops the named BGM.
		mData.mEvInfo.voice	= false;
		int bgmno	= ScriptFunc.GetStackInt( stack++);	// ＢＧＭ番号
		((dqCScene)mData.mEventScene).StopBGM( bgmno);
		return	( true);
	}

	//// [BGM] ステータス取得
	public bool _STREAM_GET_STATUS3( ScriptStack stack, int argc, ref int retry, object obj){
		int port = ScriptFunc.GetStackInt( stack++);
		// Reads status through ScriptFunc.EventStreamMan rather than mData.mEventStreamMan as
		// _STREAM_GET_STATUS does, and returns it cast to int.
		int ans = ( int)ScriptFunc.EventStreamMan.GetStatus( port);
		ScriptFunc.SetStack( stack++, ans);
		return	( true);
	}

	//// [BGM] ストリームのスタック情報の初期化
	public bool _INIT_STREAM_STACK( ScriptStack stack, int argc, ref int retry, object obj){
		// 特に対応不要
		return	( true);
	}

	//// [BGM] 音量フェード
	public bool _STREAM_FADE_VOL( ScriptStack stack, int argc, ref int retry, object obj){
		// __bgm__ev__01〜5を利用
		stack++;
		// The first argument is skipped, so volume and time are the second and third.
		float volume	= ScriptFunc.GetStackFloat( stack++);
		// The time is divided by 59.94 before FadeSetBGM, unlike the fade commands above, which
		// divide by 30; a value of 119.88 passes 2.0.
		float sec		= ScriptFunc.GetStackFloat( stack++);

		((dqCScene)mData.mEventScene).FadeSetBGM( volume, sec/59.94f);
		return	( true);
	}

	//// [BGM]　BGM一時停止
	public bool _PAUSE_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		dqCScene scene = (dqCScene)mData.mEventScene;
		// Paired with _REPLAY_BGM, which resumes the paused BGM.
		scene.PauseBGM();
		return	( true);
	}

	//// [BGM]　BGM一時停止中の再生
	public bool _REPLAY_BGM( ScriptStack stack, int argc, ref int retry, object obj){
		dqCScene scene = (dqCScene)mData.mEventScene;
		scene.RePlayBGM();
		return	( true);
	}

	//// [SE] エベントsound再生キャンセルセットする
	public bool _EVSND_CLEAR_CANCEL( ScriptStack stack, int argc, ref int retry, object obj){
		// Only sets the flag; no argument is read and nothing is played or stopped here.
		mData.mEvInfo.clear_evsnd_cancel	= true;

		return	( true);
	}

	//// [SE] サウンドスレッドをelse語プレイ中だけ動かすかどうか
	public bool _SOUND_STEP_THREAD( ScriptStack stack, int argc, ref int retry, object obj){
		// Zero disables the sound step thread, and any other value enables it.
		int flag = ScriptFunc.GetStackInt( stack++);
		mloop.SoundStepThreadEnable( !(flag==0));
		return	( true);
	}

	//// [BGM] 複数の情報を得るためにこの命令では5までの命令を行う。
	public bool _STREAM_ETC( ScriptStack stack, int argc, ref int retry, object obj){

		// 番号を識別する
		switch( ScriptFunc.GetStackInt( stack++)){
		// The first argument picks the sub-command; any value other than 0 to 3 throws.
		case 0:	// ファイルオープン
			// パッケージファイル名.SSDを自動で読み込む
			// 録音パッケージだけ例外的に拡張子はＤＳＴとする
			stack++;
			// Mode 0 only steps over one argument and loads nothing.
			break;
		case 1:		// １音声ロード	
			break;
		case 2:		// ２音声に属してる　SPU情報取得命令
			// ２と３が同じルーチンである点に注意する
			stack++;
			ScriptFunc.SetStack( stack++,0);
			ScriptFunc.SetStack( stack++,0);
			ScriptFunc.SetStack( stack++,0);
			break;
		case 3:		// ３音声に属してる　Time取得命令
			int playtime;
			// ２と３が同じルーチンである点に注意する
			playtime	= message.GetVoiceTime( ScriptFunc.GetStackInt( stack++));
			ScriptFunc.SetStack( stack++, playtime);
			break;
		default:	// エラー情報
			throw new ScriptAssertException( "_STREAM_ETC:Invalid arg value");
		}
		return	( true);
	}

	/// <summary>
	/// Binds object handle slot obj_no to scene character chara_no; the slot is reset first, so it
	/// is already cleared when the lookup or Set below fails and throws.
	/// </summary>
	public bool _EOH_SYNC_CHARA( ScriptStack stack, int argc, ref int retry, object obj){

		// obj_no indexes mData.mObjHandle.eoh directly, and chara_no selects the character from
		// the scene.
		int			obj_no		= ScriptFunc.GetStackInt( stack++);
		int	chara_no	= ScriptFunc.GetStackInt( stack++);

		// 指定した番号のＥＯＨを初期化しておく
		mData.mObjHandle.eoh[ obj_no].Init();

		// キャラクタ格納
		CCharacter2 chara	= ((dqCScene)mData.mEventScene).GetCharacter( chara_no);
		if ( chara==null){
			throw new ScriptAssertException( "_EOH_SYNC_CHARA:Character is NULL chara_no = "+chara_no);
		}

		// チャラクタをセット
		bool ret = mData.mObjHandle.Set( obj_no, chara_no, chara);
		if ( ret==false){
			throw new ScriptAssertException( "_EOH_SYNC_CHARA: mData.mObjHandle.Set() fail");
		}

		return	( true);
	}

	/// <summary>
	/// Binds object handle slot obj_no to a map part, found by number or by name across the active
	/// maps, and with a third argument to a named piece inside that part; argc must be 2 or 3.
	/// </summary>
	public bool _EOH_SYNC_OBJ( ScriptStack stack, int argc, ref int retry, object obj){

		if ( ( argc<2)||( 3<argc) ){
			throw new ScriptAssertException( "_EOH_SYNC_OBJ:Invalid argc="+argc);
		}

		// At most 28 active maps are collected, and zero or fewer stops the script.
		CMap[] map_data = new CMap[ 28];
		int all_map_num		= ((dqCScene)mData.mEventScene).GetActiveMap( map_data, 28);
		if ( all_map_num<=0){
			throw new ScriptAssertException( "_EOH_SYNC_OBJ: GetActiveMap() fail");
		}

		int obj_no, map_no;
		int mapparts_no		= -1;
		string mapparts_name= string.Empty;
		string oba_name		= string.Empty;

		// シンクする番号の取得
		obj_no				= ScriptFunc.GetStackInt( stack++);
		// 指定した番号のＥＯＨを初期化しておく
		mData.mObjHandle.eoh[ obj_no].Init();

		//オブジェクト引数取得
		CMapParts parts			= null;
		CMapPiece oba_obj;

		// The type of the second argument decides the search; any type other than int or string
		// leaves parts null, and the command returns true below.
		switch( stack.GetStackType()){
		case SCRIPT_DATA_TYPE.TYPE_INT:	// オブジェクトの取得
			mapparts_no	= ScriptFunc.GetStackInt( stack++);

			// No管理だと番号が違うとうまく動かない可能性が！
			for ( map_no=0;map_no<all_map_num;map_no++){
				// The maps are searched in order and the first map that has the part wins.
				parts	= map_data[ map_no].GetPlaceParts( mapparts_no);
				if ( (bool)parts){
					break;
				}
			}
			if ( parts==null){
				// A part that is not found is only logged; the command then returns true without
				// binding the slot, which was already reset.
				Debug.Log( "_EOH_SYNC_OBJ() Fail parts_no= "+mapparts_no);
			}
			break;

		case SCRIPT_DATA_TYPE.TYPE_STR:	// Nameで指定している場合
			mapparts_name = ScriptFunc.GetStackString( stack++);	// MAPPARTS名
			
			// マップパーツ探す
			for ( map_no=0;map_no<all_map_num;map_no++){
				parts	= map_data[ map_no].GetPlaceParts( mapparts_name);
				if ( (bool)parts){
					break;
				}
			}			
			if ( parts==null){
				Debug.Log( "_EOH_SYNC_OBJ() Fail parts_name= "+mapparts_name);
			}
			break;
		}
		if ( parts==null){
			return	( true);	// エラーにならないようにする
		}

		switch ( argc){
		case 2:	// マップパーツだけ
			// With two arguments the whole map part is bound, with true as the flag.
			mData.mObjHandle.Set( obj_no, parts, true);

			// 階層構造復帰時に必要な引数の格納
			if ( !DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA) {
				// Only one of mapparts_no or mapparts_name is filled, depending on the argument
				// type; the other keeps -1 or empty, and oba_name is still empty here.
				ResumeExtensionData.SetEoh(obj_no, mapparts_no, mapparts_name, oba_name);
			}
			break;
		case 3:
			oba_name	= ScriptFunc.GetStackString( stack++);	// 配置情報名

			// オブジェクト検索
			oba_obj = parts.SearchPiece( oba_name);
			// A missing piece stops the script, except for the single name checked here, which
			// leaves the switch without binding or storing resume data.
			if ( !(bool)oba_obj){
				if ( oba_name=="ibox_futa-a"){
					// この不具合は２１２４だけ。メドローアの表示をかける。
					break;
				}
				throw new ScriptAssertException( "_EOH_SYNC_OBJ: SearchPiece() piece_name="+oba_name);
			}

			// 配置情報とマップパーツの座標、回転をシンクする
			// マップパーツごと座標が動く事にする
			mData.mObjHandle.Set( obj_no, oba_obj, false);

			// 階層構造復帰時に必要な引数の格納
			if ( !DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA) {
				// Stores the piece name along with the part key, so the binding can be set up
				// again later.
				ResumeExtensionData.SetEoh(obj_no, mapparts_no, mapparts_name, oba_name);
			}
			break;
		}

		return	( true);
	}

	/// <summary>
	/// Sets the position of object handle slot obj_no from three float arguments, and throws when
	/// SetPos reports failure.
	/// </summary>
	public bool _EOH_SET_POS( ScriptStack stack, int argc, ref int retry, object obj){
		int obj_no		= ScriptFunc.GetStackInt( stack++);
		float x			= ScriptFunc.GetStackFloat( stack++);
		float y			= ScriptFunc.GetStackFloat( stack++);
		float z			= ScriptFunc.GetStackFloat( stack++);

		bool ret = mData.mObjHandle.SetPos( obj_no, x,y,z);
		if ( ret==false){
			throw new ScriptAssertException( "_EOH_SET_POS: mData.mObjHandle.SetPos() fail");
		}

		return	( true);
	}

	/// <summary>
	/// Sets rotation in degrees for slot obj_no, but only once the handle reports ready; until then
	/// it asks for a retry.
	/// </summary>
	public bool _EOH_SET_ROT( ScriptStack stack, int argc, ref int retry, object obj){
		int obj_no		= ScriptFunc.GetStackInt( stack++);

		// もし遅かったら次の回に持ち越す
		if ( mData.mObjHandle.IsReady( obj_no)==false){
			// retry is set to 1 and the command returns without touching the rotation or reading
			// the angle arguments.
			retry		= 1;
			return	( true);
		}
		retry		= 0;

		// ANIやCHARAでは面倒な処理しない
		Vector3 rot		= Vector3.zero;
		// argc 2 sets only Y, argc 4 sets X, Y and Z, and any other count leaves all three at
		// zero, which is still applied.
		switch ( argc){
		case 2:
			// Y軸だけ
			rot.y		= ScriptFunc.GetStackFloat( stack++);
			break;
		case 4:
			// x.y.z
			rot.x		= ScriptFunc.GetStackFloat( stack++);
			rot.y		= ScriptFunc.GetStackFloat( stack++);
			rot.z		= ScriptFunc.GetStackFloat( stack++);
			break;
		}

		// 内部の回転に与える値を動ける平面を-180-180にしておく
		for ( int a=0;a<3;a++){
			// Vector3 indices 0, 1 and 2 are x, y and z, so each axis goes through mgAngleLimit
			// before SetRot.
			rot[ a]		= mg_calc.mgAngleLimit(rot[ a]);	// +,-180の範囲にクランプ
		}

		bool ret = mData.mObjHandle.SetRot( obj_no, rot.x, rot.y, rot.z);
		if ( ret==false){
			throw new ScriptAssertException( "_EOH_SET_ROT: mData.mObjHandle.SetRot() fail");
		}
		return	( true);
	}

	/// <summary>
	/// Reads the position of slot obj_no and writes x, y and z into the three slots after the
	/// argument.
	/// </summary>
	public bool _EOH_GET_POS( ScriptStack stack, int argc, ref int retry, object obj){
		int obj_no		= ScriptFunc.GetStackInt( stack++);
		Vector3 pos;
		pos = new Vector3();

		bool ret = mData.mObjHandle.GetPos( obj_no, ref pos);
		// Nothing is written on failure; the command throws instead.
		if ( ret==true){
			ScriptFunc.SetStack( stack++, pos.x);
			ScriptFunc.SetStack( stack++, pos.y);
			ScriptFunc.SetStack( stack++, pos.z);
		}else{
			throw new ScriptAssertException( "_EOH_GET_POS: mData.mObjHandle.GetPos() fail");
		}
		return	( true);
	}
}
