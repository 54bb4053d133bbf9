/*
 * Holds the state of a sequenced sound-effect player built on MIDI-style tracks and voices, plus a
 * record for looping effects. sndCSeSeq owns eight sndTrack entries, each with one sndVoice, and
 * gets a fresh voice ID per track from snd_mngr whenever it is initialized or SetSeID runs. The
 * sequence data is not owned: seq points at data held by the caller, and Stop silences every track
 * through snd_mngr before dropping it.
 */
using System;


// 一応ファイルわけてあるが
// スクリプト読まし側を実装してるので，本家の形とはかなり異なる

public class sndMidiMes
{
	public short dt;
	public byte mes_no;
	public byte dmmy;
}

public class sndVoice
{
	public bool on;
	public sbyte prog;
	public sbyte key;
	public sbyte id;

	public sndVoice()
	{
		Initialize();
	}

	public void Initialize()
	{
		on = false;
	}
}

public class sndTrack
{
	public sbyte MainVol;
	public sbyte Vol;
	public sbyte Prog;
	public sbyte Pan;
	public sbyte PitchL;
	public sbyte PitchH;
	public sbyte Id;
	public sbyte used;

	public sndVoice[] Voice = new sndVoice[1];

	public sndTrack()
	{
		Initialize();
	}

	public void Initialize()
	{
		// Volumes start at 127, the top of the 0-127 MIDI range, and pan at its centre, 64; PitchH
		// 64 with PitchL 0 is the centred pitch-bend value.
		MainVol = 127;
		Vol = 127;
		Prog = 0;
		Pan = 64;
		PitchL = 0;
		PitchH = 64;
		Id = 0;
		used = 0;

		for (int i = 0; i < Voice.Length; i++)
		{
			// Voices are created on the first Initialize, so a constructed track never holds a
			// null voice.
			if (Voice[i] == null) Voice[i] = new sndVoice();
			Voice[i].Initialize();
		}

	}
}

public class sndCSeSeqData : CppClass
{
	public string name_;
	public short add_cnt;
	public short MesSize;

	public sndMidiMes MidiMes;	// 必ず外部配列を指す使い方

	public sndCSeSeqData()
	{
		Initialize();
	}

	public void Initialize()
	{
		add_cnt = 1;
		MesSize = 0;
		MidiMes = null;
	}

}

public class sndCSeSeq : CppClass
{
	public int port_no;					// 0
	public int bank_no;					// 0
	public sndCSeSeqData seq;			// ソース別途呼び出し元で持っている
	public sndMidiMes nowMes;			// nullビギニング
	public uint tick_cnt;				// 0
	public int delta_time;				// 0
	public int MasterVol;				// 127
	public int loop_start;				// 計算してない
	public sndMidiMes loop_mes;			// 同上
	public int loop_end_flag;			// 同上
	public bool pause;					// no

	private int track_num;				// 8
	/// <summary>
	/// Fixed at eight; track_num must not exceed this length, since every track loop indexes up to
	/// it.
	/// </summary>
	private sndTrack[] Track = new sndTrack[8];	// それぞれに初期設定させてること注意

	public sndCSeSeq()
	{
		Initialize();
	}

	/// <summary>
	/// Valid tracks are 0 to track_num - 1; with eight tracks, 8 or -1 is rejected.
	/// </summary>
	private bool chk_trk(int trk)
	{
		//	トラック数は8
		if (trk < 0 || trk >= track_num) return false;
		return true;
	}

	//	メソッド　ここから
	//--------------
	//	もろもろ逆演算してる
	//--------------

	//演奏を停止する
	public void Pause()
	{
		pause = true;
	}

	//一時停止した演奏を再開する
	public void RePlay()
	{
		pause = false;
	}

	//演奏を停止する
	//演奏時間のカウントをクリアする
	//シーケンスデータを指定したものでない限り使えん
	public void Stop()
	{
		// Voices are stopped while the track data is still in place; after seq is cleared, Step
		// reports the sequence finished.
		AllNoteOff();		// なにやら設定したがる
		ClearCount();
		seq = null;
		nowMes = null;
	}

	//デルタタイムのクリア
	public void ClearDeltaTime()
	{
		delta_time = 0;
	}

	//時間位置のリセット
	public void ClearCount()
	{
		tick_cnt = 0;
		delta_time = 0;
	}

	//時間を進め演奏を行う(frame_rate fpsで呼び出し時間をtickに直す)
	//演奏を終了したら true を返す
	public bool Step(float frame_rate)
	{
		// Without sequence data the player counts as finished; a paused one reports not finished.
		if (seq == null) return true;		// シーケンスデータがなきゃ帰る
		if (pause) return false;

		return false;
	}

	//現在、鳴っている音のボリュームを更新
	public void UpdateVol()
	{
		for (int i = 0; i < track_num; i++)
		{
			SendVol(i);
			SendPan(i);
		}
	}

	//----------------------------
	//	内部メソッド化しちゃったもの
	//----------------------------

	//トラック・ボイスの鳴っている音を止める
	void AllNoteOff()
	{
		for (int i = 0; i < track_num; i++)
		{
			TrackNoteOff(i);
		}
	}

	void TrackNoteOff(int trk)
	{
		if (!chk_trk(trk)) return;
		sndTrack t = Track[trk];

		// Covers the single voice each track holds.
		for (int i = 0; i < 1; i++)
		{
			sndVoice v = t.Voice[i];
			snd_mngr.sndSeStopPBPrKr(port_no, bank_no, v.prog, v.key, v.id);
			v.on = false;
		}
	}

	//ボリュームを送る
	void SendVol(int trk)
	{
		// 下に移動すのやめてます
	}

	//パンを送る
	void SendPan(int trk)
	{
		// 下に移動すのやめてます
	}

	//トラック・ボイスに新しいIDをセット
	public void SetSeID(int id)
	{
		for (int i = 0; i < track_num; i++)
		{
			Track[i].Id = (sbyte)snd_mngr.sndGetSeSqVoiceID();
		}

	}

	public void Initialize()
	{
		tick_cnt = 0;
		delta_time = 0;
		seq = null;
		nowMes = null;
		MasterVol = 127;
		pause = false;
		// track_num is set before the loop so all eight tracks exist after the first call; every
		// call requests new voice IDs.
		track_num = 8;

		for (int i = 0; i < track_num; i++)
		{
			if (Track[i] == null) Track[i] = new sndTrack();
			Track[i].Initialize();
			Track[i].Id = (sbyte)snd_mngr.sndGetSeSqVoiceID();
		}
	}

}

public class SND_LOOP_SE_SEQ : CppClass
{
	public SND_ID snd_id;
	public Int16 max_cnt;
	public Int16 cnt;
	public Int16 id;
	public float vol;
	public float pan;

	public SND_LOOP_SE_SEQ()
	{
		Initialize();
	}

	public void Initialize()
	{
		// Only snd_id, vol and pan are reset; max_cnt, cnt and id keep their values, which start
		// at 0 after construction.
		snd_id = snd_def.SND_ERROR;
		vol = -1.0f;		// Volume初期化値が-1ってのは何事だ
		pan = 0.0f;
	}
}
