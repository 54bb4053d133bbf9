using UnityEngine;

public static partial class btl_playseqfunc
{
	/// <summary>
	/// Switches dispatch between the preload table and the post-load table. Its default of false
	/// means the full table with loading built in is used until this is set.
	/// </summary>
	public static bool bUsePreload = false;
	/// <summary>
	/// Marks that a preload pass is under way. It is kept apart from bUsePreload so the sequencer
	/// can tell "preload is wanted" from "preload is running now".
	/// </summary>
	public static bool bPreload = false;

	// The build takes the delegates of btl_playseqfunc.BaseMotionAndDelegates.cs (the ones the tables' handlers match); these
	// two duplicate copies stay out unless BTL_PLAYSEQ_OBJECT_DELEGATES is defined.
	/// <summary>
	/// Handler type for the start tables. The argument and result are untyped objects, so each
	/// handler must cast its input to the type it expects. A wrong command-to-handler pairing
	/// therefore fails only at run time, never at compile time.
	/// </summary>
#if BTL_PLAYSEQ_OBJECT_DELEGATES
	delegate object BTL_PLAY_SEQ_FUNC(object obj);
#endif
	/// <summary>
	/// Per-frame handler type for btl_play_seq_run. It gets the acting character's environment data
	/// and returns a bool, which the caller uses as the step's continue-or-done answer. The tables
	/// here do not fix which value means which.
	/// </summary>
#if BTL_PLAYSEQ_OBJECT_DELEGATES
	delegate bool BTL_PLAY_SEQ_RUN(btl_envparts_acter pData);
#endif

