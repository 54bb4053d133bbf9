/// <summary>
/// Keeps per-player skill point records in step with the saved skill data. InitSkillRecord copies
/// each party member's remaining points, and each skill kind's name, ID, points, max flag and
/// level, into before, after and original fields. CommitSkillRecord makes the after values the new
/// original and before values, and it marks a kind as max once it reaches 100 points.
/// UpdateSkillSystem writes back the difference between after and original; for example, 30 after
/// and 24 original gives 6. GetSkillUpMessage reports each level gained and, for unit 0, may call
/// LearnGigaslush and LearnGigabreak.
/// </summary>
public static class SkillDivideUpCommon {
	public static readonly string afterPointColor = "[33CCFF]";
	public static readonly string invalidSkillColor = "[808080]";

	/// <summary>
	/// レコードのデータを初期化する.
	/// </summary>
	/// <param name="skillRecords">初期化するスキルのデータ</param>
	public static void InitSkillRecord(SkillRecord[] skillRecords) {
		for (int playerOrder = 0; playerOrder < GUIUtility.GetCurrentPartyPlayerNum(); ++playerOrder) {
			int player = playerOrder;

			// プレイヤーのポイント.
			skillRecords[player].beforeSkillPoint = SkillUtility.GetRemainSkillPointByOrder(player);
			skillRecords[player].afterSkillPoint  = skillRecords[player].beforeSkillPoint;
			skillRecords[player].originalSkillPoint  = skillRecords[player].beforeSkillPoint;
			// 各項目の値.
			for (int i = 0; i < skillRecords[player].records.Length; ++i) {
				int kindIndex = i;	// スキルの個数.
				SkillKindRecord record = skillRecords[player].records[kindIndex];

				record.name = MsgUtility.GetSkillKindName(player, kindIndex);
				record.skillId = SkillUtility.GetSkillIndexID(player, kindIndex);
				record.beforePoint = SkillUtility.GetSkillKindCurrentPoint(player, kindIndex);
				record.afterPoint = record.beforePoint;
				record.originalPoint = record.beforePoint;
				record.isMax = SkillUtility.IsSkillKindMax(player, kindIndex);
				record.beforeSkillLv = SkillUtility.GetGetSkillLevel(player, kindIndex);
			}
		}
	}

	/// <summary>
	/// レコードのデータをコミットする.
	/// </summary>
	/// <param name="skillRecords">コミットするスキルの情報</param>
	public static void CommitSkillRecord(SkillRecord[] skillRecords) {
		for (int playerOrder = 0; playerOrder < skillRecords.Length; ++playerOrder) {
			CommitSkillRecord(skillRecords[playerOrder]);
		}
	}

	/// <summary>
	/// レコードのデータをコミットする.
	/// </summary>
	/// <param name="skillRecord">コミットするスキルの情報</param>
	public static void CommitSkillRecord(SkillRecord skillRecord) {
		skillRecord.originalSkillPoint = skillRecord.afterSkillPoint;
		skillRecord.beforeSkillPoint = skillRecord.originalSkillPoint;

		for (int i = 0; i < skillRecord.records.Length; ++i) {
			SkillKindRecord record = skillRecord.records[i];
			record.originalPoint = record.afterPoint;
			record.beforePoint = record.originalPoint;

			// キャラクター個別スキル最大ポイント.
			if (100 <= record.afterPoint) {
				record.isMax = true;
			}
		}
	}

	/// <summary>
	/// スキルが上がるかどうか.
	/// </summary>
	/// <param name="partyOrder">パーティに参加しているプレイヤー番号</param>
	/// <param name="srec">判定に使用するスキル情報</param>
	/// <param name="skillSystemIndex">スキルの格納されている番号</param>
	/// <return>スキルが上がる場合はtrue,あがらない場合はfalse</return>
	public static bool IsSkillUp(int partyOrder, SkillKindRecord srec, int skillSystemIndex) {
		bool isSkillUp = false;

		// まだ上げられる. かつ キャラごとのスキル最大値まで上げていない.
		if (!srec.isMax) {
			int skillLv = SkillUtility.GetGetSkillLevel(partyOrder, skillSystemIndex);

			// キャラごとのMAXスキルレベルを見る.
			if (SkillUtility.CompareSkillPoint(partyOrder, srec.skillId, skillLv, srec.afterPoint) <= 0) {
				isSkillUp = true;
			}
		}

		return isSkillUp;
	}

	/// <summary>
	/// スキルが上がっているかどうか.
	/// </summary>
	/// <param name="partyOrder">パーティに参加しているプレイヤー番号</param>
	/// <param name="srec">判定に使用するスキル情報</param>
	/// <param name="index">リストの終端記録位置</param>
	/// <param name="getSkill">配列へのスキルID記録場所(引数の値が変更される)</param>
	/// <return>上がったスキルの数</return>
	public static int GetSkillUpInfo(int partyOrder, SkillKindRecord srec, int index, ref ACTION_LIST_E[] getSkill) {
		int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
		int playerIndexLevel = TouchGameUtility.GetPlayerIndexLevel(partyOrder);

		LEARN_SKILL_INFO[] lsi = new LEARN_SKILL_INFO[128];
		int addSkillNum = player_grow.GetLearningSkill(unitId, srec.skillId, srec.afterPoint,
													   playerIndexLevel, lsi, 3,
													   true);

		for (int i = 0; i < addSkillNum; ++i) {
			getSkill[index + i] = (ACTION_LIST_E)lsi[i].action_id;
		}
		return addSkillNum;
	}

