/*
 * Drives playback of one pre-rendered movie and its separately loaded soundtrack. Callers run Load
 * once, then call LoadStep each frame until it returns true, then use Play, Pause, ReStart and
 * Stop, and finally UnLoad. Load loads the movie prefab asynchronously and starts a background
 * read of the audio bank. Two state fields move together: state for the picture and soundState for
 * the sound plugin. While playing, the Map, Main and SkyRoot objects are hidden, and they are
 * restored on pause, stop, finish or unload.
 */
using UnityEngine;

public class MovieControl {

	enum MOVIE_INFO
	{
		SCRIPT_NAME,
		MOVIE_NAME,
		AUDIO_NAME,
		NUM,
	}

	public enum MOVIE_STATE
	{
		NOT_LOADED,			// 未ロード
		LOADED,				// ロード完了
		PLAYING,
		STOP,
		FINISHED,
	}

	MobileMovieTexture m_movieTexture = null;
	GameObject movie = null;
	AssetAccessor accessor = null;
	MOVIE_STATE state = MOVIE_STATE.NOT_LOADED;
	int soundBankID = 0;
	float vol = 0;
	/// <summary>
	/// READY means no sound is loaded, and FOPEN means the read has started. STOP or PLAY means a
	/// bank is created. Once set, EXIT skips every later sound call until UnLoad resets it to
	/// READY.
	/// </summary>
	CSndStream.STATUS soundState = CSndStream.STATUS.READY;
	FileBytePtr soundFileByte = FileBytePtr.Null;
	/// <summary>
	/// A value of -1 means no sound has been created; CreateSound also returns -1 on failure.
	/// </summary>
	int soundID = -1;

	/// <summary>
	/// These hold the objects hidden by Culling, so that ReturnCulling reactivates the same
	/// instances rather than searching again.
	/// </summary>
	GameObject cullingMain = null;
	GameObject cullingMap = null;
	GameObject cullingSkyRoot = null;

	private string movieName;

	/// <summary>
	/// This guard makes Culling and ReturnCulling idempotent, so repeated Play/Stop pairs never
	/// hide or restore twice.
	/// </summary>
	private bool isCulling = false;

	void Awake()
	{
	}

	void Update () {
	
	}

	void OnFinished(MobileMovieTexture sender)
	{
		// When the movie ends, the sound is set to EXIT so that later Play, Pause or Stop calls do
		// not touch the plugin.
		state = MOVIE_STATE.FINISHED;
		soundState = CSndStream.STATUS.EXIT;
		DebugDefs.MovieLog("ムービー終了検出");
		ReturnCulling();
	}

	// ムービーが終わったかどうかを取得
	public bool IsFinished()
	{
		// ムービーの中止も終了させることにしているので、どちらも当てはまろうがそうでなかろうが終了してるっちゅーことで
		return (state == MOVIE_STATE.FINISHED);
	}

	// ロード中かどうかを取得
	public bool IsLoading()
	{
		// This is also true again after UnLoad, because UnLoad resets state to NOT_LOADED.
		return (state == MOVIE_STATE.NOT_LOADED);
	}

	// ムービーの状態を取得
	public MOVIE_STATE GetState()
	{
		return state;
	}

	// ムービーの情報を取得
	public int GetFrame(){
		if (m_movieTexture == null) return -1;
		// Converts seconds to frames at the target rate, truncating, e.g. 2.5 s at 30 fps gives
		// 75.
		return (int)(m_movieTexture.time * Application.targetFrameRate); 
	}

	// The movie's length in frames, at the same rate as GetFrame.
	public int GetFrameLength(){
		if (m_movieTexture == null) return -1;
		return (int)(m_movieTexture.duration * Application.targetFrameRate);
	}

	// 再生時間を取得
	public double GetTime ()
	{
		if (m_movieTexture == null) return -1; 
		return m_movieTexture.time;
	}

	// ムービーのActiveを設定
	public void SetActive(bool active){
		if (movie == null)
			return;
		movie.SetActive (active);
	}