	// プレイシーケンス一発目
	public static BTL_PLAY_SEQ_FUNC[] btl_preload_seq_start = new BTL_PLAY_SEQ_FUNC[]
	{
		BPS_NONE_FUNC,	// {BPS_NONE,							},	// 何もしない
		BPS_CTRL_FUNC,	// {BPS_CTRL,			bList,			},	// フレーム操作系
		BPS_NONE_FUNC,	// {BPS_MOTION,			bList,			},	// モーション設定系
		BPS_NONE_FUNC,	// {BPS_MOVE,			bList,			},	// 移動設定系
		BPS_NONE_FUNC,	// {BPS_BACK,									},	// 元の位置に戻る
		BPS_NONE_FUNC,	// {BPS_IMPACT,			bList,			},	// 攻撃側の打撃系
		BPS_PRELOAD_END_FUNC,	// {BPS_PLAY_SEQ_END						},	// シーケンスの終了
		BPS_NONE_FUNC,	// {BPS_MAGIC,			nEffID,			},	// 魔法系
		BPS_NONE_FUNC,	// {BPS_CAMERA,									},	// カメラ設定系
		BPS_NONE_FUNC,	// {BPS_WAIT_MOTION						},	// モーション終了待ち
		BPS_NONE_FUNC,	// {BPS_WAIT_FRAME,		nFrame,			},	// 指定フレームまでのwait
		BPS_NONE_FUNC,	// {BPS_DISTANCE,		NewPos,			},	// 相対移動指定
		BPS_NONE_FUNC,	// {BPS_NEXT_CUT,		pNext,			},	// 回避・ダメージモーション以外の次セリフ
		BPS_NONE_FUNC,	// {BPS_NEXT_MESS,		pNext,			},	// セリフ終了待ち→次セリフ
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_BG						},	// 背景ロード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_FRIEND,	Page,Slot	},	// 救援者ロード
		BPS_NONE_FUNC,	// {BPS_LOAD_KOBOL,		ch_no,	num			},	// 敵グループのキャラが使用するコボルトモデルをロード
		BPS_WAIT_LOAD_FUNC,	// {BPS_WAIT_LOAD_FRIEND					},	// ロード待ち
		BPS_NONE_FUNC,	// {BPS_MOTION_EFFECT,	pEff				},	// モーション設定同期の特殊エフェクト
		BPS_NONE_FUNC,	// {BPS_SKIP							},	// ボタンでスキップできるラベル
		BPS_NONE_FUNC,	// {BPS_EFF_REFERENCE					},	// エフェクトホルダーの再検索
		BPS_NONE_FUNC,	// {BPS_MOTION_BLUR,	fAddPos				},	// モーションブラー
		BPS_NONE_FUNC,	// {BPS_TO_FACE							},	// カメラを見る
		BPS_NONE_FUNC,	// {BPS_NEXT_CUT2,		pNext,			},	// 効果音再生後、状態異常時以外の次セリフ
		BPS_NONE_FUNC,	// {BPS_BASIC_SE,		nSE				},	// バトルで使用するメニュー登場などのSEをあらかじめロードして保持
		BPS_NONE_FUNC,	// {BPS_DEAD							},	// 死亡エフェクトファクトリのチェック
		BPS_EXT_CTRL_FUNC,	// {BPS_EXT_CTRL						},	// 追加制御系
		BPS_NONE_FUNC,	// {BPS_PTCL,							},	// パーティクルロード
		BPS_NONE_FUNC,	// {BPS_RESET_POSITION_ALL				},	// リセットポジション群
		BPS_NONE_FUNC,	// {BPS_WAIT_IMPACT						},	// 追撃地点に行くまで待つ
		BPS_NONE_FUNC,	// {BPS_SET_IMPACT,		pList			},	// 追撃登録
		BPS_NONE_FUNC,	// {BPS_RUN_IMPACT						},	// 追撃開始
		BPS_NONE_FUNC,	// {BPS_EFF_ACTIVE,		pList			},	// エフェクト表示抑制
		BPS_NONE_FUNC,	// {BPS_SPELL_GET						},	// 自身にスペルカードを添付
		BPS_NONE_FUNC,	// {BPS_MAP_LIGHT,		pList			},	// マップライトCure
		BPS_NONE_FUNC,	// {__BPS_SET_POS_FUNC__,				},	// 位置設定系
		BPS_NONE_FUNC,	// {BPS_HIT,			bList,			},	// 受け側の打撃系
		BPS_NONE_FUNC,	// {BPS_EACH_EFFECT,	pList			},	// 指定エフェクトを各地点にだす
		BPS_NONE_FUNC,	// {BPS_CHARA_MOTION,	bIdx,	nMotIdx	},	// 指定キャラのモーションを設定
		BPS_NONE_FUNC,	// {BPS_CHARA_MOTION_WAIT,	fRatio		},	// 指定キャラのモーション終了を待つ
		BPS_NONE_FUNC,	// {BPS_SPELL_MOTION					},	// スペルモーション再生
		BPS_NONE_FUNC,	// {BPS_SPELL_CHECK,					},	// 地形効果エフェクト＆スペル発動チェック
		BPS_NONE_FUNC,	// {BPS_BG_FADE,		pList			},	// 背景フェード
		BPS_NONE_FUNC,	// {BPS_SPELL_NAME,		NameNo			},	// スペルカード名ロード
		BPS_NONE_FUNC,	// {BPS_PLAY_EXT_SE						},	// とりあえずロードしてプレイ
		BPS_NONE_FUNC,	// {BPS_EACH_EXT_SE,	nSEID,nLoopFlag	},	// 各キャラの位置へSEだす
		BPS_NONE_FUNC,	// {BPS_SET_SCALE,		pList,			},	// キャラのスケール設定
		BPS_NONE_FUNC,	// {BPS_SET_POS,		pList			},	// キャラのポジション設定
		BPS_NONE_FUNC,	// {BPS_SET_ROT,		pList			},	// キャラの角度を設定
		BPS_NONE_FUNC,	// {BPS_MOVE_SCALE,		pList			},	// キャラ見た目スケールの動的変更
		BPS_NONE_FUNC,	// {BPS_CHANGE_WEAPON,					},	// 武器を持っている方に変更する（剣のとき
		BPS_NONE_FUNC,	// {BPS_SET_DRAW_FLAG,	nTarget,nFlag	},	// 表示登録ON・OFF
		BPS_NONE_FUNC,	// {BPS_SET_BASE_MOTION	nTarget,nMotion	},	// ベースモーション登録ON・OFF
		BPS_NONE_FUNC,	// {BPS_ESCAPE_E,		pList			},	// 逃走するモブを登録する
		BPS_NONE_FUNC,	// {BPS_MOTION2,		pList			},	// モーション設定系２
		BPS_NONE_FUNC,	// {BPS_MOVE2,			bList,			},	// 移動設定系２
		BPS_NONE_FUNC,	// {BPS_ROTATION,		pList,			},	// キャラクター回転
		BPS_NONE_FUNC,	// {BPS_REFERENCE,		nTarget			},	// 構造体の位置を再設定
		BPS_NONE_FUNC,	// {BPS_DRAW_OUTLINE_FLAG,	nFlag 		},	// アウトラインフラグ
		BPS_NONE_FUNC,	// {BPS_DRAW_SHADOW_FLAG,	nFlag 		},	// シャドウフラグ
		BPS_NONE_FUNC,	// {BPS_DRAW_HITEFF_FLAG,	nFlag 		},	// 手数表示フラグ
		BPS_NONE_FUNC,	// {BPS_RESET_DA,						},	// DA中断時の再設定
		BPS_NONE_FUNC,	// {BPS_SET_ACTIVE,						},	// オートサイズ再設定
		BPS_NONE_FUNC,	// {BPS_MOTION2_HIT,	pList			},	// モーション設定系２・打撃あり
		BPS_NONE_FUNC,	// {BPS_LOAD_MAP_EFFECT					},	// マップエフェクトチェックを入れる
		BPS_NONE_FUNC,	// {BPS_PLAY_CAMERA_OBJECT,FileName		},	// カメラを呼ぶ
		BPS_NONE_FUNC,	// {BPS_FADE_IN							},	// フェードイン開始
		BPS_NONE_FUNC,	// {BPS_FADE_OUT						},	// フェードアウト開始
		BPS_NONE_FUNC,	// {BPS_LOAD_CHECK_EFFECT,				},	// エフェクトチェックを入れる
		BPS_NONE_FUNC,	// {BPS_CHANGE_SKIN,	nTarget,SkinIndex	},	// スキン変更テスト
		BPS_NONE_FUNC,	// {BPS_TENSION,		nTarget,EffID,	},	// テンション上げ
		BPS_NONE_FUNC,	// {BPS_TENSION_BREAK,						},	// テンション状態戻し
		BPS_NONE_FUNC,	// {BPS_SET_TEX_ANIME,		nTarget,EffID,	},	// テクスチャアニメ設定
		BPS_NONE_FUNC,	// {BPS_LOAD_TMP_OBJ,		nTarget,EffID, },	// テンポラリリソースのロード
		BPS_NONE_FUNC,	// {BPS_DRAW_WEAPON,	nTarget,nFlag	},	// 武器の表示を切り替えるやつ
		BPS_NONE_FUNC,	// {BPS_LOADBG_CHARA,		nTarget,EffID, },	// 背景キャラロード
		BPS_NONE_FUNC,	// {BPS_WAIT_LOADBG_CHARA,	nTarget, 		},	// 背景キャラロード待ち
		BPS_NONE_FUNC,	// {BPS_CHANGE_CHARA,		nTarget,		},	// 背景キャラと戦闘キャラを入れ替え
		BPS_NONE_FUNC,	// {BPS_CROSS_FADE,			fFade,		},	// クロスフェードする
		BPS_NONE_FUNC,	// {BPS_COMBINE_START,		EffIdx,	},	// スライム合身開始
		BPS_NONE_FUNC,	// {BPS_COMBINE_END,							},	// スライム合身終了
		BPS_NONE_FUNC,	// {BPS_SLIME_COMBINE,			pList,		},	// スライム合身モーション時配置
		BPS_NONE_FUNC,	// {BPS_SLIME_COMBINE_WAIT,		nFrame,		},	// スライム合身時ウエイト
		BPS_NONE_FUNC,	// {BTL_SLIME_COMBINE_END,		nIsCombine	},	// スライム合身終了
		BPS_NONE_FUNC,	// {BTL_CAMERA_QUAKE,		pList,		},	// 振動制御
		BPS_NONE_FUNC,	// {BTL_DISTANCE_EXT,		Pos			},	// 相対移動指定 ディレクター用
		BPS_NONE_FUNC,	// {BTL_CALL_FRIEND,		nIdx,		},	// 救援者を呼び出します
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_CURE_PLAY,						},	// Cureモード
		BPS_EXT_CTRL2_FUNC,	// {BPS_EXT_CTRL2,				idx,		},	// 追加制御系2
		BPS_NONE_FUNC,	// {BPS_SET_END_STAT,	nTarget,nFlag		},	// ダメージ受けるとき効果音と死亡判定
		BPS_NONE_FUNC,	// {BPS_TARGET_COUNT,						},	// 単体の追尾数だけカウントする
		BPS_NONE_FUNC,	// {BPS_SET_DAMAGE_STAT,	nTarget, nFlag	},	// 必須技で死亡判定
		BPS_NONE_FUNC,	// {BPS_SP_ATK_START_EFF,	EffIdx,	},	// スペシャルアタック開始ライン
		BPS_NONE_FUNC,	// {BPS_CAMERA_STAT,		nTarget,nFlag	},	// カメラアニメルーチン
		BPS_NONE_FUNC,	// {BPS_SHORT_CUT_OFF,					},	// 2回目、攻撃演出がないときabort
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_BGM,						},	// BGMロード
		BPS_NONE_FUNC,	// {BPS_WAIT_SPELL_MOT,					},	// スペル撃ち終えたキャラが詠唱中の他キャラのモーション修正
		BPS_NONE_FUNC,	// {BPS_EFF_INDEX,		nTarget,		},	// スペカエフェクト直接制御
		BPS_NONE_FUNC,	// {BPS_DRAW_OFF_FRAME,						},	// キャラ　steal用フレーム描画
		BPS_NONE_FUNC,	// {BPS_MT_COMBINE,	nTarget,			},	// 王合身
		BPS_NONE_FUNC,	// {BPS_READBUFF_CLEAR,						},	// ReadBufferクリア
		BPS_NONE_FUNC,	// {BPS_MOVE3,			nTarget	bList,	},	// 移動設定系３
		BPS_NONE_FUNC,	// {BPS_LOAD_FRIEND2,	nTarget,Page,Slot,EffIdx,},	// 救援者ロード
		BPS_NONE_FUNC,	// {BPS_WAIT_LOAD_FRIEND2,	EffIdx,			},	// ロード待ち
		BPS_NONE_FUNC,	// {BTL_CALL_FRIEND2,		EffIdx,			},	// 救援者を呼び出します
		BPS_NONE_FUNC,	// {BTL_CHANGE_PARAM,		nTarget,		},	// ステータス変化以外では確定で表示を変化させる
		BPS_NONE_FUNC,	// {BTL_RETHIS_DAMAGE,						},	// 受けたダメージを返す用データ処理
		BPS_NONE_FUNC,	// {BPS_FREE_MONSTER					},	// モンスターを落とす
		BPS_NONE_FUNC,	// {BPS_SHOW_FRAME						},	// フレームの再表示
		BPS_NONE_FUNC,	// {BPS_SHOW_MAP_OBJ					},	// マップオブジェクトの再表示
		BPS_NONE_FUNC,	// {BPS_DEAD_THROUGH,	nTarget,			},	// 非必殺が死亡エフェクトコマンドを受け取った時の処理
		BPS_NONE_FUNC,	// {BPS_RESET_MOTION,	nTarget,			},	// 使ったモーションを念のため戻す
		BPS_NONE_FUNC,	// {BPS_CHARA_BLUR				},	// キャラブラー
		BPS_NONE_FUNC,	// {BPS_LOAD_CHARA,				},	// キャラのロードを待つ
		BPS_NONE_FUNC,	// {BPS_MT_LOADBG,				},	// ビッグバン型キャラ背景ロード
		BPS_NONE_FUNC,	// {BPS_MT_LOADBG_WAIT,			},	// ビッグバン型キャラ背景ロード待ち
		BPS_NONE_FUNC,	// {BPS_MT_PUT,					},	// ビッグバンモンスター配置
		BPS_NONE_FUNC,	// {BPS_CHARA_FADE_IN,					},	// 対象キャラフェードイン
		BPS_NONE_FUNC,	// {BPS_CHARA_FADE_OUT,					},	// 対象キャラフェードアウト
		BPS_NONE_FUNC,	// {BPS_DEL_EXTMOT,				},	// マダラにExtMotionを消させる
		BPS_NONE_FUNC,	// {BPS_RECOVER_SWORD_MAT,		},	// 剣カラー復帰
		BPS_NONE_FUNC,	// {BPS_SCALING,				},	// スケーリングする
		BPS_NONE_FUNC,	// {BPS_SUICIDE,				},	// エフェクト系最終フレーム自殺時の処理
		BPS_NONE_FUNC,	// {BPS_CHARA_RESET_CAMERA		},	// キャラカメラリセット
		BPS_NONE_FUNC,	// {BPS_PLAY_EFF_SPT			},	// 命令文からエフェクトプレイ
		BPS_NONE_FUNC,	// {BPS_EACH_SP,		pList			},	// 指定エフェクトを各地点にだす
		BPS_NONE_FUNC,	// {BPS_MT_DELETE,		bUse			},	// 王合身モデルの描画状態を変える
		BPS_NONE_FUNC,	// {BPS_LOAD_PC_EXTMOT,	FileName,nMotNo	},	// ExtMotionロード
		BPS_NONE_FUNC,	// {BPS_BUILD_PC_EXTMOT,bMulti			},	// ExtMotionビルド
		BPS_NONE_FUNC,	// {BPS_IMPACT2,		bList,			},	// 攻撃側の打撃系
		BPS_NONE_FUNC,	// {BPS_IMPACT2_EFFECT	bList,			},	// 攻撃側の打撃エフェクト
		BPS_NONE_FUNC,	// {BPS_IMPACT2_POS		bList,			},	// 攻撃側の打撃移動
		BPS_NONE_FUNC,	// {BPS_IMPACT2_ROT,	bList,			},	// 攻撃側の打撃回転
		BPS_NONE_FUNC,	// {BPS_FRAME_FADE		FadeRatio		},	// フレームフェード
		BPS_NONE_FUNC,	// {BPS_FADE_IN_CMR					},	// カメラをフェードインさせる
		BPS_NONE_FUNC,	// {BPS_FADE_OUT_CMR				},	// カメラをフェードアウトさせる
		BPS_NONE_FUNC,	// {BPS_PLAY_EXT_SE_SKIP				},	// とりあえずロードしてプレイ ロード間隔をつくる
		BPS_NONE_FUNC,	// {BPS_MOTION2_SKIP,		pList,		},	// モーション設定系２ スキップ対応
		BPS_NONE_FUNC,	// {BPS_DELAY_IMPACT,		pList,		},	// 遅延演出
		BPS_NONE_FUNC,	// {BPS_FLAG,				pList,		},	// プレイフラグ制御
		BPS_NONE_FUNC,	// {BPS_WAIT_FLAG,			pList,		},	// プレイフラグ待ち
		BPS_NONE_FUNC,	// {BTL_CAMERA_QUAKE_FRAME,		pList,		},	// 指定がIndexのカメラ振動 フレーム
		BPS_NONE_FUNC,	// {BTL_CAMERA_QUAKE_MOT,	pList,		},	// 指定がIndexのカメラ振動 モーション
		BPS_NONE_FUNC,	// {BTL_SP_STOP				},	// 主演キャラの攻撃演出を強制終了
		BPS_NONE_FUNC,	// {BTL_CANT_COMBO				},	// コンボ回数のインクリを現在の手数をstockIndexに合わせる
		BPS_NONE_FUNC,	// {BTL_LOAD_PC_SKIN,		pList,		},	// スキン変更のExtMot読み
		BPS_NONE_FUNC,	// {BTL_WAIT_PC_SKIN,		pList,		},	// スキン変更のExtMot待ち
		BPS_NONE_FUNC,	// {BTL_BUILD_PC_SKIN,		pList,		},	// スキン変更のExtMot適用
		BPS_NONE_FUNC,	// {BTL_CHECK_COFFIN,		Index,		},	// コフィンエフェクトチェック
		BPS_NONE_FUNC,	// {BTL_HIT_SE,						},	// 打撃時まで待って打撃SE鳴らす
		BPS_NONE_FUNC,	// {BPS_MAHOKANTA_OFF					},	// マホカンタパレットを強制終了
		BPS_NONE_FUNC,	// {BPS_COM_CAM_SKIP			},	// コマンド登録vCAMの最後だけ見せる
		BPS_NONE_FUNC,	// {BPS_MESS_SKIP				},	// メッセージが回らない場合を考慮しますバージョン
		BPS_NONE_FUNC,	// {BPS_REQ_IMPACT_CMR				},	// コマンドパックの適用をリクする
		BPS_NONE_FUNC,	// {BTL_IMPACT_QUAKE			},	// コマンドパックの適用前からカメラモーションを再生する
		BPS_NONE_FUNC,	// {BTL_INDEX_IMPACT_FLAG			},	// とりあえずImpフラグだけ変える
		BPS_NONE_FUNC,	// {BPS_SET_TEX_ANIME_FLAG		},	// テクスチャ逆スワップ
		BPS_NONE_FUNC,	// {BPS_CAM_RESET_POS_ALL			},	// カメラにPosReset
		BPS_NONE_FUNC,	// {BPS_RESET_PUT_MONSTER		},	// vsかいしんを呼ぶ
		BPS_NONE_FUNC,	// {BPS_SET_ACTIVE_AURA				},	// オーラアクティブ
		BPS_NONE_FUNC,	// {BPS_IMPACT3,		bList,			},	// 攻撃側の打撃系
		BPS_NONE_FUNC,	// {BPS_REQCMR_RESET_PUT_MONSTER,	nTarget,	},	// コマンドパックの適用をリクする
		BPS_NONE_FUNC,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_NONE_FUNC,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_NONE_FUNC,	// {BPS_SP_PLAY_CURSE_BREAK			},	// かいしんのいちげキャラにcurseBreakEffectを鳴らさせる
		BPS_NONE_FUNC,	// {BPS_MOTION_PLAY,		nTarget,pList	},	// モーション　ターゲット対応
		BPS_NONE_FUNC,	// {BPS_PRE_WIN_CAMERA,					},	// プリWinカメラに入る
		BPS_NONE_FUNC,	// {BPS_VOICE_OPEN,		pList,			},	// ボイスのオープン
		BPS_NONE_FUNC,	// {BPS_VOICE_PLAY,						},	// ボイスのプレイ
		BPS_NONE_FUNC,	// {BPS_CHARA_ALPHA_DIST_FADE_FLAG,		nFlag },	// なつやすみ紹介視点のアルファコントロールフラグ
		BPS_NONE_FUNC,	// {BPS_MOVE4,		nTarget,nFract,pList,	},	// 移動設定系４
		BPS_NONE_FUNC,	// {BPS_SET_DA_FLAG,					nFlag				},	// DAtriesフラグのセット
		BPS_NONE_FUNC,	// {BPS_RECOVER_CHARA_MAT,	nTarget,Index				},	// キャラ彩度関連のリカバリー
		BPS_NONE_FUNC,	// {BPS_INIT_CAMERA_MOTION	nTarget,Ctrl				},	// キャラごとのカメラモーション開始モーションセット
		BPS_NONE_FUNC,	// {BPS_WAIT_MOTION2					},	// 特定フレーム待つ
		BPS_NONE_FUNC,	// {BPS_CHECK_PLAYMOTION			},	// カメラプレイモーションの処理を待つ
		BPS_NONE_FUNC,	// {BPS_INDEX_IMPACT_RESERVE_ADD	nTarget		},	// マポコマンドをスキンアタックリストに追加
		BPS_NONE_FUNC,	// {BPS_SET_DEFAULT_PROJECTION_FUNC,		Idx	},	// プロジェクションリセット
		BPS_DAMMY_FUNC,	// {BPS_DAMMY_FUNC,						},	// ダミー処理
	};

	// プレイシーケンス
	public static BTL_PLAY_SEQ_FUNC[] btl_postload_seq_start = new BTL_PLAY_SEQ_FUNC[]
	{
		BPS_NONE_FUNC,	// {BPS_NONE,							},	// 何もしない
		BPS_CTRL_FUNC,	// {BPS_CTRL,			bList,			},	// フレーム操作系
		BPS_MOTION_FUNC,	// {BPS_MOTION,			bList,			},	// モーション設定系
		BPS_MOVE_FUNC,	// {BPS_MOVE,			bList,			},	// 移動設定系
		BPS_BACK_FUNC,	// {BPS_BACK,									},	// 元の位置に戻る
		BPS_IMPACT_FUNC,	// {BPS_IMPACT,			bList,			},	// 攻撃側の打撃系
		BPS_END_FUNC,	// {BPS_PLAY_SEQ_END						},	// シーケンスの終了
		BPS_MAGIC_FUNC,	// {BPS_MAGIC,			nEffID,			},	// 魔法系
		BPS_CAMERA_FUNC,	// {BPS_CAMERA,									},	// カメラ設定系
		BPS_WAIT_MOTION_FUNC,	// {BPS_WAIT_MOTION						},	// モーション終了待ち
		BPS_WAIT_FRAME_FUNC,	// {BPS_WAIT_FRAME,		nFrame,			},	// 指定フレームまでのwait
		BPS_DISTANCE_FUNC,	// {BPS_DISTANCE,		NewPos,			},	// 相対移動指定
		BPS_NEXT_CUT_FUNC,	// {BPS_NEXT_CUT,		pNext,			},	// 回避・ダメージモーション以外の次セリフ
		BPS_NEXT_MESS_FUNC,	// {BPS_NEXT_MESS,		pNext,			},	// セリフ終了待ち→次セリフ
		BPS_NONE_FUNC,	// {BPS_LOAD_BG						},	// 背景ロード
		BPS_NONE_FUNC,	// {BPS_LOAD_FRIEND,	Page,Slot	},	// 救援者ロード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_KOBOL,		ch_no,	num			},	// 敵グループのキャラが使用するコボルトモデルをロード
		BPS_WAIT_LOAD_FUNC,	// {BPS_WAIT_LOAD_FRIEND,				},	// ロード待ち
		BPS_MOTION_EFFECT_FUNC,	// {BPS_MOTION_EFFECT,	pEff				},	// モーション設定同期の特殊エフェクト
		BPS_SKIP_FUNC,	// {BPS_SKIP							},	// ボタンでスキップできるラベル
		BPS_EFF_REFERENCE_FUNC,	// {BPS_EFF_REFERENCE					},	// エフェクトホルダーの再検索
		BPS_MOTION_BLUR_FUNC,	// {BPS_MOTION_BLUR,	pList				},	// モーションブラー
		BPS_TO_FACE_FANC,	// {BPS_TO_FACE							},	// カメラを見る
		BPS_NEXT_CUT2_FUNC,	// {BPS_NEXT_CUT2,		pNext,			},	// 効果音再生後、状態異常時以外の次セリフ
		BPS_BASIC_SE_FUNC,	// {BPS_BASIC_SE,		nSE				},	// バトルで使用するメニュー登場などのSEをあらかじめロードして保持
		BPS_DEAD_FUNC,	// {BPS_DEAD							},	// 死亡エフェクトファクトリのチェック
		BPS_EXT_CTRL_FUNC,	// {BPS_EXT_CTRL						},	// 追加制御系
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_PTCL,							},	// パーティクルロード
		BPS_RESET_POSITION_ALL_FUNC,	// {BPS_RESET_POSITION_ALL				},	// リセットポジション群
		BPS_WAIT_IMPACT_FUNC,	// {BPS_WAIT_IMPACT						},	// 追撃地点に行くまで待つ
		BPS_NONE_FUNC,	// {BPS_SET_IMPACT,		pList			},	// 追撃登録
		BPS_NONE_FUNC,	// {BPS_RUN_IMPACT						},	// 追撃開始
		BPS_EFF_ACTIVE_FUNC,	// {BPS_EFF_ACTIVE,		pList			},	// エフェクト表示抑制
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_SPELL_GET						},	// 自身にスペルカードを添付
		BPS_MAP_LIGHT_FUNC,	// {BPS_MAP_LIGHT,		pList			},	// マップライトCure
		__BPS_SET_POS_FUNC__,	// {__BPS_SET_POS_FUNC__,				},	// 位置設定系
		BPS_HIT_FUNC,	// {BPS_HIT,			bList,			},	// 受け側の打撃系
		BPS_EACH_EFFECT_FUNC,	// {BPS_EACH_EFFECT,	pList			},	// 指定エフェクトを各地点にだす
		BPS_CHARA_MOTION_FUNC,	// {BPS_CHARA_MOTION,	bIdx,	nMotIdx	},	// 指定キャラのモーションを設定
		BPS_CHARA_MOTION_WAIT_FUNC,	// {BPS_CHARA_MOTION_WAIT,	fRatio		},	// 指定キャラのモーション終了を待つ
		BPS_SPELL_MOTION_FUNC,	// {BPS_SPELL_MOTION					},	// スペルモーション再生
		BPS_SPELL_CHECK_FUNC,	// {BPS_SPELL_CHECK,					},	// 地形効果エフェクト＆スペル発動チェック
		BPS_BG_FADE_FUNC,	// {BPS_BG_FADE,		pList			},	// 背景フェード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_SPELL_NAME,		NameNo			},	// スペルカード名ロード
		BPS_PLAY_EXT_SE_FUNC,	// {BPS_PLAY_EXT_SE,		nSEID,nLoopFlag,nVol,	},	// とりあえずロードしてプレイ
		BPS_EACH_EXT_SE_FUNC,	// {BPS_EACH_EXT_SE,		nSEID,nLoopFlag,nVol,	},	// 各キャラの位置へSEだす
		BPS_SET_SCALE_FUNC,	// {BPS_SET_SCALE,		pList,			},	// キャラのスケール設定
		BPS_SET_POS_FUNC,	// {BPS_SET_POS,		pList			},	// キャラのポジション設定
		BPS_SET_ROT_FUNC,	// {BPS_SET_ROT,		pList			},	// キャラの角度を設定
		BPS_MOVE_SCALE_FUNC,	// {BPS_MOVE_SCALE,		pList			},	// キャラ見た目スケールの動的変更
		BPS_CHANGE_WEAPON_FUNC,	// {BPS_CHANGE_WEAPON,					},	// 武器を持っている方に変更する（剣のとき
		BPS_SET_DRAW_FLAG_FUNC,	// {BPS_SET_DRAW_FLAG,	nTarget,nFlag	},	// 表示登録ON・OFF
		BPS_SET_BASE_MOTION_FUNC,	// {BPS_SET_BASE_MOTION,	nTarget,nMotion	},	// ベースモーション登録ON・OFF
		BPS_ESCAPE_E_FUNC,	// {BPS_ESCAPE_E,		pList			},	// 逃走するモブを登録する
		BPS_MOTION2_FUNC,	// {BPS_MOTION2,		pList			},	// モーション設定系２
		BPS_MOVE2_FUNC,	// {BPS_MOVE2,			bList,			},	// 移動設定系２
		BPS_ROTATION_FUNC,	// {BPS_ROTATION,		pList,			},	// キャラクター回転
		BPS_REFERENCE_FUNC,	// {BPS_REFERENCE,		nTarget			},	// 構造体の位置を再設定
		BPS_DRAW_OUTLINE_FLAG_FUNC,	// {BPS_DRAW_OUTLINE_FLAG,	nFlag 	},	// アウトラインフラグ
		BPS_DRAW_SHADOW_FLAG_FUNC,	// {BPS_DRAW_SHADOW_FLAG,	nFlag 	},	// シャドウフラグ
		BPS_DRAW_HITEFF_FLAG_FUNC,	// {BPS_DRAW_HITEFF_FLAG,	nFlag 	},	// 手数表示フラグ
		BPS_RESET_DA_FUNC,	// {BPS_RESET_DA,						},	// DA中断時の再設定
		BPS_SET_ACTIVE_FUNC,	// {BPS_SET_ACTIVE,						},	// オートサイズ再設定
		BPS_MOTION2_HIT_FUNC,	// {BPS_MOTION2_HIT,	pList			},	// モーション設定系２・打撃あり
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_MAP_EFFECT					},	// マップエフェクトチェックを入れる
		BPS_PLAY_CAMERA_OBJECT_FUNC,	// {BPS_PLAY_CAMERA_OBJECT,FileName		},	// カメラを呼ぶ
		BPS_FADE_IN_FUNC,	// {BPS_FADE_IN							},	// フェードイン開始
		BPS_FADE_OUT_FUNC,	// {BPS_FADE_OUT						},	// フェードアウト開始
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_CHECK_EFFECT,				},	// エフェクトチェックを入れる
		BPS_CHANGE_SKIN_FUNC,	// {BPS_CHANGE_SKIN,	nTarget,SkinIndex	},	// スキン変更テスト
		BPS_TENSION_FUNC,	// {BPS_TENSION,		nTarget,EffID,	},	// テンション上げ
		BPS_TENSION_BREAK_FUNC,	// {BPS_TENSION_BREAK,						},	// テンション状態戻し
		BPS_SET_TEX_ANIME_FUNC,	// {BPS_SET_TEX_ANIME,		nTarget,EffID,	},	// テクスチャアニメ設定
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_TMP_OBJ,		nTarget,EffID, },	// テンポラリリソースのロード
		BPS_DRAW_WEAPON_FUNC,	// {BPS_DRAW_WEAPON,	nTarget,nFlag	},	// 武器の表示を切り替えるやつ
		BPS_LOADBG_CHARA_FUNC,	// {BPS_LOADBG_CHARA,		nTarget,EffID, },	// 背景キャラロード
		BPS_WAIT_LOADBG_CHARA_FUNC,	// {BPS_WAIT_LOADBG_CHARA,	nTarget, 		},	// 背景キャラロード待ち
		BPS_CHANGE_CHARA_FUNC,	// {BPS_CHANGE_CHARA,		nTarget,		},	// 背景キャラと戦闘キャラを入れ替え
		BPS_CROSS_FADE_FUNC,	// {BPS_CROSS_FADE,			fFade,		},	// クロスフェードする
		BPS_COMBINE_START_FUNC,	// {BPS_COMBINE_START,		EffIdx,	},	// スライム合身開始
		BPS_COMBINE_END_FUNC,	// {BPS_COMBINE_END,							},	// スライム合身終了
		BPS_SLIME_COMBINE_FUNC,	// {BPS_SLIME_COMBINE,			pList,		},	// スライム合身モーション時配置
		BPS_SLIME_COMBINE_WAIT_FUNC,	// {BPS_SLIME_COMBINE_WAIT,		nFrame,		},	// スライム合身時ウエイト
		BTL_SLIME_COMBINE_END_FUNC,	// {BTL_SLIME_COMBINE_END,		nIsCombine	},	// スライム合身終了
		BTL_CAMERA_QUAKE_FUNC,	// {BTL_CAMERA_QUAKE,		pList,		},	// 振動制御
		BTL_DISTANCE_EXT_FUNC,	// {BTL_DISTANCE_EXT,		Pos			},	// 相対移動指定 ディレクター用
		BTL_CALL_FRIEND_FUNC,	// {BTL_CALL_FRIEND,		nIdx,		},	// 救援者を呼び出します
		BPS_NONE_FUNC,	// {BPS_CURE_PLAY,						},	// Cureモード
		BPS_EXT_CTRL2_FUNC,	// {BPS_EXT_CTRL2,				idx,		},	// 追加制御系2
		BPS_SET_END_STAT_FUNC,	// {BPS_SET_END_STAT,	nTarget,nFlag		},	// ダメージ受けるとき効果音と死亡判定
		BPS_TARGET_COUNT_FUNC,	// {BPS_TARGET_COUNT,						},	// 単体の追尾数だけカウントする
		BPS_SET_DAMAGE_STAT_FUNC,	// {BPS_SET_DAMAGE_STAT,	nTarget, nFlag	},	// 必須技で死亡判定
		BPS_SP_ATK_START_EFF_FUNC,	// {BPS_SP_ATK_START_EFF,	EffIdx,	},	// スペシャルアタック開始ライン
		BPS_CAMERA_STAT_FUNC,	// {BPS_CAMERA_STAT,		nTarget,nFlag	},	// カメラアニメルーチン
		BPS_SHORT_CUT_OFF_FUNC,	// {BPS_SHORT_CUT_OFF,					},	// 2回目、攻撃演出がないときabort
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_BGM,						},	// BGMロード
		BPS_WAIT_SPELL_MOT_FUNC,	// {BPS_WAIT_SPELL_MOT,					},	// スペル撃ち終えたキャラが詠唱中の他キャラのモーション修正
		BPS_EFF_INDEX_FUNC,	// {BPS_EFF_INDEX,		nTarget,		},	// スペカエフェクト直接制御
		BPS_DRAW_OFF_FRAME_FUNC,	// {BPS_DRAW_OFF_FRAME,						},	// キャラ　steal用フレーム描画
		BPS_MT_COMBINE_FUNC,	// {BPS_MT_COMBINE,	nTarget,			},	// 王合身
		BPS_READBUFF_CLEAR_FUNC,	// {BPS_READBUFF_CLEAR					},	// ReadBufferクリア
		BPS_MOVE3_FUNC,	// {BPS_MOVE3,			nTarget,		bList,	},	// 移動設定系３
		BPS_LOAD_FRIEND2_FUNC,	// {BPS_LOAD_FRIEND2,	nTarget,Page,Slot,EffIdx,},	// 救援者ロード
		BPS_WAIT_LOAD_FRIEND2_FUNC,	// {BPS_WAIT_LOAD_FRIEND2,	EffIdx,			},	// ロード待ち
		BTL_CALL_FRIEND2_FUNC,	// {BTL_CALL_FRIEND2,		EffIdx,			},	// 救援者を呼び出します
		BTL_CHANGE_PARAM_FUNC,	// {BTL_CHANGE_PARAM,		nTarget,		},	// ステータス変化以外では確定で表示を変化させる
		BTL_RETHIS_DAMAGE_FUNC,	// {BTL_RETHIS_DAMAGE,						},	// 受けたダメージを返す用データ処理
		BPS_FREE_MONSTER_FUNC,	// {BPS_FREE_MONSTER					},	// モンスター消去
		BPS_SHOW_FRAME_FUNC,	// {BPS_SHOW_FRAME						},	// フレームの再表示
		BPS_SHOW_MAP_OBJ_FUNC,	// {BPS_SHOW_MAP_OBJ					},	// マップオブジェクトの再表示
		BPS_DEAD_THROUGH_FUNC,	// {BPS_DEAD_THROUGH,	nTarget,			},	// 非必殺が死亡エフェクトコマンドを受け取った時の処理
		BPS_RESET_MOTION_FUNC,	// {BPS_RESET_MOTION,	nTarget,			},	// 使ったモーションを念のため戻す
		BPS_CHARA_BLUR_FUNC,	// {BPS_CHARA_BLUR				},	// キャラブラー
		BPS_LOAD_CHARA_FUNC,	// {BPS_LOAD_CHARA,				},	// キャラのロードを待つ
		BPS_MT_LOADBG_FUNC,	// {BPS_MT_LOADBG,				},	// ビッグバン型キャラ背景ロード
		BPS_MT_LOADBG_WAIT_FUNC,	// {BPS_MT_LOADBG_WAIT,			},	// ビッグバン型キャラ背景ロード待ち
		BPS_MT_PUT_FUNC,	// {BPS_MT_PUT,					},	// ビッグバンモンスター配置
		BPS_CHARA_FADE_IN_FUNC,	// {BPS_CHARA_FADE_IN,				},	// 対象キャラフェードイン
		BPS_CHARA_FADE_OUT_FUNC,	// {BPS_CHARA_FADE_OUT,				},	// 対象キャラフェードアウト
		BPS_DEL_EXTMOT_FUNC,	// {BPS_DEL_EXTMOT,				},	// マダラにExtMotionを消させる
		BPS_RECOVER_SWORD_MAT_FUNC,	// {BPS_RECOVER_SWORD_MAT,		},	// 剣カラー復帰
		BPS_SCALING_FUNC,	// {BPS_SCALING,				},	// スケーリングする
		BPS_SUICIDE_FUNC,	// {BPS_SUICIDE,				},	// エフェクト系最終フレーム自殺時の処理
		BPS_CHARA_RESET_CAMERA_FUNC,	// {BPS_CHARA_RESET_CAMERA		},	// キャラカメラリセット
		BPS_PLAY_EFF_SPT_FUNC,	// {BPS_PLAY_EFF_SPT			},	// 命令文からエフェクトプレイ
		BPS_EACH_SP_FUNC,	// {BPS_EACH_SP,		pList			},	// 指定エフェクトを各地点にだす
		BPS_MT_DELETE_FUNC,	// {BPS_MT_DELETE,		bUse			},	// 王合身モデルの描画状態を変える
		BPS_LOAD_PC_EXTMOT_FUNC,	// {BPS_LOAD_PC_EXTMOT,	FileName,nMotNo	},	// ExtMotionロード
		BPS_BUILD_PC_EXTMOT_FUNC,	// {BPS_BUILD_PC_EXTMOT,bMulti			},	// ExtMotionビルド
		BPS_IMPACT2_FUNC,	// {BPS_IMPACT2,		bList,			},	// 攻撃側の打撃系
		BPS_IMPACT2_EFFECT_FUNC,	// {BPS_IMPACT2_EFFECT	pList,			},	// 攻撃側の打撃エフェクト
		BPS_IMPACT2_POS_FUNC,	// {BPS_IMPACT2_POS		bList,			},	// 攻撃側の打撃移動
		BPS_IMPACT2_ROT_FUNC,	// {BPS_IMPACT2_ROT,		bList,			},	// 攻撃側の打撃回転
		BPS_FRAME_FADE_FUNC,	// {BPS_FRAME_FADE		FadeRatio		},	// フレームフェード
		BPS_FADE_IN_CMR_FUNC,	// {BPS_FADE_IN_CMR			},	// カメラをフェードインさせる
		BPS_FADE_OUT_CMR_FUNC,	// {BPS_FADE_OUT_CMR			},	// カメラをフェードアウトさせる
		BPS_PLAY_EXT_SE_SKIP_FUNC,	// {BPS_PLAY_EXT_SE_SKIP		},	// とりあえずロードしてプレイ ロード間隔をつくる
		BPS_MOTION2_SKIP_FUNC,	// {BPS_MOTION2_SKIP,	pList,		},	// モーション設定系２ スキップ対応
		BPS_DELAY_IMPACT_FUNC,	// {BPS_DELAY_IMPACT,	pList,		},	// 遅延演出
		BPS_FLAG_FUNC,	// {BPS_FLAG,			pList,		},	// プレイフラグ制御
		BPS_WAIT_FLAG_FUNC,	// {BPS_WAIT_FLAG,		pList,		},	// プレイフラグ待ち
		BTL_CAMERA_QUAKE_FRAME_FUNC,	// {BTL_CAMERA_QUAKE_FRAME,	pList,		},	// 指定がIndexのカメラ振動 フレーム
		BTL_CAMERA_QUAKE_MOT_FUNC,	// {BTL_CAMERA_QUAKE_MOT,	pList,		},	// 指定がIndexのカメラ振動 モーション
		BTL_SP_STOP_FUNC,	// {BTL_SP_STOP				},	// 主演キャラの攻撃演出を強制終了
		BTL_CANT_COMBO_FUNC,	// {BTL_CANT_COMBO				},	// コンボ回数のインクリを現在の手数をstockIndexに合わせる
		BTL_LOAD_PC_SKIN_FUNC,	// {BTL_LOAD_PC_SKIN,		pList,		},	// スキン変更のExtMot読み
		BTL_WAIT_PC_SKIN_FUNC,	// {BTL_WAIT_PC_SKIN,		pList,		},	// スキン変更のExtMot待ち
		BTL_BUILD_PC_SKIN_FUNC,	// {BTL_BUILD_PC_SKIN,		pList,		},	// スキン変更のExtMot適用
		BTL_CHECK_COFFIN_FUNC,	// {BTL_CHECK_COFFIN,		Index,		},	// コフィンエフェクトチェック
		BTL_HIT_SE_FUNC,	// {BTL_HIT_SE,				},	// 打撃時まで待って打撃SE鳴らす
		BPS_MAHOKANTA_OFF_FUNC,	// {BPS_MAHOKANTA_OFF				},	// マホカンタパレットを強制終了
		BPS_COM_CAM_SKIP_FUNC,	// {BPS_COM_CAM_SKIP			},	// コマンド登録vCAMの最後だけ見せる
		BPS_MESS_SKIP_FUNC,	// {BPS_MESS_SKIP				},	// メッセージが回らない場合を考慮しますバージョン
		BPS_REQ_IMPACT_CMR_FUNC,	// {BPS_REQ_IMPACT_CMR				},	// コマンドパックの適用をリクする
		BTL_IMPACT_QUAKE_FUNC,	// {BTL_IMPACT_QUAKE			},	// コマンドパックの適用前からカメラモーションを再生する
		BTL_INDEX_IMPACT_FLAG_FUNC,	// {BTL_INDEX_IMPACT_FLAG			},	// とりあえずImpフラグだけ変える
		BPS_SET_TEX_ANIME_FLAG_FUNC,	// {BPS_SET_TEX_ANIME_FLAG		},	// テクスチャ逆スワップ
		BPS_CAM_RESET_POS_ALL_FUNC,	// {BPS_CAM_RESET_POS_ALL			},	// カメラにPosReset
		BPS_RESET_PUT_MONSTER_FUNC,	// {BPS_RESET_PUT_MONSTER		},	// vsかいしんを呼ぶ
		BPS_SET_ACTIVE_AURA_FUNC,	// {BPS_SET_ACTIVE_AURA				},	// オーラアクティブ
		BPS_IMPACT3_FUNC,	// {BPS_IMPACT3,		bList,			},	// 攻撃側の打撃系
		BPS_REQCMR_RESET_PUT_MONSTER_FUNC,	// {BPS_REQCMR_RESET_PUT_MONSTER,	nTarget,	},	// コマンドパックの適用をリクする
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_SP_PLAY_CURSE_BREAK_FUNC,	// {BPS_SP_PLAY_CURSE_BREAK			},	// かいしんのいちげキャラにcurseBreakEffectを鳴らさせる
		BPS_MOTION_PLAY_FUNC,	// {BPS_MOTION_PLAY,		nTarget,pList	},	// モーション　ターゲット対応
		BPS_PRE_WIN_CAMERA_FUNC,	// {BPS_PRE_WIN_CAMERA,					},	// プリWinカメラに入る
		BPS_VOICE_OPEN_FUNC,	// {BPS_VOICE_OPEN,		pList,			},	// ボイスのオープン
		BPS_VOICE_PLAY_FUNC,	// {BPS_VOICE_PLAY,						},	// ボイスのプレイ
		BPS_CHARA_ALPHA_DIST_FADE_FLAG_FUNC,	// {BPS_CHARA_ALPHA_DIST_FADE_FLAG,		nFlag },	// なつやすみ紹介視点のアルファコントロールフラグ
		BPS_MOVE4_FUNC,	// {BPS_MOVE4,		nTarget,nFract,pList,	},	// 移動設定系４
		BPS_SET_DA_FLAG_FUNC,	// {BPS_SET_DA_FLAG,					nFlag				},	// DAtriesフラグのセット
		BPS_RECOVER_CHARA_MAT_FUNC,	// {BPS_RECOVER_CHARA_MAT,	nTarget,Index				},	// キャラ彩度関連のリカバリー
		BPS_INIT_CAMERA_MOTION_FUNC,	// {BPS_INIT_CAMERA_MOTION	nTarget,Ctrl				},	// キャラごとのカメラモーション開始モーションセット
		BPS_WAIT_MOTION_FUNC_2,	// {BPS_WAIT_MOTION2					},	// 特定フレーム待つ
		BPS_CHECK_PLAYMOTION_FUNC,	// {BPS_CHECK_PLAYMOTION			},	// カメラプレイモーションの処理を待つ
		BPS_INDEX_IMPACT_RESERVE_ADD,	// {BPS_INDEX_IMPACT_RESERVE_ADD	nTarget		},	// マポコマンドをスキンアタックリストに追加
		BPS_SET_DEFAULT_PROJECTION_FUNC,	// {BPS_SET_DEFAULT_PROJECTION_FUNC,		Idx			},	// プロジェクションリセット
		BPS_DAMMY_FUNC,	// {BPS_DAMMY_FUNC,						},	// ダミー処理
	};

	// プレイシーケンス（ロード込み）
	public static BTL_PLAY_SEQ_FUNC[] btl_play_seq_start = new BTL_PLAY_SEQ_FUNC[]
	{
		BPS_NONE_FUNC,	// {BPS_NONE,							},	// 何もしない
		BPS_CTRL_FUNC,	// {BPS_CTRL,			bList,			},	// フレーム操作系
		BPS_MOTION_FUNC,	// {BPS_MOTION,			bList,			},	// モーション設定系
		BPS_MOVE_FUNC,	// {BPS_MOVE,			bList,			},	// 移動設定系
		BPS_BACK_FUNC,	// {BPS_BACK,									},	// 元の位置に戻る
		BPS_IMPACT_FUNC,	// {BPS_IMPACT,			bList,			},	// 攻撃側の打撃系
		BPS_END_FUNC,	// {BPS_PLAY_SEQ_END						},	// シーケンスの終了
		BPS_MAGIC_FUNC,	// {BPS_MAGIC,			nEffID,			},	// 魔法系
		BPS_CAMERA_FUNC,	// {BPS_CAMERA,									},	// カメラ設定系
		BPS_WAIT_MOTION_FUNC,	// {BPS_WAIT_MOTION						},	// モーション終了待ち
		BPS_WAIT_FRAME_FUNC,	// {BPS_WAIT_FRAME,		nFrame,			},	// 指定フレームまでのwait
		BPS_DISTANCE_FUNC,	// {BPS_DISTANCE,		NewPos,			},	// 相対移動指定
		BPS_NEXT_CUT_FUNC,	// {BPS_NEXT_CUT,		pNext,			},	// 回避・ダメージモーション以外の次セリフ
		BPS_NEXT_MESS_FUNC,	// {BPS_NEXT_MESS,		pNext,			},	// セリフ終了待ち→次セリフ
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_BG						},	// 背景ロード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_FRIEND,	Page,Slot	},	// 救援者ロード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_KOBOL,		ch_no,	num			},	// 敵グループのキャラが使用するコボルトモデルをロード
		BPS_WAIT_LOAD_FUNC,	// {BPS_WAIT_LOAD_FRIEND,				},	// ロード待ち
		BPS_MOTION_EFFECT_FUNC,	// {BPS_MOTION_EFFECT,	pEff				},	// モーション設定同期の特殊エフェクト
		BPS_SKIP_FUNC,	// {BPS_SKIP							},	// ボタンでスキップできるラベル
		BPS_EFF_REFERENCE_FUNC,	// {BPS_EFF_REFERENCE					},	// エフェクトホルダーの再検索
		BPS_MOTION_BLUR_FUNC,	// {BPS_MOTION_BLUR,	pList				},	// モーションブラー
		BPS_TO_FACE_FANC,	// {BPS_TO_FACE							},	// カメラを見る
		BPS_NEXT_CUT2_FUNC,	// {BPS_NEXT_CUT2,		pNext,			},	// 効果音再生後、状態異常時以外の次セリフ
		BPS_BASIC_SE_FUNC,	// {BPS_BASIC_SE,		nSE				},	// バトルで使用するメニュー登場などのSEをあらかじめロードして保持
		BPS_DEAD_FUNC,	// {BPS_DEAD							},	// 死亡エフェクトファクトリのチェック
		BPS_EXT_CTRL_FUNC,	// {BPS_EXT_CTRL						},	// 追加制御系
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_PTCL,							},	// パーティクルロード
		BPS_RESET_POSITION_ALL_FUNC,	// {BPS_RESET_POSITION_ALL				},	// リセットポジション群
		BPS_WAIT_IMPACT_FUNC,	// {BPS_WAIT_IMPACT						},	// 追撃地点に行くまで待つ
		BPS_NONE_FUNC,	// {BPS_SET_IMPACT,		pList			},	// 追撃登録
		BPS_NONE_FUNC,	// {BPS_RUN_IMPACT						},	// 追撃開始
		BPS_EFF_ACTIVE_FUNC,	// {BPS_EFF_ACTIVE,		pList			},	// エフェクト表示抑制
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_SPELL_GET						},	// 自身にスペルカードを添付
		BPS_MAP_LIGHT_FUNC,	// {BPS_MAP_LIGHT,		pList			},	// マップライトCure
		__BPS_SET_POS_FUNC__,	// {__BPS_SET_POS_FUNC__,				},	// 位置設定系
		BPS_HIT_FUNC,	// {BPS_HIT,			bList,			},	// 受け側の打撃系
		BPS_EACH_EFFECT_FUNC,	// {BPS_EACH_EFFECT,	pList			},	// 指定エフェクトを各地点にだす
		BPS_CHARA_MOTION_FUNC,	// {BPS_CHARA_MOTION,	bIdx,	nMotIdx	},	// 指定キャラのモーションを設定
		BPS_CHARA_MOTION_WAIT_FUNC,	// {BPS_CHARA_MOTION_WAIT,	fRatio		},	// 指定キャラのモーション終了を待つ
		BPS_SPELL_MOTION_FUNC,	// {BPS_SPELL_MOTION					},	// スペルモーション再生
		BPS_SPELL_CHECK_FUNC,	// {BPS_SPELL_CHECK,					},	// 地形効果エフェクト＆スペル発動チェック
		BPS_BG_FADE_FUNC,	// {BPS_BG_FADE,		pList			},	// 背景フェード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_SPELL_NAME,		NameNo			},	// スペルカード名ロード
		BPS_PLAY_EXT_SE_FUNC,	// {BPS_PLAY_EXT_SE,		nSEID,nLoopFlag,nVol,	},	// とりあえずロードしてプレイ
		BPS_EACH_EXT_SE_FUNC,	// {BPS_EACH_EXT_SE,		nSEID,nLoopFlag,nVol,	},	// 各キャラの位置へSEだす
		BPS_SET_SCALE_FUNC,	// {BPS_SET_SCALE,		pList,			},	// キャラのスケール設定
		BPS_SET_POS_FUNC,	// {BPS_SET_POS,		pList			},	// キャラのポジション設定
		BPS_SET_ROT_FUNC,	// {BPS_SET_ROT,		pList			},	// キャラの角度を設定
		BPS_MOVE_SCALE_FUNC,	// {BPS_MOVE_SCALE,		pList			},	// キャラ見た目スケールの動的変更
		BPS_CHANGE_WEAPON_FUNC,	// {BPS_CHANGE_WEAPON,					},	// 武器を持っている方に変更する（剣のとき
		BPS_SET_DRAW_FLAG_FUNC,	// {BPS_SET_DRAW_FLAG,	nTarget,nFlag	},	// 表示登録ON・OFF
		BPS_SET_BASE_MOTION_FUNC,	// {BPS_SET_BASE_MOTION,	nTarget,nMotion	},	// ベースモーション登録ON・OFF
		BPS_ESCAPE_E_FUNC,	// {BPS_ESCAPE_E,		pList			},	// 逃走するモブを登録する
		BPS_MOTION2_FUNC,	// {BPS_MOTION2,		pList			},	// モーション設定系２
		BPS_MOVE2_FUNC,	// {BPS_MOVE2,			bList,			},	// 移動設定系２
		BPS_ROTATION_FUNC,	// {BPS_ROTATION,		pList,			},	// キャラクター回転
		BPS_REFERENCE_FUNC,	// {BPS_REFERENCE,		nTarget			},	// 構造体の位置を再設定
		BPS_DRAW_OUTLINE_FLAG_FUNC,	// {BPS_DRAW_OUTLINE_FLAG,	nFlag 	},	// アウトラインフラグ
		BPS_DRAW_SHADOW_FLAG_FUNC,	// {BPS_DRAW_SHADOW_FLAG,	nFlag 	},	// シャドウフラグ
		BPS_DRAW_HITEFF_FLAG_FUNC,	// {BPS_DRAW_HITEFF_FLAG,	nFlag 	},	// 手数表示フラグ
		BPS_RESET_DA_FUNC,	// {BPS_RESET_DA,						},	// DA中断時の再設定
		BPS_SET_ACTIVE_FUNC,	// {BPS_SET_ACTIVE,						},	// オートサイズ再設定
		BPS_MOTION2_HIT_FUNC,	// {BPS_MOTION2_HIT,	pList			},	// モーション設定系２・打撃あり
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_MAP_EFFECT					},	// マップエフェクトチェックを入れる
		BPS_PLAY_CAMERA_OBJECT_FUNC,	// {BPS_PLAY_CAMERA_OBJECT,FileName		},	// カメラを呼ぶ
		BPS_FADE_IN_FUNC,	// {BPS_FADE_IN							},	// フェードイン開始
		BPS_FADE_OUT_FUNC,	// {BPS_FADE_OUT						},	// フェードアウト開始
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_CHECK_EFFECT,				},	// エフェクトチェックを入れる
		BPS_CHANGE_SKIN_FUNC,	// {BPS_CHANGE_SKIN,	nTarget,SkinIndex	},	// スキン変更テスト
		BPS_TENSION_FUNC,	// {BPS_TENSION,		nTarget,EffID,	},	// テンション上げ
		BPS_TENSION_BREAK_FUNC,	// {BPS_TENSION_BREAK,						},	// テンション状態戻し
		BPS_SET_TEX_ANIME_FUNC,	// {BPS_SET_TEX_ANIME,		nTarget,EffID,	},	// テクスチャアニメ設定
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_TMP_OBJ,		nTarget,EffID, },	// テンポラリリソースのロード
		BPS_DRAW_WEAPON_FUNC,	// {BPS_DRAW_WEAPON,	nTarget,nFlag	},	// 武器の表示を切り替えるやつ
		BPS_LOADBG_CHARA_FUNC,	// {BPS_LOADBG_CHARA,		nTarget,EffID, },	// 背景キャラロード
		BPS_WAIT_LOADBG_CHARA_FUNC,	// {BPS_WAIT_LOADBG_CHARA,	nTarget, 		},	// 背景キャラロード待ち
		BPS_CHANGE_CHARA_FUNC,	// {BPS_CHANGE_CHARA,		nTarget,		},	// 背景キャラと戦闘キャラを入れ替え
		BPS_CROSS_FADE_FUNC,	// {BPS_CROSS_FADE,			fFade,		},	// クロスフェードする
		BPS_COMBINE_START_FUNC,	// {BPS_COMBINE_START,		EffIdx,	},	// スライム合身開始
		BPS_COMBINE_END_FUNC,	// {BPS_COMBINE_END,							},	// スライム合身終了
		BPS_SLIME_COMBINE_FUNC,	// {BPS_SLIME_COMBINE,			pList,		},	// スライム合身モーション時配置
		BPS_SLIME_COMBINE_WAIT_FUNC,	// {BPS_SLIME_COMBINE_WAIT,		nFrame,		},	// スライム合身時ウエイト
		BTL_SLIME_COMBINE_END_FUNC,	// {BTL_SLIME_COMBINE_END,		nIsCombine	},	// スライム合身終了
		BTL_CAMERA_QUAKE_FUNC,	// {BTL_CAMERA_QUAKE,		pList,		},	// 振動制御
		BTL_DISTANCE_EXT_FUNC,	// {BTL_DISTANCE_EXT,		Pos			},	// 相対移動指定 ディレクター用
		BTL_CALL_FRIEND_FUNC,	// {BTL_CALL_FRIEND,		nIdx,		},	// 救援者を呼び出します
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_CURE_PLAY,						},	// Cureモード
		BPS_EXT_CTRL2_FUNC,	// {BPS_EXT_CTRL2,				idx,		},	// 追加制御系2
		BPS_SET_END_STAT_FUNC,	// {BPS_SET_END_STAT,	nTarget,nFlag		},	// ダメージ受けるとき効果音と死亡判定
		BPS_TARGET_COUNT_FUNC,	// {BPS_TARGET_COUNT,						},	// 単体の追尾数だけカウントする
		BPS_SET_DAMAGE_STAT_FUNC,	// {BPS_SET_DAMAGE_STAT,	nTarget, nFlag	},	// 必須技で死亡判定
		BPS_SP_ATK_START_EFF_FUNC,	// {BPS_SP_ATK_START_EFF,	EffIdx,	},	// スペシャルアタック開始ライン
		BPS_CAMERA_STAT_FUNC,	// {BPS_CAMERA_STAT,		nTarget,nFlag	},	// カメラアニメルーチン
		BPS_SHORT_CUT_OFF_FUNC,	// {BPS_SHORT_CUT_OFF,					},	// 2回目、攻撃演出がないときabort
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_BGM,						},	// BGMロード
		BPS_WAIT_SPELL_MOT_FUNC,	// {BPS_WAIT_SPELL_MOT,					},	// スペル撃ち終えたキャラが詠唱中の他キャラのモーション修正
		BPS_EFF_INDEX_FUNC,	// {BPS_EFF_INDEX,		nTarget,		},	// スペカエフェクト直接制御
		BPS_DRAW_OFF_FRAME_FUNC,	// {BPS_DRAW_OFF_FRAME,						},	// キャラ　steal用フレーム描画
		BPS_MT_COMBINE_FUNC,	// {BPS_MT_COMBINE,	nTarget,			},	// 王合身
		BPS_READBUFF_CLEAR_FUNC,	// {BPS_READBUFF_CLEAR					},	// ReadBufferクリア
		BPS_MOVE3_FUNC,	// {BPS_MOVE3,			nTarget,		bList,	},	// 移動設定系３
		BPS_LOAD_FRIEND2_FUNC,	// {BPS_LOAD_FRIEND2,	nTarget,Page,Slot,EffIdx,},	// 救援者ロード
		BPS_WAIT_LOAD_FRIEND2_FUNC,	// {BPS_WAIT_LOAD_FRIEND2,	EffIdx,			},	// ロード待ち
		BTL_CALL_FRIEND2_FUNC,	// {BTL_CALL_FRIEND2,		EffIdx,			},	// 救援者を呼び出します
		BTL_CHANGE_PARAM_FUNC,	// {BTL_CHANGE_PARAM,		nTarget,		},	// ステータス変化以外では確定で表示を変化させる
		BTL_RETHIS_DAMAGE_FUNC,	// {BTL_RETHIS_DAMAGE,						},	// 受けたダメージを返す用データ処理
		BPS_FREE_MONSTER_FUNC,	// {BPS_FREE_MONSTER					},	// モンスター消去
		BPS_SHOW_FRAME_FUNC,	// {BPS_SHOW_FRAME						},	// フレームの再表示
		BPS_SHOW_MAP_OBJ_FUNC,	// {BPS_SHOW_MAP_OBJ					},	// マップオブジェクトの再表示
		BPS_DEAD_THROUGH_FUNC,	// {BPS_DEAD_THROUGH,	nTarget,			},	// 非必殺が死亡エフェクトコマンドを受け取った時の処理
		BPS_RESET_MOTION_FUNC,	// {BPS_RESET_MOTION,	nTarget,			},	// 使ったモーションを念のため戻す
		BPS_CHARA_BLUR_FUNC,	// {BPS_CHARA_BLUR				},	// キャラブラー
		BPS_LOAD_CHARA_FUNC,	// {BPS_LOAD_CHARA,				},	// キャラのロードを待つ
		BPS_MT_LOADBG_FUNC,	// {BPS_MT_LOADBG,				},	// ビッグバン型キャラ背景ロード
		BPS_MT_LOADBG_WAIT_FUNC,	// {BPS_MT_LOADBG_WAIT,			},	// ビッグバン型キャラ背景ロード待ち
		BPS_MT_PUT_FUNC,	// {BPS_MT_PUT,					},	// ビッグバンモンスター配置
		BPS_CHARA_FADE_IN_FUNC,	// {BPS_CHARA_FADE_IN,				},	// 対象キャラフェードイン
		BPS_CHARA_FADE_OUT_FUNC,	// {BPS_CHARA_FADE_OUT,				},	// 対象キャラフェードアウト
		BPS_DEL_EXTMOT_FUNC,	// {BPS_DEL_EXTMOT,				},	// マダラにExtMotionを消させる
		BPS_RECOVER_SWORD_MAT_FUNC,	// {BPS_RECOVER_SWORD_MAT,		},	// 剣カラー復帰
		BPS_SCALING_FUNC,	// {BPS_SCALING,				},	// スケーリングする
		BPS_SUICIDE_FUNC,	// {BPS_SUICIDE,				},	// エフェクト系最終フレーム自殺時の処理
		BPS_CHARA_RESET_CAMERA_FUNC,	// {BPS_CHARA_RESET_CAMERA		},	// キャラカメラリセット
		BPS_PLAY_EFF_SPT_FUNC,	// {BPS_PLAY_EFF_SPT			},	// 命令文からエフェクトプレイ
		BPS_EACH_SP_FUNC,	// {BPS_EACH_SP,		pList			},	// 指定エフェクトを各地点にだす
		BPS_MT_DELETE_FUNC,	// {BPS_MT_DELETE,		bUse			},	// 王合身モデルの描画状態を変える
		BPS_LOAD_PC_EXTMOT_FUNC,	// {BPS_LOAD_PC_EXTMOT,	FileName,nMotNo	},	// ExtMotionロード
		BPS_BUILD_PC_EXTMOT_FUNC,	// {BPS_BUILD_PC_EXTMOT,bMulti			},	// ExtMotionビルド
		BPS_IMPACT2_FUNC,	// {BPS_IMPACT2,		bList,			},	// 攻撃側の打撃系
		BPS_IMPACT2_EFFECT_FUNC,	// {BPS_IMPACT2_EFFECT	pList,			},	// 攻撃側の打撃エフェクト
		BPS_IMPACT2_POS_FUNC,	// {BPS_IMPACT2_POS		bList,			},	// 攻撃側の打撃移動
		BPS_IMPACT2_ROT_FUNC,	// {BPS_IMPACT2_ROT,		bList,			},	// 攻撃側の打撃回転
		BPS_FRAME_FADE_FUNC,	// {BPS_FRAME_FADE		FadeRatio		},	// フレームフェード
		BPS_FADE_IN_CMR_FUNC,	// {BPS_FADE_IN_CMR			},	// カメラをフェードインさせる
		BPS_FADE_OUT_CMR_FUNC,	// {BPS_FADE_OUT_CMR			},	// カメラをフェードアウトさせる
		BPS_PLAY_EXT_SE_SKIP_FUNC,	// {BPS_PLAY_EXT_SE_SKIP		},	// とりあえずロードしてプレイ ロード間隔をつくる
		BPS_MOTION2_SKIP_FUNC,	// {BPS_MOTION2_SKIP,	pList,		},	// モーション設定系２ スキップ対応
		BPS_DELAY_IMPACT_FUNC,	// {BPS_DELAY_IMPACT,	pList,		},	// 遅延演出
		BPS_FLAG_FUNC,	// {BPS_FLAG,			pList,		},	// プレイフラグ制御
		BPS_WAIT_FLAG_FUNC,	// {BPS_WAIT_FLAG,		pList,		},	// プレイフラグ待ち
		BTL_CAMERA_QUAKE_FRAME_FUNC,	// {BTL_CAMERA_QUAKE_FRAME,	pList,		},	// 指定がIndexのカメラ振動 フレーム
		BTL_CAMERA_QUAKE_MOT_FUNC,	// {BTL_CAMERA_QUAKE_MOT,	pList,		},	// 指定がIndexのカメラ振動 モーション
		BTL_SP_STOP_FUNC,	// {BTL_SP_STOP				},	// 主演キャラの攻撃演出を強制終了
		BTL_CANT_COMBO_FUNC,	// {BTL_CANT_COMBO				},	// コンボ回数のインクリを現在の手数をstockIndexに合わせる
		BTL_LOAD_PC_SKIN_FUNC,	// {BTL_LOAD_PC_SKIN,		pList,		},	// スキン変更のExtMot読み
		BTL_WAIT_PC_SKIN_FUNC,	// {BTL_WAIT_PC_SKIN,		pList,		},	// スキン変更のExtMot待ち
		BTL_BUILD_PC_SKIN_FUNC,	// {BTL_BUILD_PC_SKIN,		pList,		},	// スキン変更のExtMot適用
		BTL_CHECK_COFFIN_FUNC,	// {BTL_CHECK_COFFIN,		Index,		},	// コフィンエフェクトチェック
		BTL_HIT_SE_FUNC,	// {BTL_HIT_SE,				},	// 打撃時まで待って打撃SE鳴らす
		BPS_MAHOKANTA_OFF_FUNC,	// {BPS_MAHOKANTA_OFF				},	// マホカンタパレットを強制終了
		BPS_COM_CAM_SKIP_FUNC,	// {BPS_COM_CAM_SKIP			},	// コマンド登録vCAMの最後だけ見せる
		BPS_MESS_SKIP_FUNC,	// {BPS_MESS_SKIP				},	// メッセージが回らない場合を考慮しますバージョン
		BPS_REQ_IMPACT_CMR_FUNC,	// {BPS_REQ_IMPACT_CMR				},	// コマンドパックの適用をリクする
		BTL_IMPACT_QUAKE_FUNC,	// {BTL_IMPACT_QUAKE			},	// コマンドパックの適用前からカメラモーションを再生する
		BTL_INDEX_IMPACT_FLAG_FUNC,	// {BTL_INDEX_IMPACT_FLAG			},	// とりあえずImpフラグだけ変える
		BPS_SET_TEX_ANIME_FLAG_FUNC,	// {BPS_SET_TEX_ANIME_FLAG		},	// テクスチャ逆スワップ
		BPS_CAM_RESET_POS_ALL_FUNC,	// {BPS_CAM_RESET_POS_ALL			},	// カメラにPosReset
		BPS_RESET_PUT_MONSTER_FUNC,	// {BPS_RESET_PUT_MONSTER		},	// vsかいしんを呼ぶ
		BPS_SET_ACTIVE_AURA_FUNC,	// {BPS_SET_ACTIVE_AURA				},	// オーラアクティブ
		BPS_IMPACT3_FUNC,	// {BPS_IMPACT3,		bList,			},	// 攻撃側の打撃系
		BPS_REQCMR_RESET_PUT_MONSTER_FUNC,	// {BPS_REQCMR_RESET_PUT_MONSTER,	nTarget,	},	// コマンドパックの適用をリクする
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_LOAD_TMP_OBJ_FUNC,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_SP_PLAY_CURSE_BREAK_FUNC,	// {BPS_SP_PLAY_CURSE_BREAK			},	// かいしんのいちげキャラにcurseBreakEffectを鳴らさせる
		BPS_MOTION_PLAY_FUNC,	// {BPS_MOTION_PLAY,		nTarget,pList	},	// モーション　ターゲット対応
		BPS_PRE_WIN_CAMERA_FUNC,	// {BPS_PRE_WIN_CAMERA,					},	// プリWinカメラに入る
		BPS_VOICE_OPEN_FUNC,	// {BPS_VOICE_OPEN,		pList,			},	// ボイスのオープン
		BPS_VOICE_PLAY_FUNC,	// {BPS_VOICE_PLAY,						},	// ボイスのプレイ
		BPS_CHARA_ALPHA_DIST_FADE_FLAG_FUNC,	// {BPS_CHARA_ALPHA_DIST_FADE_FLAG,		nFlag },	// なつやすみ紹介視点のアルファコントロールフラグ
		BPS_MOVE4_FUNC,	// {BPS_MOVE4,		nTarget,nFract,pList,	},	// 移動設定系４
		BPS_SET_DA_FLAG_FUNC,	// {BPS_SET_DA_FLAG,					nFlag				},	// DAtriesフラグのセット
		BPS_RECOVER_CHARA_MAT_FUNC,	// {BPS_RECOVER_CHARA_MAT,	nTarget,Index				},	// キャラ彩度関連のリカバリー
		BPS_INIT_CAMERA_MOTION_FUNC,	// {BPS_INIT_CAMERA_MOTION	nTarget,Ctrl				},	// キャラごとのカメラモーション開始モーションセット
		BPS_WAIT_MOTION_FUNC_2,	// {BPS_WAIT_MOTION2					},	// 特定フレーム待つ
		BPS_CHECK_PLAYMOTION_FUNC,	// {BPS_CHECK_PLAYMOTION			},	// カメラプレイモーションの処理を待つ
		BPS_INDEX_IMPACT_RESERVE_ADD,	// {BPS_INDEX_IMPACT_RESERVE_ADD	nTarget		},	// マポコマンドをスキンアタックリストに追加
		BPS_SET_DEFAULT_PROJECTION_FUNC,	// {BPS_SET_DEFAULT_PROJECTION_FUNC,		Idx			},	// プロジェクションリセット
		BPS_DAMMY_FUNC,	// {BPS_DAMMY_FUNC,						},	// ダミー処理
	};

	// プレイシーケンス動作確認
	public static BTL_PLAY_SEQ_RUN[] btl_play_seq_run = new BTL_PLAY_SEQ_RUN[]
	{
		BPS_NONE_RUN,	// {BPS_NONE,							},	// 何もしない
		BPS_CTRL_RUN,	// {BPS_CTRL,			bList,			},	// フレーム操作系
		BPS_NONE_RUN,	// {BPS_MOTION,			bList,			},	// モーション設定系
		BPS_MOVE_RUN,	// {BPS_MOVE,			bList,			},	// 移動設定系
		BPS_BACK_RUN,	// {BPS_BACK,									},	// 元の位置に戻る
		BPS_IMPACT_RUN,	// {BPS_IMPACT,			bList,			},	// 攻撃側の打撃系
		BPS_NONE_RUN,	// {BPS_PLAY_SEQ_END						},	// シーケンスの終了
		BPS_NONE_RUN,	// {BPS_MAGIC,			nEffID,			},	// 魔法系
		BPS_NONE_RUN,	// {BPS_CAMERA,									},	// カメラ設定系
		BPS_NONE_RUN,	// {BPS_WAIT_MOTION						},	// モーション終了待ち
		BPS_NONE_RUN,	// {BPS_WAIT_FRAME,		nFrame,			},	// 指定フレームまでのwait
		BPS_NONE_RUN,	// {BPS_DISTANCE,		NewPos,			},	// 相対移動指定
		BPS_NONE_RUN,	// {BPS_NEXT_CUT,		pNext,			},	// 回避・ダメージモーション以外の次セリフ
		BPS_NONE_RUN,	// {BPS_NEXT_MESS,		pNext,			},	// セリフ終了待ち→次セリフ
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_BG						},	// 背景ロード
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_FRIEND,	Page,Slot	},	// 救援者ロード
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_KOBOL,		ch_no, num		},	// 敵グループのキャラが使用するコボルトモデルをロード
		BPS_NONE_RUN,	// {BPS_WAIT_LOAD_FRIEND,				},	// ロード待ち
		BPS_NONE_RUN,	// {BPS_MOTION_EFFECT_FUNC,				},	// モーション設定同期の特殊エフェクト
		BPS_SKIP_RUN,	// {BPS_SKIP							},	// ボタンでスキップできるラベル
		BPS_NONE_RUN,	// {BPS_EFF_REFERENCE					},	// エフェクトホルダーの再検索
		BPS_MOTION_BLUR_RUN,	// {BPS_MOTION_BLUR,	pList				},	// モーションブラー
		BPS_NONE_RUN,	// {BPS_TO_FACE							},	// カメラを見る
		BPS_NEXT_CUT2_RUN,	// {BPS_NEXT_CUT2,		pNext,			},	// 効果音再生後、状態異常時以外の次セリフ
		BPS_NONE_RUN,	// {BPS_BASIC_SE,							},	// バトルで使用するメニュー登場などのSEをあらかじめロードして保持
		BPS_DEAD_RUN,	// {BPS_DEAD							},	// 死亡エフェクトファクトリのチェック
		BPS_NONE_RUN,	// {BPS_EXT_CTRL						},	// 追加制御系
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_PTCL,							},	// パーティクルロード
		BPS_NONE_RUN,	// {BPS_RESET_POSITION_ALL				},	// リセットポジション群
		BPS_NONE_RUN,	// {BPS_WAIT_IMPACT						},	// 追撃地点に行くまで待つ
		BPS_CHARA_SHAKE_RUN,	// {BPS_SET_IMPACT,		pList			},	// 追撃登録
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_RUN_IMPACT						},	// 追撃開始
		BPS_NONE_RUN,	// {BPS_EFF_ACTIVE,		pList			},	// エフェクト表示抑制
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_SPELL_GET						},	// 自身にスペルカードを添付
		BPS_NONE_RUN,	// {BPS_MAP_LIGHT,		pList			},	// マップライトCure
		BPS_NONE_RUN,	// {__BPS_SET_POS_FUNC__,				},	// 位置設定系
		BPS_NONE_RUN,	// {BPS_HIT,			bList,			},	// 受け側の打撃系
		BPS_EACH_EFFECT_RUN,	// {BPS_EACH_EFFECT,	pList			},	// 指定エフェクトを各地点にだす
		BPS_CHARA_MOTION_RUN,	// {BPS_CHARA_MOTION,	bIdx,nMotIdx	},	// 指定キャラのモーションを設定
		BPS_NONE_RUN,	// {BPS_CHARA_MOTION_WAIT,	fRatio		},	// 指定キャラのモーション終了を待つ
		BPS_NONE_RUN,	// {BPS_SPELL_MOTION					},	// スペルモーション再生
		BPS_NONE_RUN,	// {BPS_SPELL_CHECK,					},	// 地形効果エフェクト＆スペル発動チェック
		BPS_BG_FADE_RUN,	// {BPS_BG_FADE,		pList			},	// 背景フェード
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_SPELL_NAME,		NameNo			},	// スペルカード名ロード
		BPS_NONE_RUN,	// {BPS_PLAY_EXT_SE,		nSEID,nLoopFlag	},	// とりあえずロードしてプレイ
		BPS_EACH_EXT_SE_RUN,	// {BPS_EACH_EXT_SE,	nSEID,nLoopFlag	},	// 各キャラの位置へSEだす
		BPS_NONE_RUN,	// {BPS_SET_SCALE,		pList,			},	// キャラのスケール設定
		BPS_NONE_RUN,	// {BPS_SET_POS,		pList			},	// キャラのポジション設定
		BPS_NONE_RUN,	// {BPS_SET_ROT,		pList			},	// キャラの角度を設定
		BPS_MOVE_SCALE_RUN,	// {BPS_MOVE_SCALE,		pList			},	// キャラ見た目スケールの動的変更
		BPS_NONE_RUN,	// {BPS_CHANGE_WEAPON,					},	// 武器を持っている方に変更する（剣のとき
		BPS_NONE_RUN,	// {BPS_SET_DRAW_FLAG,	nTarget,nFlag	},	// 表示登録ON・OFF
		BPS_NONE_RUN,	// {BPS_SET_BASE_MOTION	nTarget,nMotion	},	// ベースモーション登録ON・OFF
		BPS_ESCAPE_E_RUN,	// {BPS_ESCAPE_E,		pList			},	// 逃走するモブを登録する
		BPS_CHARA_MOTION_RUN,	// {BPS_MOTION2,		pList			},	// モーション設定系２
		BPS_MOVE2_RUN,	// {BPS_MOVE2,			bList,			},	// 移動設定系２
		BPS_ROTATION_RUN,	// {BPS_ROTATION,		pList,			},	// キャラクター回転
		BPS_NONE_RUN,	// {BPS_REFERENCE,		nTarget			},	// 構造体の位置を再設定
		BPS_NONE_RUN,	// {BPS_DRAW_OUTLINE_FLAG,	nFlag 		},	// アウトラインフラグ
		BPS_NONE_RUN,	// {BPS_DRAW_SHADOW_FLAG,	nFlag 		},	// シャドウフラグ
		BPS_NONE_RUN,	// {BPS_DRAW_HITEFF_FLAG,	nFlag 		},	// 手数表示フラグ
		BPS_NONE_RUN,	// {BPS_RESET_DA,						},	// DA中断時の再設定
		BPS_NONE_RUN,	// {BPS_SET_ACTIVE,						},	// オートサイズ再設定
		BPS_CHARA_MOTION_RUN,	// {BPS_MOTION2_HIT,	pList			},	// モーション設定系２・打撃あり
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_MAP_EFFECT					},	// マップエフェクトチェックを入れる
		BPS_NONE_RUN,	// {BPS_PLAY_CAMERA_OBJECT,FileName		},	// カメラを呼ぶ
		BPS_NONE_RUN,	// {BPS_FADE_IN							},	// フェードイン開始
		BPS_NONE_RUN,	// {BPS_FADE_OUT						},	// フェードアウト開始
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_CHECK_EFFECT,				},	// エフェクトチェックを入れる
		BPS_NONE_RUN,	// {BPS_CHANGE_SKIN,	nTarget,SkinIndex	},	// スキン変更テスト
		BPS_NONE_RUN,	// {BPS_TENSION,		nTarget,EffID,	},	// テンション上げ
		BPS_NONE_RUN,	// {BPS_TENSION_BREAK,						},	// テンション状態戻し
		BPS_NONE_RUN,	// {BPS_SET_TEX_ANIME,		nTarget,EffID,	},	// テクスチャアニメ設定
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_TMP_OBJ,		nTarget,EffID, },	// テンポラリリソースのロード
		BPS_NONE_RUN,	// {BPS_DRAW_WEAPON,	nTarget,nFlag	},	// 武器の表示を切り替えるやつ
		BPS_LOADBG_CHARA_RUN,	// {BPS_LOADBG_CHARA,		nTarget,EffID, },	// 背景キャラロード
		BPS_NONE_RUN,	// {BPS_WAIT_LOADBG_CHARA,	nTarget, 		},	// 背景キャラロード待ち
		BPS_NONE_RUN,	// {BPS_CHANGE_CHARA,		nTarget,		},	// 背景キャラと戦闘キャラを入れ替え
		BPS_NONE_RUN,	// {BPS_CROSS_FADE,			fFade,		},	// クロスフェードする
		BPS_NONE_RUN,	// {BPS_COMBINE_START,		EffIdx,	},	// スライム合身開始
		BPS_NONE_RUN,	// {BPS_COMBINE_END,							},	// スライム合身終了
		BPS_SLIME_COMBINE_RUN,	// {BPS_SLIME_COMBINE,			pList,		},	// スライム合身モーション時配置
		BPS_NONE_RUN,	// {BPS_SLIME_COMBINE_WAIT,		nFrame,		},	// スライム合身時ウエイト
		BPS_NONE_RUN,	// {BTL_SLIME_COMBINE_END,		nIsCombine	},	// スライム合身終了
		BPS_NONE_RUN,	// {BTL_CAMERA_QUAKE,		pList,		},	// 振動制御
		BPS_NONE_RUN,	// {BTL_DISTANCE_EXT,		Pos			},	// 相対移動指定 ディレクター用
		BPS_NONE_RUN,	// {BTL_CALL_FRIEND,		nIdx,		},	// 救援者を呼び出します
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_CURE_PLAY,						},	// Cureモード
		BPS_NONE_RUN,	// {BPS_EXT_CTRL2,				idx,		},	// 追加制御系2
		BPS_NONE_RUN,	// {BPS_SET_END_STAT,	nTarget,nFlag		},	// ダメージ受けるとき効果音と死亡判定
		BPS_NONE_RUN,	// {BPS_TARGET_COUNT,						},	// 単体の追尾数だけカウントする
		BPS_NONE_RUN,	// {BPS_SET_DAMAGE_STAT,	nTarget, nFlag	},	// 必須技で死亡判定
		BPS_NONE_RUN,	// {BPS_SP_ATK_START_EFF,	EffIdx,	},	// スペシャルアタック開始ライン
		BPS_NONE_RUN,	// {BPS_CAMERA_STAT,		nTarget,nFlag	},	// カメラアニメルーチン
		BPS_NONE_RUN,	// {BPS_SHORT_CUT_OFF,					},	// 2回目、攻撃演出がないときabort
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_BGM,						},	// BGMロード
		BPS_NONE_RUN,	// {BPS_WAIT_SPELL_MOT,					},	// スペル撃ち終えたキャラが詠唱中の他キャラのモーション修正
		BPS_NONE_RUN,	// {BPS_EFF_INDEX,		nTarget,		},	// スペカエフェクト直接制御
		BPS_DRAW_OFF_FRAME_RUN,	// {BPS_DRAW_OFF_FRAME,						},	// キャラ　steal用フレーム描画
		BPS_NONE_RUN,	// {BPS_MT_COMBINE,	nTarget,			},	// 王合身
		BPS_NONE_RUN,	// {BPS_READBUFF_CLEAR					},	// ReadBufferクリア
		BPS_MOVE2_RUN,	// {BPS_MOVE3,			nTarget,		bList,	},	// 移動設定系３
		BPS_LOAD_FRIEND2_RUN,	// {BPS_LOAD_FRIEND2,	nTarget,Page,Slot,EffIdx,},	// 救援者ロード
		BPS_NONE_RUN,	// {BPS_WAIT_LOAD_FRIEND2,	EffIdx,			},	// ロード待ち
		BPS_NONE_RUN,	// {BTL_CALL_FRIEND2,		EffIdx,			},	// 救援者を呼び出します
		BPS_NONE_RUN,	// {BTL_CHANGE_PARAM,		nTarget,		},	// ステータス変化以外では確定で表示を変化させる
		BTL_RETHIS_DAMAGE_RUN,	// {BTL_RETHIS_DAMAGE,						},	// 受けたダメージを返す用データ処理
		BPS_NONE_RUN,	// {BPS_FREE_MONSTER					},	// モンスター消去
		BPS_NONE_RUN,	// {BPS_SHOW_FRAME						},	// フレームの再表示
		BPS_NONE_RUN,	// {BPS_SHOW_MAP_OBJ					},	// マップオブジェクトの再表示
		BPS_NONE_RUN,	// {BPS_DEAD_THROUGH,	nTarget,			},	// 非必殺が死亡エフェクトコマンドを受け取った時の処理
		BPS_NONE_RUN,	// {BPS_RESET_MOTION,	nTarget,			},	// 使ったモーションを念のため戻す
		BPS_NONE_RUN,	// {BPS_CHARA_BLUR				},	// キャラブラー
		BPS_NONE_RUN,	// {BPS_LOAD_CHARA,				},	// キャラのロードを待つ
		BPS_MT_LOADBG_RUN,	// {BPS_MT_LOADBG,				},	// ビッグバン型キャラ背景ロード
		BPS_NONE_RUN,	// {BPS_MT_LOADBG_WAIT,			},	// ビッグバン型キャラ背景ロード待ち
		BPS_NONE_RUN,	// {BPS_MT_PUT,					},	// ビッグバンモンスター配置
		BPS_CHARA_FADE_RUN,	// {BPS_CHARA_FADE_IN,				},	// 対象キャラフェードイン
		BPS_CHARA_FADE_RUN,	// {BPS_CHARA_FADE_OUT,				},	// 対象キャラフェードアウト
		BPS_NONE_RUN,	// {BPS_DEL_EXTMOT,				},	// マダラにExtMotionを消させる
		BPS_NONE_RUN,	// {BPS_RECOVER_SWORD_MAT,		},	// 剣カラー復帰
		BPS_SCALING_RUN,	// {BPS_SCALING,				},	// スケーリングする
		BPS_NONE_RUN,	// {BPS_SUICIDE,				},	// エフェクト系最終フレーム自殺時の処理
		BPS_NONE_RUN,	// {BPS_CHARA_RESET_CAMERA		},	// キャラカメラリセット
		BPS_NONE_RUN,	// {BPS_PLAY_EFF_SPT			},	// 命令文からエフェクトプレイ
		BPS_EACH_SP_RUN,	// {BPS_EACH_SP,		pList			},	// 指定エフェクトを各地点にだす
		BPS_NONE_RUN,	// {BPS_MT_DELETE,		bUse			},	// 王合身モデルの描画状態を変える
		BPS_NONE_RUN,	// {BPS_LOAD_PC_EXTMOT,	FileName,nMotNo	},	// ExtMotionロード
		BPS_NONE_RUN,	// {BPS_BUILD_PC_EXTMOT,bMulti			},	// ExtMotionビルド
		BPS_IMPACT2_RUN,	// {BPS_IMPACT2,		bList,			},	// 攻撃側の打撃系
		BPS_NONE_RUN,	// {BPS_IMPACT2_EFFECT	bList,			},	// 攻撃側の打撃エフェクト
		BPS_NONE_RUN,	// {BPS_IMPACT2_POS		bList,			},	// 攻撃側の打撃移動
		BPS_NONE_RUN,	// {BPS_IMPACT2_ROT,	bList,			},	// 攻撃側の打撃回転
		BPS_FRAME_FADE_RUN,	// {BPS_FRAME_FADE		FadeRatio		},	// フレームフェード
		BPS_NONE_RUN,	// {BPS_FADE_IN_CMR					},	// カメラをフェードインさせる
		BPS_NONE_RUN,	// {BPS_FADE_OUT_CMR				},	// カメラをフェードアウトさせる
		BPS_NONE_RUN,	// {BPS_PLAY_EXT_SE_SKIP				},	// とりあえずロードしてプレイ ロード間隔をつくる
		BPS_NONE_RUN,	// {BPS_MOTION2_SKIP,		pList,		},	// モーション設定系２ スキップ対応
		BPS_DELAY_IMPACT_RUN,	// {BPS_DELAY_IMPACT,		pList,		},	// 遅延演出
		BPS_NONE_RUN,	// {BPS_FLAG,				pList,		},	// プレイフラグ制御
		BPS_NONE_RUN,	// {BPS_WAIT_FLAG,			pList,		},	// プレイフラグ待ち
		BTL_CAMERA_QUAKE_FRAME_RUN,	// {BTL_CAMERA_QUAKE_FRAME,	pList,		},	// 指定がIndexのカメラ振動 フレーム
		BTL_CAMERA_QUAKE_MOT_RUN,	// {BTL_CAMERA_QUAKE_MOT,	pList,		},	// 指定がIndexのカメラ振動 モーション
		BPS_NONE_RUN,	// {BTL_SP_STOP				},	// 主演キャラの攻撃演出を強制終了
		BPS_NONE_RUN,	// {BTL_CANT_COMBO				},	// コンボ回数のインクリを現在の手数をstockIndexに合わせる
		BPS_NONE_RUN,	// {BTL_LOAD_PC_SKIN,		pList,		},	// スキン変更のExtMot読み
		BPS_NONE_RUN,	// {BTL_WAIT_PC_SKIN,		pList,		},	// スキン変更のExtMot待ち
		BPS_NONE_RUN,	// {BTL_BUILD_PC_SKIN,		pList,		},	// スキン変更のExtMot適用
		BPS_NONE_RUN,	// {BTL_CHECK_COFFIN,		Index,		},	// コフィンエフェクトチェック
		BPS_NONE_RUN,	// {BTL_HIT_SE,				},	// 打撃時まで待って打撃SE鳴らす
		BPS_NONE_RUN,	// {BPS_MAHOKANTA_OFF				},	// マホカンタパレットを強制終了
		BPS_NONE_RUN,	// {BPS_COM_CAM_SKIP			},	// コマンド登録vCAMの最後だけ見せる
		BPS_NONE_RUN,	// {BPS_MESS_SKIP				},	// メッセージが回らない場合を考慮しますバージョン
		BPS_NONE_RUN,	// {BPS_REQ_IMPACT_CMR				},	// コマンドパックの適用をリクする
		BPS_NONE_RUN,	// {BTL_IMPACT_QUAKE			},	// コマンドパックの適用前からカメラモーションを再生する
		BPS_NONE_RUN,	// {BTL_INDEX_IMPACT_FLAG			},	// とりあえずImpフラグだけ変える
		BPS_NONE_RUN,	// {BPS_SET_TEX_ANIME_FLAG		},	// テクスチャ逆スワップ
		BPS_NONE_RUN,	// {BPS_CAM_RESET_POS_ALL			},	// カメラにPosReset
		BPS_NONE_RUN,	// {BPS_RESET_PUT_MONSTER		},	// vsかいしんを呼ぶ
		BPS_NONE_RUN,	// {BPS_SET_ACTIVE_AURA				},	// オーラアクティブ
		BPS_IMPACT3_RUN,	// {BPS_IMPACT3,		bList,			},	// 攻撃側の打撃系
		BPS_NONE_RUN,	// {BPS_REQCMR_RESET_PUT_MONSTER,	nTarget,	},	// コマンドパックの適用をリクする
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_LOAD_TMP_OBJ_RUN,	// {BPS_LOAD_TMP_OBJ,	nTarget,EffID, },	// テンポラリリソースのロード
		BPS_NONE_RUN,	// {BPS_SP_PLAY_CURSE_BREAK			},	// かいしんのいちげキャラにcurseBreakEffectを鳴らさせる
		BPS_NONE_RUN,	// {BPS_MOTION_PLAY,		nTarget,pList	},	// モーション　ターゲット対応
		BPS_NONE_RUN,	// {BPS_PRE_WIN_CAMERA,					},	// プリWinカメラに入る
		BPS_NONE_RUN,	// {BPS_VOICE_OPEN,		pList,			},	// ボイスのオープン
		BPS_VOICE_PLAY_RUN,	// {BPS_VOICE_PLAY,						},	// ボイスのプレイ
		BPS_CHARA_ALPHA_DIST_FADE_FLAG_RUN,	// {BPS_CHARA_ALPHA_DIST_FADE_FLAG,		nFlag },	// なつやすみ紹介視点のアルファコントロールフラグ
		BPS_NONE_RUN,	// {BPS_MOVE4,		nTarget,nFract,pList,	},	// 移動設定系４
		BPS_NONE_RUN,	// {BPS_SET_DA_FLAG,					nFlag				},	// DAtriesフラグのセット
		BPS_NONE_RUN,	// {BPS_RECOVER_CHARA_MAT,	nTarget,Index				},	// キャラ彩度関連のリカバリー
		BPS_NONE_RUN,	// {BPS_INIT_CAMERA_MOTION	nTarget,Ctrl				},	// キャラごとのカメラモーション開始モーションセット
		BPS_NONE_RUN,	// {BPS_WAIT_MOTION2					},	// 特定フレーム待つ
		BPS_NONE_RUN,	// {BPS_CHECK_PLAYMOTION			},	// カメラプレイモーションの処理を待つ
		BPS_NONE_RUN,	// {BPS_INDEX_IMPACT_RESERVE_ADD	nTarget		},	// マポコマンドをスキンアタックリストに追加
		BPS_NONE_RUN,	// {BPS_SET_DEFAULT_PROJECTION_FUNC,		Idx			},	// プロジェクションリセット
		BPS_DAMMY_RUN,	// {BPS_DAMMY_FUNC,						},	// ダミー処理
	};

	static string[] def_name = new string[] {
		"MOT_BASE",
		"MOT_BASE_INT",
		"チームかかれ剣", 
		"チームかかれ", 
		"チームかかれ剣L", 
		"チームかかれL", 
		"チーム飛び剣", 
		"チーム飛び", 
		"勝利", 
		"勝利L",
		"LOOP",
		"弱り入り",
		"弱り戻り",
		"ガードA入り",
		"ガードA戻り",
		"ガードB入り",
		"ガードB戻り",
		"マヒ入り",
		"マヒ戻り",
		"眠り入り",
		"眠り戻り",
		"剣かかげ入り",
		"剣かかげ戻り",
		"ブかかげ入り",
		"ブかかげ戻り",
		"槍かかげ入り",
		"槍かかげ戻り",
		"斧かかげ入り",
		"斧かかげ戻り",
		"欧かかげ入り",
		"欧かかげ戻り",
		"鎌かかげ入り",
		"鎌かかげ戻り",
		"玉かかげ入り",
		"玉かかげ戻り",
		"杖かかげ入り",
		"杖かかげ戻り",
		"大弓かかげ入り",
		"大弓かかげ戻り",
		"小弓かかげ入り",
		"小弓かかげ戻り",
		"鞭かかげ入り",
		"鞭かかげ戻り",
		"短剣かかげ入り",
		"短剣かかげ戻り",
		"長剣かかげ入り",
		"長剣かかげ戻り",
		"bt1盾かざし入り",
		"bt1盾かざし戻り",
		"bt2盾かざし入り",
		"bt2盾かざし戻り",
		"bt3盾かざし入り",
		"bt3盾かざし戻り",
		"bt4盾かざし入り",
		"bt4盾かざし戻り",
		"bt5盾かざし入り",
		"bt5盾かざし戻り",
		"bt6盾かざし入り",
		"bt6盾かざし戻り",
		"アイテム",
		"攻撃２",
	};
	/// <summary>
	/// One motion-name slot per character, eight in all. This matches the eight slime-merge slots
	/// below. It starts as nulls and is filled at run time.
	/// </summary>
	static string[] g_chr_mot = new string[8];

	/// <summary>
	/// A single command buffer reused by every play. Anything that needs its contents must copy
	/// them before the next command overwrites it.
	/// </summary>
	static BIC_COMMAND play_bic_com = new BIC_COMMAND();

	// 使用するプリロード項目
	static ACTION_LIST_E[] usePreloadActions = new ACTION_LIST_E[]
	{
		ACTION_LIST_E.DRAGON_GIRI,
		ACTION_LIST_E.KAMAITACHI,
		ACTION_LIST_E.NONE,
	};

	/// <summary>
	/// Order in which the eight merging monsters take the slots in pos_lst_BPS_SLIME_COMBINE_RUN.
	/// It is a permutation of 0–7, so no slot is used twice. Each value must stay below that
	/// array's length of 8. For example, the first monster takes slot 3, at (0, 0, 106).
	/// </summary>
	static int[] idx_lst_BPS_SLIME_COMBINE_RUN = new int[]
	{
		3,4,2,5, 1,6,0,7,
	};

	/// <summary>
	/// Fixed positions for the slime merge, arranged in three height layers. Four slots sit at y =
	/// 0, three at y = 7, and one at y = 14, forming a stack that narrows upward. The "106-2"
	/// entries give z = 104, which sets the two side slots slightly forward of the centre at 106.
	/// The "5*1" entries give x = ±5, spreading the side slots 10 units apart on the ground layer,
	/// against ±4 (8 apart) on the middle layer. The count must stay 8 to match
	/// idx_lst_BPS_SLIME_COMBINE_RUN and g_chr_mot.
	/// </summary>
	static Vector3[] pos_lst_BPS_SLIME_COMBINE_RUN = new Vector3[]
	{
		new Vector3(    0,  0, 97),
		new Vector3( 5*1,  0,106-2),
		new Vector3(-5*1,  0,106-2),
		new Vector3(    0,  0,106),
		new Vector3( 4*1,  7,100),
		new Vector3(-4*1,  7,100),
		new Vector3(    0,  7,106),
		new Vector3(    0, 14,100),
	};
};