	/// <summary>
	/// 引数の情報をスキルへ反映させる。
	/// </summary>
	/// <param name="playerIndex">パーティに参加しているプレイヤーの番号</param>
	/// <param name="skillSystemIndex">スキルの格納されている番号</param>
	/// <param name="srec">スキルの情報</param>
	public static void UpdateSkillSystem(int playerIndex, SkillKindRecord srec, int skillSystemIndex) {
		// SystemDataへ反映.
		SkillUtility.DivideSkillPoint(playerIndex, skillSystemIndex, (short)(srec.afterPoint - srec.originalPoint));
	}

	/// <summary>
	/// スキルのポイントを登録する
	/// </summary>
	/// <param name="playerIndex">パーティに参加しているプレイヤーの番号</param>
	/// <param name="record">反映させるスキルの情報</param>
	public static void SetSkillPoint(int playerIndex, SkillRecord record) {
		SkillUtility.SetRemainSkillPointByOrder(playerIndex, record.afterSkillPoint);
	}

	/// <summary>
	/// SkillRecoedのSkillLevelを求める.
	/// <param name="partyOrder">参加インデックス番号</param>
	/// <param name="record">算出するスキルの種類</param>
	/// <return>算出したレベル</return>
	/// </summary>
	public static int GetSkillLevel(int partyOrder, SkillKindRecord record) {
		int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
		int level = 0;

		return player_grow.GetNowSkillLevel(unitId, (int)record.skillId,
											record.afterPoint, ref level);
	}

	/// <summary>
	/// スキルポイントが上昇した結果、新しくスキルを覚えた際の報告メッセージを作る.
	/// </summary>
	/// <param name="partyOrder">参加インデックス番号</param>
	/// <param name="record">スキルの情報</param>
	/// <return>作成されたメッセージ</return>
	public static MessageBuffer GetSkillUpMessage(int partyOrder, SkillRecord record) {
		CUserData userData = dq_main.SaveData.UserData;
		int unitId = GUIUtility.GetUnitIDByOrder(partyOrder);
		MessageBuffer msgBuf = new MessageBuffer();

		// ギガスラッシュ追加.
		bool totenAddFlag  = false;
		bool shodyuAddFlag = false;

		for (int i = 0; i < 5; ++i) {
			int kindIndex = i;	// スキルの個数.
			SKILL_INDEX_ID eventSkillId = SkillUtility.GetSkillIndexID(partyOrder, kindIndex);
			int value = record.records[kindIndex].beforeSkillLv;
			int skillLv = SkillUtility.GetGetSkillLevel(partyOrder, kindIndex);

			for (int lv = value + 1; lv <= skillLv; ++lv) {
				int level = lv;
				// スキルを覚えたメッセージを表示する. (例：タロウはギガスラッシュを覚えた。)
				msgBuf.AddMessage(MsgUtility.GetSkillTypeMessage(unitId, kindIndex, level, 0));
				bool slushFlag = false;

				// 主人公の場合に該当する.
				if (0 == unitId) {
					if (eventSkillId == SKILL_INDEX_ID.SKILL_ID_SWORD && level == 10) {
						// 剣の職業スキルLv10を取得
						// ブレイブスキルを取得しているか.
						int braveSkillIndex = SkillUtility.GetSkillSystemIndex(partyOrder, SKILL_INDEX_ID.SKILL_ID_BRAVE);
						if (record.records[braveSkillIndex].isMax) {
							shodyuAddFlag = true;
						}
						// ギガスラッシュを追加する
						if (0 == userData.IsLearningSpell(unitId, 2048) && !totenAddFlag) {
							LearnGigaslush(unitId, ref msgBuf);
							totenAddFlag = true;
						}
						slushFlag = true;
					} else if (eventSkillId == SKILL_INDEX_ID.SKILL_ID_BRAVE && level == 10) {
						// ブレイブの職業スキルLv10を取得
						msgBuf.AddMessage(MsgUtility.GetSkillTypeMessage(unitId, kindIndex, level, 1));
						// ギガスラッシュを追加する
						if (0 == userData.IsLearningSpell(unitId, 2048) && !totenAddFlag) {
							LearnGigaslush(unitId, ref msgBuf);
							totenAddFlag = true;
						}

						// 剣スキルを取得しているか.
						int swordSkillIndex = SkillUtility.GetSkillSystemIndex(partyOrder, SKILL_INDEX_ID.SKILL_ID_SWORD);
						if (record.records[swordSkillIndex].isMax) {
							shodyuAddFlag = true;
						}
						slushFlag = true;
					}
				}
				if (!slushFlag) {
					// 剣使いの成長メッセージ((プレイヤー名)〜・〜は〇〇スキル〜に上達した！が出ます)
					msgBuf.AddMessage(MsgUtility.GetSkillTypeMessage(unitId, kindIndex, level, 1));
				}
			}
		}

		// ギガブレイク追加.
		if (shodyuAddFlag) {
			LearnGigabreak(unitId, ref msgBuf);
		}
		return msgBuf;
	}

	private static void LearnGigaslush(int unitId, ref MessageBuffer msgBuf) {
		CUserData userData = dq_main.SaveData.UserData;

		userData.LearnSpell(unitId, 2048);
		msgBuf.AddMessage(TalkMsgManager.GetMsg(58098));
	}

	private static void LearnGigabreak(int unitId, ref MessageBuffer msgBuf) {
		CUserData userData = dq_main.SaveData.UserData;

		userData.LearnSpell(unitId, 1024);
		msgBuf.AddMessage(TalkMsgManager.GetMsg(58099));
	}
}