	public void SetActiveDispOnly(bool active)
	{
		// キューブのレンダラーオフでディスプレイだけ外す
		movie.GetComponent<MeshRenderer>().enabled = active;
	}
	/// <summary>
	/// For example, "event/OP01.txt" becomes "mv/OP01.ogv".
	/// </summary>
	private string GetMovieName(string scriptName){
		string movieName = this.GetFileNameWithoutExtension (scriptName);
		return "mv/" + movieName + ".ogv";

	}
	private string GetAudioName(string scriptName){
		string movieName = this.GetFileNameWithoutExtension (scriptName);
		return "mv/" + movieName+ ".android.akb.bytes";
	}

	/// <summary>
	/// Keeps only the text after the last '\' or '/', then cuts at the last period, so "a/b.c.d"
	/// gives "b.c"; a name without a period is returned whole.
	/// </summary>
	private string GetFileNameWithoutExtension(string filePath)
	{
		char[] separators = {'\\', '/'};
		string[] strlist = filePath.Split(separators);
		string str = strlist[strlist.Length - 1];
		int periodIndex = str.LastIndexOf('.');
		if (periodIndex < 0)
		{
			return str;
		}
		else
		{
			return str.Substring(0, periodIndex);
		}
	}

	// ムービー再生
	public void Play()
	{
		if (m_movieTexture == null)
			return;
		// LoadStep leaves the renderer off, so the picture appears only from here on.
		SetActiveDispOnly(true);
		Culling ();
		// ムービーを再生中状態にする
		state = MOVIE_STATE.PLAYING;
		m_movieTexture.Play();

		// サウンドプラグイン利用時には、サウンドの再生も行う
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false)
		{
			// サウンド再生
			if( soundState != CSndStream.STATUS.EXIT )
			{
				soundState = CSndStream.STATUS.PLAY;
				// The per-movie volume from GetVolume is scaled by the player's BGM volume setting
				// each time play starts.
				SdSoundSystem.SdSoundSystem_SoundCtrl_SetVolume( soundID, vol*dq_sound.GetSoundVolumeBGM(), 0 );
				SdSoundSystem.SdSoundSystem_SoundCtrl_Start( soundID, 0 );
			}
		}
	}

	// ムービーを再生中止状態にする
	public void Stop()
	{
		if (m_movieTexture == null)
			return;
		state = MOVIE_STATE.STOP;
		m_movieTexture.Stop();
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false)
		{
			if( soundState != CSndStream.STATUS.EXIT )
			{
				soundState = CSndStream.STATUS.FCLOSE;
				SdSoundSystem.SdSoundSystem_SoundCtrl_Stop( soundID, 0 );
			}
		}
		ReturnCulling ();
	}

	public void Pause()
	{
		if (m_movieTexture == null)
			return;
		
		// ムービーを一時停止中状態にする
		m_movieTexture.pause = true;
		
		// サウンドプラグイン利用時には、サウンドの一時停止も行う
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false)
		{
			// サウンド一時停止
			if( soundState != CSndStream.STATUS.EXIT )
			{
				soundState = CSndStream.STATUS.STOP;
				SdSoundSystem.SdSoundSystem_SoundCtrl_SetPause( soundID, 1, 0 );
			}
		}
		// The hidden scene objects come back during a pause; ReStart hides them again.
		ReturnCulling ();
	}

	/// <summary>
	/// Resumes from a Pause by clearing the pause flag and unpausing the sound. For a first start,
	/// Play is the method that starts the sound stream.
	/// </summary>
	public void ReStart()
	{
		if (m_movieTexture == null)
			return;
		
		// ムービーを再生中状態にする
		Culling ();
		m_movieTexture.pause = false;
		m_movieTexture.ReStart();
		
		// サウンドプラグイン利用時には、サウンドの再生も行う
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false)
		{
			// サウンド再生
			if( soundState != CSndStream.STATUS.EXIT )
			{
				soundState = CSndStream.STATUS.PLAY;
				SdSoundSystem.SdSoundSystem_SoundCtrl_SetPause( soundID, 0, 0 );
			}
		}
	}

	public bool IsPause ()
	{
		if (m_movieTexture == null)
			return false;
		return m_movieTexture.pause;
	}

	// ムービーとサウンドのロード指示
	public bool Load(string moviefile, bool sound)
	{
		// The name is kept in a field because LoadStep is polled with no arguments until it
		// reports completion.
		movieName = moviefile;
		return LoadStep ();
	}

	// ムービーとサウンドのロード指示
	public bool LoadStep()
	{
		// ムービーファイル名なしでこの関数がよばれたことは無い
		if (movieName == null)
		{
			return false;
		}
		// アクセサを所持していないなら、作る
		if (accessor == null)
		{
			// The accessor is created only on the first poll, and later polls reuse it and just
			// check isLoaded.
			accessor = App.assetManager.LoadDataAsync("mv/MoviePrefab.unity3d", false);
			state = MOVIE_STATE.NOT_LOADED;
		}


		// サウンドプラグイン利用時で、サウンドファイルがまだ読まれていないなら
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false && soundState == CSndStream.STATUS.READY)
		{
			// The sound read starts at most once per load, because soundState leaves READY in both
			// branches below.
			soundFileByte = new FileBytePtr();
			// サウンドファイルの読み込み開始（非同期）
			if (file.LoadFileBG(GetAudioName ( movieName ), ref soundFileByte ))
			{
				soundFileByte = file.GetReadBGFile( GetAudioName ( movieName ) ).adr;
				vol = GetVolume ( movieName );
				soundState = CSndStream.STATUS.FOPEN;
			}
			// サウンドファイルの読み込みが失敗した
			else
			{
				Debug.LogWarning("サウンドのロード開始に失敗しました。" + GetAudioName ( movieName ) );
				// When the sound read cannot start, the movie still loads, but it plays without
				// sound.
				soundState = CSndStream.STATUS.EXIT;
			}
		}


		// アクセサからムービーファイルの読み込みの完了フラグを取得
		if (accessor.isLoaded == false)
		{
			// 未ロード状態ならまだ読み込み途中
			return false;
		}

		// サウンドの読み込みをまだ終了していないなら
		if (!DebugDefs.SoundBgmMeOff && soundState == CSndStream.STATUS.FOPEN)
		{
			// サウンドファイルの読み込みの完了フラグを取得
			if (soundFileByte.isNull)
			{
				// サウンドの読み込みがまだ終了していないならfalse
				return false;
			}
		}


		// ムービーを生成する
		Object o = accessor.getMainObject;
		
		// Each call that gets this far instantiates a new prefab copy, so callers stop polling
		// once true is returned.
		movie = Object.Instantiate ( o ) as GameObject;
		m_movieTexture = movie.GetComponent< MobileMovieTexture > ();
		m_movieTexture.Path = GetMovieName ( movieName );
		AdjustMovieSise();

		// ファイルが存在しなかった場合は、デフォルトムービーを流す
		string fullPath;
		// The existence check uses the device's full path. When no file is found, the movie path
		// is replaced with "mv/TOPO.ogv", and loading still finishes as LOADED.
		file.GetDevFullPath(m_movieTexture.Path, out fullPath);
		if (!PathManager.IsExist(fullPath))
		{
			Debug.LogWarning("ムービーファイルが見つかりません：" + fullPath + "  仮でデフォルトムービーを設定");
			m_movieTexture.Path = GetMovieName ( "TOPO.ogv" );
			// 終了イベントリスナー登録
			m_movieTexture.onFinished += OnFinished;
			state = MOVIE_STATE.LOADED;
		}
		else
		{
			// 終了イベントリスナー登録
			m_movieTexture.onFinished += OnFinished;
			state = MOVIE_STATE.LOADED;
		}


		// サウンドプラグイン利用時で、サウンドの読み込みが開始済みなら
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false && soundState == CSndStream.STATUS.FOPEN)
		{
			// サウンドバンクのセット
			soundID = dq_sound.soundSystem.CreateSound( soundFileByte.bytes, out soundBankID );
			// CreateSound gives the sound handle and fills soundBankID, which UnLoad later uses to
			// clear the bank.
			if (soundID == -1)
			{
				// エラーID
				soundState = CSndStream.STATUS.EXIT;
			}
			else
			{
				// 読み込み完了
				soundState = CSndStream.STATUS.STOP;
			}
		}


		// 描画はオフにして、透明キューブもオフ
		SetActiveDispOnly(false);
		
		// ロード完了
		return true;
	}

	// ムービーのアンロード指示
	public void UnLoad()
	{
		// サウンドプラグイン利用時には、サウンドの再生中止も行う
		if (!DebugDefs.SoundBgmMeOff && DebugDefs.SoundNotUsePlugin == false)
		{
			// サウンドアンロード指示
			dq_sound.soundSystem.ClearBank( soundBankID );
			soundBankID = 0;
			soundID = -1;
			// Resetting to READY lets the next Load read the sound file again.
			soundState = CSndStream.STATUS.READY;
		}

		AssetAccessor.Dispose (ref accessor);
		UnityEngine.GameObject.Destroy (movie);
		m_movieTexture = null;
		accessor = null;
		state = MOVIE_STATE.NOT_LOADED;

		// アンロードなら、描画がオフでもムービーを止める
		ReturnCulling ();
	}

	/// <summary>
	/// GameObject.Find only sees active objects, so the objects are looked up before they are
	/// deactivated.
	/// </summary>
	void Culling()
	{
		// ムービー再生中にこれらのオブジェクトを非アクティブ化してレンダーオフ
		// ボスバトルシーケンスでBoss_grpが消えないように
		if (isCulling)
			return;

		App.cameraManager.SettingForMovie (true);
		cullingMap = GameObject.Find ("Map");
		if (cullingMap != null) {
			cullingMap.SetActive (false);
		}
		
		cullingMain = GameObject.Find ("Main");
		if (cullingMain != null) {
			cullingMain.SetActive (false);
		}
		
		cullingSkyRoot = GameObject.Find ("SkyRoot");
		if (cullingSkyRoot != null) {
			cullingSkyRoot.SetActive (false);
		}
		isCulling = true;
	}

	void ReturnCulling()
	{
		// ムービー再生中止時に非アクティブ化してたを元に戻す
		
		if (!isCulling)
			return;
		
		App.cameraManager.SettingForMovie (false);
		if (cullingMap != null) {
			cullingMap.SetActive (true);
		}
		if (cullingMain != null) {
			cullingMain.SetActive (true);
		}
		if (cullingSkyRoot != null) {
			cullingSkyRoot.SetActive (true);
		}
		isCulling = false;
	}

	// 音量を取得
	private float GetVolume(string fileName){
		
		// Movies that have no sound config entry play at half volume, 0.5.
		AudioCfgInfo info = dq_sound.GetMovieSoundInfo( fileName );
		if( info == null )
			return 0.5f;
		return info.vol;
	}

	// ムービー画面サイズの変更
	private void AdjustMovieSise(){
		float UI_ASPECT_Y = 1.5f;
		// Taller-than-wide ratio of the screen, for example 1.5 at 960 by 640 portrait.
		float MOVIE_ASPECT_Y = ConstDef.GetScreenHeight() / ConstDef.GetScreenWidth();
		float MIN_ASPECT_Y = 1.775f;
		if( MOVIE_ASPECT_Y > UI_ASPECT_Y ){
			if( MOVIE_ASPECT_Y > MIN_ASPECT_Y ){
				MOVIE_ASPECT_Y = MIN_ASPECT_Y;
			}
			// A ratio of 1.777 is first clamped to 1.775, which gives a scale of about 1.183, so x
			// and z shrink to about 84.5%. A ratio of 1.5 or lower leaves the size unchanged.
			float scale = MOVIE_ASPECT_Y/UI_ASPECT_Y;
			Vector3 scaleV = movie.transform.localScale;
			scaleV.x /= scale;
			scaleV.z /= scale;
			movie.transform.localScale = scaleV;
		}
	}
}
