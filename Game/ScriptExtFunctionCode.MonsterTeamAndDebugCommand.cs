public partial class ScriptExtFunctionCode
    {
        //============================================================
        /// <summary>
        /// 仲魔チーム情報取得関数.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _MY_MONSTER_TEAM_MEMBER(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The save data's monster team is read once here and shared by every sub-command
            // below. Case 20 reads the same object again through the full path.
            CMonsterTeamData data = dq_main.SaveData.MonsterTeam;

            // The first stack argument selects the sub-command. Any value not listed in the switch
            // consumes nothing more and falls through to return true with no effect.
            int com = ScriptFunc.GetStackInt(stack++);
            switch (com)
            {
            case 0:	// _MY_MONSTER_TEAM_MEMBER, com=GET_INFO, idx={0-3}
                {
                    // GetPartyInfo fills up to three entries of this table and returns how many it
                    // filled. Slots it does not touch stay 0 because C# zero-initialises new
                    // arrays.
                    int[] num_tbl = new int[3];
                    int idx = ScriptFunc.GetStackInt(stack++);
                    int num = data.GetPartyInfo(idx, num_tbl);
                    // Results go into the stack slots after the arguments just read: first the
                    // count, then the three table entries, always four values. For example, a
                    // count of 2 with entries 5 and 8 writes 2, 5, 8, 0.
                    ScriptFunc.SetStack(stack++, num);
                    ScriptFunc.SetStack(stack++, num_tbl[0]);
                    ScriptFunc.SetStack(stack++, num_tbl[1]);
                    ScriptFunc.SetStack(stack++, num_tbl[2]);
                }
                break;

            case 1:	// _MY_MONSTER_TEAM_MEMBER, com=GET_STATE, idx={0-3}
                {
                    // This overload of GetPartyInfo fills member records instead of indices. Its
                    // return value bounds the loop below.
                    user_monsteam.MONSTER_TEAM_MEMBER_INFO[] tmem_tbl = mg_memory.NEW_TABLE<user_monsteam.MONSTER_TEAM_MEMBER_INFO>(null, 3);
                    int[] num_tbl = new int[3];
                    int idx = ScriptFunc.GetStackInt(stack++);
                    int num = data.GetPartyInfo(idx, tmem_tbl);
                    // Every slot starts at -1 so the script can tell an unused slot from a living
                    // (0) or dead (1) member.
                    for (int i = 0; i < 3; i++)
                    {
                        num_tbl[i] = -1;	// なし
                    }
                    // Only the first num records are inspected, and a record that reports no
                    // member keeps its -1. Example: num=2, slot 0 alive and slot 1 dead gives 2,
                    // 0, 1, -1 on the stack.
                    for (int i = 0; i < num; i++)
                    {
                        // 存在チェック
                        if (tmem_tbl[i].IsExist() == false)
                        {
                            continue;
                        }
                        // Dead members report 1 and living members report 0, in the same slot
                        // order that GetPartyInfo returned them.
                        num_tbl[i] = tmem_tbl[i].IsDead() ? 1 : 0;
                    }
                    // The write pattern matches case 0: the count, then exactly three per-slot
                    // values.
                    ScriptFunc.SetStack(stack++, num);
                    ScriptFunc.SetStack(stack++, num_tbl[0]);
                    ScriptFunc.SetStack(stack++, num_tbl[1]);
                    ScriptFunc.SetStack(stack++, num_tbl[2]);
                }
                break;

            case 2:	// _MY_MONSTER_TEAM_MEMBER, com=TEAM_HEAL
                {
                    // チーム全体のHP,MPを全開
                    data.Heal();
                }
                // This sub-command takes no further arguments and writes nothing back to the
                // stack.
                break;

            case 3:	// _MY_MONSTER_TEAM_MEMBER, com=MEMBER_HEAL, idx={0-3}
                {
                    user_monsteam.MONSTER_TEAM_MEMBER_INFO tm;
                    // Unlike case 1, this uses the int-table overload. The filled values are
                    // treated as indices into the team-mate table and passed to GetTeamMateInfo.
                    int[] tblidx = new int[3];
                    int idx = ScriptFunc.GetStackInt(stack++);
                    int num = data.GetPartyInfo(idx, tblidx);
                    // Each listed member is healed one by one. An index that yields no team-mate
                    // record is skipped silently instead of failing the whole command.
                    for (int i = 0; i < num; i++)
                    {
                        tm = data.GetTeamMateInfo(tblidx[i]);
                        if (tm == null)
                        {
                            continue;
                        }
                        // メンバー(1人)のHP,MPを全開
                        tm.Heal();
                    }
                }
                break;

            case 4:	// _MY_MONSTER_TEAM_MEMBER, com=GET_DEATH_CNT
                {
                    user_monsteam.MONSTER_TEAM_MEMBER_INFO tm;
                    // Table slot 0 is looked up first purely as a sanity check. If even that
                    // lookup returns null, the command aborts with a script assertion instead of
                    // counting.
                    tm = data.GetTeamMateInfoTable(0);
                    if (tm == null)
                    {
                        throw new ScriptAssertException("_MY_MONSTER_TEAM_MEMBER: GetTeamMateInfoTable(0) fail");
                    }
                    int num = 0;
                    // Twelve table slots are scanned. A slot is counted only if its record is
                    // non-null, a member exists in it, and that member is dead. A null slot after
                    // slot 0 is skipped rather than treated as an error.
                    for (int i = 0; i < 12; i++)
                    {
                        tm = data.GetTeamMateInfoTable(i);
                        if (tm == null)
                        {
                            continue;
                        }
                        // 存在チェック
                        if (tm.IsExist() == false)
                        {
                            continue;
                        }
                        // 戦闘不能チェック
                        if (tm.IsDead() == false)
                        {
                            continue;
                        }
                        num++;
                    }
                    // Only the dead-member total is pushed. Example: if slots 2 and 7 hold dead
                    // members and everything else is alive or empty, 2 is written.
                    ScriptFunc.SetStack(stack++, num);
                }
                break;

            case 10:	// _MY_MONSTER_TEAM_MEMBER, com=GET_CAPTION_STR, mes_win_no, mesno, idx={1-10}
                {
                    int mes_win_no = ScriptFunc.GetStackInt(stack++);
                    // Looks up the message window by the script-supplied number. A missing window
                    // aborts with an assertion that reports the number, before any further
                    // arguments are read.
                    CMessage mes = GetMes(mes_win_no);
                    if (!mes)
                    {
                        throw new ScriptAssertException(
                            "_MY_MONSTER_TEAM_MEMBER: GetMes() mes_win_no=" + mes_win_no);
                    }

                    // mesno is 1-based on the script side. It is turned into the 0-based string
                    // slot only at the SetStr call below.
                    int mesno = ScriptFunc.GetStackInt(stack++);
                    // This checks dq_main.SaveData after `data` was already taken from it at the
                    // top of the method.
                    if (!dq_main.SaveData)
                    {
                        throw new ScriptAssertException("_MY_MONSTER_TEAM_MEMBER: GetSaveData() fail");
                    }
                    int idx = ScriptFunc.GetStackInt(stack++);
                    // The caption for team index idx is written into message string slot mesno-1.
                    // Example: mesno=1 fills slot 0.
                    string caption = data.GetTeamCaption(idx);
                    mes.SetStr(mesno - 1, caption);
                }
                break;

            case 11:	// _MY_MONSTER_TEAM_MEMBER, com=GET_OWNER_STR, mes_win_no, mesno, nation, chr_no
            case 12:	// _MY_MONSTER_TEAM_MEMBER, com=GET_TEAM_CAPTION_STR, mes_win_no, mesno, nation, chr_no
            case 13:	// _MY_MONSTER_TEAM_MEMBER, com=GET_TEAM_NAME_STR, mes_win_no, mesno, nation, chr_no
                {
                    // Cases 11 to 13 share the same four arguments: window number, 1-based string
                    // number, nation and character number.
                    int mes_win_no = ScriptFunc.GetStackInt(stack++);
                    CMessage mes = GetMes(mes_win_no);
                    if (!mes)
                    {
                        throw new ScriptAssertException(
                            "_MY_MONSTER_TEAM_MEMBER: GetMes() mes_win_no=" + mes_win_no);
                    }

                    int mesno = ScriptFunc.GetStackInt(stack++);
                    int nation = ScriptFunc.GetStackInt(stack++);
                    int chr_no = ScriptFunc.GetStackInt(stack++);
                    // Owner language data is keyed by nation and character number. All three
                    // sub-commands read from the same record and differ only in which field they
                    // copy.
                    MONSTER_OWNER_LANGEXTEND lang_data = dq_battle_data.btlMonsterOwner.GetDataLang(nation, chr_no);
                    // These are three independent ifs rather than an else chain, but com can only
                    // be 11, 12 or 13 here, so exactly one string is set.
                    if (com == 11)
                    {
                        mes.SetStr(mesno - 1, lang_data.owner_name);
                    }
                    if (com == 12)
                    {
                        mes.SetStr(mesno - 1, lang_data.team_caption);
                    }
                    if (com == 13)
                    {
                        mes.SetStr(mesno - 1, lang_data.team_name);
                    }
                }
                break;

            case 20:	// _MY_MONSTER_TEAM_MEMBER, com=CHECK_TEAM_CAPTION, idx={1-10}
                {
                    // The index argument is read before the save-data check, so the stack is
                    // consumed the same way even when the check fails.
                    int idx = ScriptFunc.GetStackInt(stack++);
                    if (!dq_main.SaveData)
                    {
                        throw new ScriptAssertException("_MY_MONSTER_TEAM_MEMBER: GetSaveData() fail");
                    }
                    string caption = dq_main.SaveData.MonsterTeam.GetTeamCaption(idx);
                    bool flag = false;
                    // Both a null caption and a zero-length caption count as "no caption". Only a
                    // non-empty string yields true.
                    if (caption != null && caption.Length > 0)
                    {
                        flag = true;
                    }
                    // The result is written as a bool, unlike most sub-commands here, which write
                    // ints.
                    ScriptFunc.SetStack(stack++, (flag));
                }
                break;

            case 21:	// _MY_MONSTER_TEAM_MEMBER, com=CHECK_TEAM_CAPTION_INWITCH, idx,chr_no
                {
                    // idx and chr_no are the script's arguments. idx is remapped before it is used
                    // as the nation key for the owner data.
                    int idx = ScriptFunc.GetStackInt(stack++);
                    int chr_no = ScriptFunc.GetStackInt(stack++);
                    // The switch reverses the order of the range 0 to 7, so a script value v
                    // becomes 7 - v (for example 0 becomes 7 and 5 becomes 2). Values outside 0 to
                    // 7 pass through unchanged.
                    switch (idx)
                    {
                    case 0: // 嫉妬
                        idx = 7;
                        break;
                    case 1: // 怠惰
                        idx = 6;
                        break;
                    case 2: // 憤怒
                        idx = 5;
                        break;
                    case 3: // 強欲
                        idx = 4;
                        break;
                    case 4: // 傲慢
                        idx = 3;
                        break;
                    case 5: // 暴食
                        idx = 2;
                        break;
                    case 6: // 色欲
                        idx = 1;
                        break;
                    case 7: // 魔女
                        idx = 0;
                        break;
                    }
                    MONSTER_OWNER_LANGEXTEND lang_data = dq_battle_data.btlMonsterOwner.GetDataLang(idx, chr_no);
                    // The check compares against string.Empty directly, so only an exactly empty
                    // caption reports false.
                    ScriptFunc.SetStack(stack++, lang_data.team_caption != string.Empty);
                }
                break;
            }
            // Every path that does not throw returns true, whatever com was.
            return true;
        }

        //============================================================
        /// <summary>
        /// カメラ座標リセット.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _RESET_CAMERA_MATRIX(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The camera's transform matrix is replaced with the identity, which drops any
            // translation, rotation or scale that was set on it. No stack arguments are used.
            CCameraControl idt = GetCamera();
            UnityEngine.Matrix4x4 mtx = UnityEngine.Matrix4x4.identity;
            idt.SetTransMatrix(mtx);
            return true;
        }

        //============================================================
        /// <summary>
        /// デバッグ用コマンドマトリックス.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _DEBUG_COMMAND(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            dqCScene myDqEvScene = ((dqCScene)mData.mEventScene);

            // com selects one of several fixed setup routines that change party, equipment, spells
            // and monster stock in the live save data. Unknown values do nothing.
            int com = ScriptFunc.GetStackInt(stack++);
            switch (com)
            {
            case 0:	// _DEBUG_COMMAND, com=FULLPOWER_MESLIST_DATA, idx
                {
                    // Adds three fixed stock entries to the monster team. The idx named in the
                    // case comment is not read from the stack.
                    CMonsterTeamData mterm_data = dq_main.SaveData.MonsterTeam;
                    mterm_data.AddStock(500);
                    mterm_data.AddStock(556);
                    mterm_data.AddStock(559);
                }
                break;
            // Cases 1 and 2 share this block. They differ only in which three armour items party
            // member 0 receives, chosen below by testing com greater than 1.
            case 1:	// _DEBUG_COMMAND, com=FULLPOWER_DATA, idx
            case 2:	// _DEBUG_COMMAND, com=FULLPOWER_DATA2
                {
                    // セーブデータ
                    CUserData usr_data = dq_main.SaveData.UserData;
                    // Walks the four party-order positions. A negative index means the position is
                    // empty and is skipped, so the changes apply only to members actually in the
                    // party.
                    for (int i = 0; i < 4; i++)
                    {
                        // p_idx is the character index at position i. All the calls below are
                        // keyed by this index, not by the position.
                        int p_idx = usr_data.GetPartyOrder(i);
                        if (p_idx < 0)
                        {
                            continue;
                        }
                        // レベルアップ
                        user_param.PlayerLevelUp(p_idx, 99);

                        // スキルの上限アップ
                        for (int j = 0; j < 5; j++)
                        {
                            // Adds 100 to each of the five skill entries for this character.
                            usr_data.GetUnitParamCharaID(p_idx).AddSkillParam(j, 100);
                        }

                        // 呪文取得
                        if (p_idx == 0)
                        {
                            usr_data.LearnSpell(0, 512);
                            usr_data.LearnSpell(0, 1024);
                        }
                        if (p_idx == 2)
                        {
                            usr_data.LearnSpell(2, 196608);
                        }

                        // 装備の所持
                        // キャラ毎にセーブデータの最大数を越えない範囲ですべての装備を取得する
                        int partyNum = usr_data.CountNumChara(p_idx);
                        switch (p_idx)
                        {
                        case 0:
                            usr_data.GetItem(p_idx, 22, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            // com 2 takes this branch and com 1 takes the else branch. The two
                            // branches give different fixed item numbers for the same three slots.
                            if (1 < com)
                            {
                                usr_data.GetItem(p_idx, 149, 1);
                                if (12 > partyNum)
                                {
                                    usr_data.EquipItem(p_idx, partyNum++);
                                }
                                usr_data.GetItem(p_idx, 186, 1);
                                if (12 > partyNum)
                                {
                                    usr_data.EquipItem(p_idx, partyNum++);
                                }
                                usr_data.GetItem(p_idx, 220, 1);
                                if (12 > partyNum)
                                {
                                    usr_data.EquipItem(p_idx, partyNum++);
                                }
                            }
                            else
                            {
                                usr_data.GetItem(p_idx, 150, 1);
                                if (12 > partyNum)
                                {
                                    usr_data.EquipItem(p_idx, partyNum++);
                                }
                                usr_data.GetItem(p_idx, 187, 1);
                                if (12 > partyNum)
                                {
                                    usr_data.EquipItem(p_idx, partyNum++);
                                }
                                usr_data.GetItem(p_idx, 222, 1);
                                if (12 > partyNum)
                                {
                                    usr_data.EquipItem(p_idx, partyNum++);
                                }
                            }
                            // When fewer than 12 slots ended up in use, DeleteItemOrder is called
                            // eight times at the first unused slot. Each call passes a count of 1
                            // and true.
                            if (partyNum < 12)
                            {
                                for (int j = 0; j < 8; j++)
                                {
                                    usr_data.DeleteItemOrder(p_idx, partyNum, 1, true);
                                }
                            }

                            // These items are obtained after the equip and delete steps, so they
                            // are never equipped by this routine.
                            usr_data.GetItem(p_idx, 48, 1);
                            usr_data.GetItem(p_idx, 52, 1);
                            usr_data.GetItem(p_idx, 8, 1);
                            usr_data.GetItem(p_idx, 387, 1);
                            break;
                        case 1:
                            // Characters 1 to 3 follow the same pattern as character 0: one
                            // character-specific item, then the three shared items 150, 187 and
                            // 222, each equipped while slots remain.
                            usr_data.GetItem(p_idx, 63, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 150, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 187, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 222, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            if (partyNum < 12)
                            {
                                for (int j = 0; j < 8; j++)
                                {
                                    usr_data.DeleteItemOrder(p_idx, partyNum, 1, true);
                                }
                            }
                            // These extra items are obtained only after the slot cleanup, so they
                            // are held and not equipped.
                            usr_data.GetItem(p_idx, 72, 1);
                            usr_data.GetItem(p_idx, 70, 1);
                            usr_data.GetItem(p_idx, 84, 1);
                            break;
                        case 2:
                            usr_data.GetItem(p_idx, 81, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 150, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 187, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 222, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            if (partyNum < 12)
                            {
                                for (int j = 0; j < 8; j++)
                                {
                                    usr_data.DeleteItemOrder(p_idx, partyNum, 1, true);
                                }
                            }
                            // Character 2 receives the longest list of held items, all added after
                            // the equip and cleanup steps.
                            usr_data.GetItem(p_idx, 108, 1);
                            usr_data.GetItem(p_idx, 116, 1);
                            usr_data.GetItem(p_idx, 123, 1);
                            usr_data.GetItem(p_idx, 124, 1);
                            usr_data.GetItem(p_idx, 114, 1);
                            usr_data.GetItem(p_idx, 195, 1);
                            usr_data.GetItem(p_idx, 243, 1);
                            break;
                        case 3:
                            usr_data.GetItem(p_idx, 25, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 150, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 187, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            usr_data.GetItem(p_idx, 222, 1);
                            if (12 > partyNum)
                            {
                                usr_data.EquipItem(p_idx, partyNum++);
                            }
                            if (partyNum < 12)
                            {
                                for (int j = 0; j < 8; j++)
                                {
                                    usr_data.DeleteItemOrder(p_idx, partyNum, 1, true);
                                }
                            }
                            // Character 3 ends with a single held item.
                            usr_data.GetItem(p_idx, 101, 1);
                            break;
                        }
                    }

                    // 装備を装備する為にキャラクタ情報を読み込む
                    mgCStack my_stk;
                    // A buffer is taken from the event scene's read memory in stack mode and
                    // wrapped in an mgCStack of 193600 bytes. The equipment loader below uses it
                    // as its working stack.
                    mgCMemory mem = mData.mEventScene.GetReadMemory();
                    BytePtr ptr = mem.StartStackMode(2, 0, 64);
                    mem.EndStackMode();
                    mem.Free(ptr);
                    my_stk = new mgCStack();
                    // The same my_stk is passed to all four LoadCheck calls that follow.
                    my_stk.SetBuffer(ptr, 193600);

                    // それぞれ読み込みチェック
                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        0,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);

                    // Each of the four equipment slots (0 to 3) gets a LoadCheck immediately
                    // followed by LoadStep, and the pairs run in order. This order matters because
                    // each LoadStep runs the load prepared by the LoadCheck just before it.
                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        1,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);

                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        2,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);

                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        3,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);
                    // 陣形を設定
                    usr_data.SetTactics(1, 3);
                    // Tactics value 3 is set for indices 1, 2 and 3. Index 0 is left unchanged.
                    usr_data.SetTactics(2, 3);
                    usr_data.SetTactics(3, 3);
                }
                break;

            case 10:	// _DEBUG_COMMAND, com=FULLPOWER_MPISODE_DATA
                {
                    // セーブデータ
                    CUserData usr_data = dq_main.SaveData.UserData;
                    // Unlike cases 1 and 2, this only raises each present party member to level
                    // 99. Skills, spells and equipment are left alone.
                    for (int i = 0; i < 4; i++)
                    {
                        int p_idx = usr_data.GetPartyOrder(i);
                        if (p_idx < 0)
                        {
                            continue;
                        }
                        // レベルアップ
                        user_param.PlayerLevelUp(p_idx, 99);
                    }

                    // Adds six fixed stock entries to the monster team after the level-ups.
                    CMonsterTeamData mterm_data = dq_main.SaveData.MonsterTeam;
                    mterm_data.AddStock(507);
                    mterm_data.AddStock(556);
                    mterm_data.AddStock(514);
                    mterm_data.AddStock(542);
                    mterm_data.AddStock(543);
                    mterm_data.AddStock(544);
                }
                break;

            // Cases 100 and 101 share this block. 101 skips one spell and skips the monster stock
            // additions at the end; everything else is identical.
            case 100:	// _DEBUG_COMMAND, com=FULLPOWER_MPISODE2_DATA
            case 101:	// _DEBUG_COMMAND, com=FULLPOWER_MPISODE2_DATA2
                {
                    // セーブデータ
                    CUserData usr_data = dq_main.SaveData.UserData;
                    for (int i = 0; i < 4; i++)
                    {
                        int p_idx = usr_data.GetPartyOrder(i);
                        if (p_idx < 0)
                        {
                            continue;
                        }

                        // スキルの上限アップ
                        for (int j = 0; j < 5; j++)
                        {
                            // No level-up happens in this case. It adds 100 to each of the five
                            // skill entries, as cases 1 and 2 do.
                            usr_data.GetUnitParamCharaID(p_idx).AddSkillParam(j, 100);
                        }

                        // 呪文取得
                        if (p_idx == 0)
                        {
                            // With com 101 only the second of character 0's two spells is learned.
                            if (com != 101)
                            {
                                usr_data.LearnSpell(0, 512);
                            }
                            usr_data.LearnSpell(0, 1024);
                        }

                        // 装備の所持
                        // キャラ毎にセーブデータの最大数を越えない範囲ですべての装備を取得する
                        int partyNum = usr_data.CountNumChara(p_idx);
                        usr_data.GetItem(p_idx, 150, 1);
                        if (12 > partyNum)
                        {
                            usr_data.EquipItem(p_idx, partyNum++);
                        }
                        usr_data.GetItem(p_idx, 222, 1);
                        if (12 > partyNum)
                        {
                            usr_data.EquipItem(p_idx, partyNum++);
                        }
                        if (partyNum < 12)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                usr_data.DeleteItemOrder(p_idx, partyNum, 1, true);
                            }
                        }
                        // The per-character items in this switch come after the cleanup, so they
                        // are held and not equipped.
                        switch (p_idx)
                        {
                        case 0:
                            usr_data.GetItem(p_idx, 41, 1);
                            usr_data.GetItem(p_idx, 51, 1);
                            usr_data.GetItem(p_idx, 387, 1);
                            break;
                        case 1:
                            usr_data.GetItem(p_idx, 57, 1);
                            usr_data.GetItem(p_idx, 66, 1);
                            break;
                        case 2:
                            usr_data.GetItem(p_idx, 89, 1);
                            usr_data.GetItem(p_idx, 108, 1);
                            usr_data.GetItem(p_idx, 116, 1);
                            usr_data.GetItem(p_idx, 123, 1);
                            usr_data.GetItem(p_idx, 124, 1);
                            usr_data.GetItem(p_idx, 114, 1);
                            usr_data.GetItem(p_idx, 195, 1);
                            usr_data.GetItem(p_idx, 243, 1);
                            break;
                        case 3:
                            usr_data.GetItem(p_idx, 98, 1);
                            break;
                        }
                    }

                    // 装備を装備する為にキャラクタ情報を読み込む
                    mgCStack my_stk;
                    // The same read-memory stack setup as cases 1 and 2 is repeated here to give
                    // the equipment loader a 193600-byte mgCStack.
                    mgCMemory mem = mData.mEventScene.GetReadMemory();
                    BytePtr ptr = mem.StartStackMode(2, 0, 64);
                    mem.EndStackMode();
                    mem.Free(ptr);
                    my_stk = new mgCStack();
                    my_stk.SetBuffer(ptr, 193600);

                    // それぞれ読み込みチェック
                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        0,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);

                    // The same fixed order is used: LoadCheck then LoadStep for slots 0, 1, 2 and
                    // 3 in turn.
                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        1,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);

                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        2,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);

                    dq_mainchara.EquipListMan.LoadCheck(
                        myDqEvScene,
                        3,
                        my_stk, false, false);
                    // それぞれ読み込み実行
                    dq_mainchara.EquipListMan.LoadStep(myDqEvScene);
                    // 陣形を設定
                    usr_data.SetTactics(1, 3);
                    // Tactics value 3 is applied to indices 1 to 3 only, as in cases 1 and 2.
                    usr_data.SetTactics(2, 3);
                    usr_data.SetTactics(3, 3);
                    // The monster stock is added last and only for com 100. The three entries are
                    // the same ones case 0 adds.
                    if (com != 101)
                    {
                        CMonsterTeamData mterm_data = dq_main.SaveData.MonsterTeam;
                        mterm_data.AddStock(500);
                        mterm_data.AddStock(556);
                        mterm_data.AddStock(559);
                    }
                }
                break;

            case 200:	// _DEBUG_COMMAND, com=PLAYER_EQUIP_CLEAR
                {
                    // セーブデータ
                    CUserData usr_data = dq_main.SaveData.UserData;

                    // 装備を装備する為にキャラクタ情報を読み込む
                    mgCStack my_stk;
                    // The loader stack is prepared before the loop so that one buffer serves all
                    // four iterations.
                    mgCMemory mem = mData.mEventScene.GetReadMemory();
                    BytePtr ptr = mem.StartStackMode(2, 0, 64);
                    mem.EndStackMode();
                    mem.Free(ptr);
                    my_stk = new mgCStack();
                    my_stk.SetBuffer(ptr, 193600);

                    // For each i from 0 to 3, RemoveEquipType is called with type 0, then a
                    // LoadCheck/LoadStep pair is run with index 0.
                    for (int i = 0; i < 4; i++)
                    {
                        usr_data.RemoveEquipType(i, 0);
                        // それぞれ読み込みチェック
                        dq_mainchara.EquipListMan.LoadCheck(
                            myDqEvScene,
                            0,
                            my_stk, false, false);
                        // それぞれ読み込み実行
                        dq_mainchara.EquipListMan.LoadStep(myDqEvScene);
                    }
                }
                break;
            }    // end switch(com)

            // Reaching the end of the switch, including with an unmatched com, always returns
            // true.
            return true;
        }

        //============================================================
        /// <summary>
        /// 影のy座標を調整.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _DRAW_SHADOW_Y(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // com 0 reads a float argument and sets the shadow height. com 1 writes the current
            // height back to the stack. com 2 resets the height through DefaultShadowY.
            int com = ScriptFunc.GetStackInt(stack++);
            switch (com)
            {
            case 0:	// _DRAW_SHADOW_Y, com=SET , y
                {
                    float y_pos = ScriptFunc.GetStackFloat(stack++);
                    mData.mEventScene.SetDrawShadowY(y_pos);
                }
                break;

            case 1:	// _DRAW_SHADOW_Y, com=GET
                {
                    float y_pos = mData.mEventScene.GetDrawShadowY();
                    // The value is pushed as a float, matching the GetStackFloat used by the SET
                    // sub-command.
                    ScriptFunc.SetStack(stack++, y_pos);
                }
                break;
            case 2:	// _DRAW_SHADOW_Y, com=DEFAULT
                mData.mEventScene.DefaultShadowY();
                break;
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// フィールド建築物セーブ情報をクリア.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _CLEAR_FIELD_BUILD_EXT_INFO(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Takes no stack arguments and always returns true after asking dq_fieldmap to clear
            // its stored build info.
            dq_fieldmap.ClearFieldBuildExtInfo();
            return true;
        }

        //============================================================
        /// <summary>
        /// 呪文を習得する.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _LEARN_SPELL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The save data's UserData is checked for null before any argument is read. If it is
            // missing, the stack is left unread and an assertion is thrown.
            CUserData usr_data = dq_main.SaveData.UserData;
            if (usr_data == null)
            {
                throw new ScriptAssertException("_LEARN_SPELL: UserDataManager fail");
            }
            // The two arguments are taken in order, save ID first and spell value second, and
            // passed straight to LearnSpell.
            int save_id = ScriptFunc.GetStackInt(stack++);
            int spell_id = ScriptFunc.GetStackInt(stack++);
            usr_data.LearnSpell(save_id, spell_id);
            return true;
        }

        //============================================================
        /// <summary>
        /// 選択できる場所を変更.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _COMMAND_CTRL_ENABLE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Reads the command type and an int flag. Any non-zero flag means enable, except as
            // adjusted for type 0 below.
            int type = ScriptFunc.GetStackInt(stack++);
            int flag = ScriptFunc.GetStackInt(stack++);
            if (type == 0)
            {	// type が 0 の場合は逆さま
                // For type 0 the meaning of the flag is inverted. A script value of 0 becomes 1
                // (enable) and any non-zero value becomes 0 (disable). Example: type 0 with flag 5
                // disables.
                flag = (flag == 0) ? 1 : 0;
            }
            // The int type is cast to DQCMD_TYPE without range checking, so the script must pass a
            // valid enum value.
            dq_menu.DqCommandCtrlEnable((DQCMD_TYPE)type, (flag != 0) ? true : false);
            return true;
        }

        //============================================================
        /// <summary>
        /// 天気描画開始.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _BEGIN_WEATHER(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The weather ID is always read and passed to BeginWeahter, before any extra argument
            // is read.
            int weather = ScriptFunc.GetStackInt(stack++);
            ((dqCScene)mData.mEventScene).BeginWeahter(weather);
            switch (weather)
            {
            case 2:
                // Only weather 2 takes a second argument, a snow level cast to SnowLevel and
                // applied after the weather has started. For other weather values no further stack
                // slot is read.
                int snow_level = ScriptFunc.GetStackInt(stack++);
                ((dqCScene)mData.mEventScene).SetSnowLevel((SnowLevel)snow_level);
                break;
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// 天気描画終了.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _END_WEATHER(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Reads one weather ID and passes it to EndWeather. Extra arguments are not read.
            int weather = ScriptFunc.GetStackInt(stack++);
            ((dqCScene)mData.mEventScene).EndWeather(weather);
            return true;
        }

        //============================================================
        /// <summary>
        /// 画面モード設定.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _VIEW_MODE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // com 0 reads a mode and sets it. com 1 pushes the current mode as an int. Other
            // values do nothing.
            int com = ScriptFunc.GetStackInt(stack++);
            switch (com)
            {
            case 0:	// _VIEW_MODE, com=SET, mode
                {
                    int mode = ScriptFunc.GetStackInt(stack++);
                    // The script integer is cast to MAINVIEW as is, so the script must pass a
                    // valid enum value.
                    dq_ctrl.DqSetViewMode((MAINVIEW)mode);
                }
                break;

            case 1:	// _VIEW_MODE, com=GET
                {
                    int mode = (int)dq_ctrl.DqGetViewMode();
                    ScriptFunc.SetStack(stack++, mode);
                }
                break;
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// 戦闘BGM読込.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _LOAD_BATTLE_BGM(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Two arguments, slot index then BGM ID. The slot is assigned with a null data pointer
            // and then made the active battle BGM, in that order, so the new assignment is what
            // becomes active.
            int idx = ScriptFunc.GetStackInt(stack++);
            int bgm_id = ScriptFunc.GetStackInt(stack++);
            ((dqCScene)mData.mEventScene).AssignBtlBgm(idx, bgm_id, BytePtr.Null);
            ((dqCScene)mData.mEventScene).ChangeActiveBtlBgm(idx);
            return true;
        }

        //============================================================
        /// <summary>
        /// プレイヤーの並び.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _SET_PARTY_LINE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The save data's UserData is checked first. A missing UserData aborts before any
            // party arguments are consumed.
            CUserData usr_data = dq_main.SaveData.UserData;
            if (usr_data == null)
            {
                throw new ScriptAssertException("_SET_PARTY_LINE: UserDataManager fail");
            }

            // The party line always has four entries. One stack argument is read per argc into
            // consecutive entries.
            int[] party_tbl = new int[4];
            int i = 0;
            // After the loop, i equals argc and points just past the last written entry.
            for (i = 0; i < argc; i++)
            {
                party_tbl[i] = ScriptFunc.GetStackInt(stack++);
            }
            // 終端を-1にする
            if (argc != 4)
            {
                // With fewer than four arguments, the entry after the last one is set to -1 as a
                // terminator and later entries stay 0. Example: argc=2 with 3 and 1 gives {3, 1,
                // -1, 0}.
                party_tbl[i] = -1;
            }
            usr_data.SetPartyLine(party_tbl);
            return true;
        }

        //============================================================
        /// <summary>
        /// 騎乗モードかどうかを返す.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _IS_RIDE_MODE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Pushes ride_obj.IsRideMode() directly. No arguments are read.
            ScriptFunc.SetStack(stack++, ride_obj.IsRideMode());
            return true;
        }

        //============================================================
        /// <summary>
        /// パーティの生きている一番先頭の番号を取る.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _GET_PARTY_LIVE_TOP(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Pushes the value returned by user_param.GetPartyLiveTop(). No arguments are read.
            ScriptFunc.SetStack(stack++, user_param.GetPartyLiveTop());
            return true;
        }

        //============================================================
        /// <summary>
        /// イベント宝箱を開ける.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _FIELD_TBOX_ITEM(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            CSceneEventData evData = ((dqCScene)mData.mEventScene).GetEventData();
            // Both the scene's event data and the treasure manager must exist. Otherwise the
            // command aborts with an assertion before any stack argument is read.
            if (!evData)
            {
                throw new ScriptAssertException("_FIELD_TBOX_ITEM: GetEventData() fail");
            }
            CTreasureManager mgr = ScriptFunc.GetTreasureManager();
            if (mgr == null)
            {
                throw new ScriptAssertException("_FIELD_TBOX_ITEM: GetTreasureManager() fail");
            }
            CScenario scenario = dq_main.SaveData.Scenario;
            int flag, item_no, item_type, save_flag, key;
            CTreasure eve;
            // Defaults: item type and number -1, save flag 0, key 0. These are pushed unchanged
            // when no treasure matches the event's parameter string.
            save_flag = 0;
            key = 0;
            // A non-zero flag means "open": it marks the treasure as taken in the scenario save
            // data.
            flag = ScriptFunc.GetStackInt(stack++);
            item_no = -1;
            item_type = -1;
            // The treasure is looked up by the string held in the current event's parameters.
            eve = mgr.GetTreasure(evData.param.str);
            if (eve != null)
            {
                // The item is reported only if the treasure has not already been taken. An opened
                // chest keeps -1 for item type and number.
                if (false == scenario.GetTreasureFlag(eve.save_flag))
                {
                    item_type = eve.item_type[0];
                    item_no = eve.item_no[0];
                }
                // save_flag is read before any update below, so it reports the state as it was
                // when this call began. Example: the first open returns item data with save_flag
                // 0; the next call returns -1, -1 and save_flag 1.
                save_flag = (scenario.GetTreasureFlag(eve.save_flag)) ? 1 : 0;
                key = eve.key;
                // The flag is written only when opening was requested and the treasure has a
                // non-negative save slot. In that case the event's function point is also switched
                // off.
                if (flag != 0 && eve.save_flag >= 0)
                {
                    scenario.SetTreasureFlag(eve.save_flag, true);
                    evData.GetFuncPoint().on_flg = false;
                }
            }
            // Four values are always pushed, in the order item type, item number, save flag and
            // key, whether or not a treasure was found.
            ScriptFunc.SetStack(stack++, item_type);
            ScriptFunc.SetStack(stack++, item_no);
            ScriptFunc.SetStack(stack++, save_flag);
            ScriptFunc.SetStack(stack++, key);
            return true;
        }

        //============================================================
        /// <summary>
        /// エンディングセーブデータを作成.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _HEEP_SAVE_DATA(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The single argument is passed unchanged to dq_main.EndingSaveSet.
            int com = ScriptFunc.GetStackInt(stack++);
            dq_main.EndingSaveSet(com);
            return true;
        }

        //============================================================
        /// <summary>
        /// 仲魔を追加.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _MONS_TEAM_ADD_STOCK(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Reads one stock ID and adds it to the save data's monster team.
            int id = ScriptFunc.GetStackInt(stack++);
            CMonsterTeamData mterm_data = dq_main.SaveData.MonsterTeam;
            mterm_data.AddStock(id);
            return true;
        }

        //============================================================
        /// <summary>
        /// 本のデータと本のメッセージを読み込む.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _LOAD_BOOK_MANAGER(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            int idx = ScriptFunc.GetStackInt(stack++);
            // The argument selects an entry of mData.mEvInfo.stack_id, and that ID names the scene
            // stack that both managers load into. A missing stack aborts before the file names are
            // read.
            mgCStack stk = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[idx]);
            if (stk == null)
            {
                throw new ScriptAssertException("_LOAD_BOOK_MANAGER: GetStack() fail");
            }

            string file_a = ScriptFunc.GetStackString(stack++);
            string file_b_org = ScriptFunc.GetStackString(stack++);
            // file_b_buff stays empty when the script passes an empty second name, because the
            // language conversion is skipped.
            string file_b_buff = string.Empty;

            // 読み込みたいファイルのパスを、実際読み込むファイルのパスに変換
            if (file_b_org != string.Empty)
            {
                // The script's path for the message file is turned into the path actually read for
                // the current language. Only the converted path is used afterwards.
                lang_func.ConvertLanguageFilePath(file_b_org, out file_b_buff);
            }

            // retry is passed by reference, so its value carries progress across calls. While it
            // is below 2 the first file's readiness is checked. Once it reaches 2 that check is
            // skipped and only the second file is checked.
            if (retry < 2)
            {
                if (ReadyFileRead(file_a, ref retry, 0, 1, 2) == false)
                {
                    // If a file is not ready yet the method returns early without loading
                    // anything. Both files must pass their checks before either manager is loaded.
                    return true;
                }
            }

            if (ReadyFileRead(file_b_buff, ref retry, 2, 3, 0) == false)
            {
                return true;
            }

            BytePtr ptr;
            int size;
            CTreasureManager book_mgr = ScriptFunc.GetBookManager();
            // GetLoadBGBuff returns the loaded bytes for the name and their size through the out
            // parameter. An empty pointer aborts with the file name in the message.
            ptr = GetLoadBGBuff(file_a, out size);
            if (!ptr)
            {
                throw new ScriptAssertException("_LOAD_BOOK_MANAGER: GetLoadBGBuff() fail file_a=" + file_a);
            }
            // The book data goes into the book manager first, then the book messages into the
            // message manager. Both use the same scene stack, but the argument order differs
            // between the two Load calls.
            book_mgr.Load(stk, ptr, size);

            CTalkMasIdManager book_mes_mgr = ScriptFunc.GetBookMesManager();
            ptr = GetLoadBGBuff(file_b_buff, out size);
            if (!ptr)
            {
                throw new ScriptAssertException("_LOAD_BOOK_MANAGER: GetLoadBGBuff() fail file_b_buff=" + file_b_buff);
            }
            book_mes_mgr.Load(ptr, size, stk);
            return true;
        }

        //============================================================
        /// <summary>
        /// 配置位置から本のアイテム番号取得.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _GET_BOOK_ID(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            int place_id = ScriptFunc.GetStackInt(stack++);
            // The place ID argument is resolved through the main map to a placed part. That part's
            // ID is then the key into the book manager.
            CMap map = mData.mEventScene.GetMainMap();
            CMapParts place;
            CTreasureManager mgr;
            CTreasure tInfo;
            int item_no;

            //  配置位置から配置ﾊﾟｰﾂIDを取得し、アイテム番号を取得する
            place = map.GetPlaceParts(place_id);
            // A place ID with no part aborts, as does a missing book manager. Only a part with no
            // book entry is reported softly, as -1.
            if (!place)
            {
                throw new ScriptAssertException("_GET_BOOK_ID: GetPlaceParts() fail");
            }

            mgr = ScriptFunc.GetBookManager();
            if (mgr == null)
            {
                throw new ScriptAssertException("_GET_BOOK_ID: GetBookManager() fail");
            }

            // 失敗が判別できるように -1 に初期化
            item_no = -1;
            if ((tInfo = mgr.GetTreasure(place.GetPartsID())) != null)
            {
                // Only the first item number of the matching entry is returned.
                item_no = tInfo.item_no[0];
            }
            ScriptFunc.SetStack(stack++, item_no);
            return true;
        }

        //============================================================
        /// <summary>
        /// 本のメッセージcode取得.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _GET_BOOK_MES_CODE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            int table_id = ScriptFunc.GetStackInt(stack++);
            int id_in_table = ScriptFunc.GetStackInt(stack++);
            int mes_id;
            CTalkMasIdManager mbooknum_mgr = ScriptFunc.GetBookMesManager();
            // The table ID and the in-table ID come from the script, and the two middle arguments
            // are fixed at 0. The resulting message code is pushed as is.
            mes_id = mbooknum_mgr.GetMessageCode(table_id, 0, 0, id_in_table);
            ScriptFunc.SetStack(stack++, mes_id);
            return true;
        }

        //============================================================
        /// <summary>
        /// レシピを知る.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _KNOW_RECIPE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            int no = ScriptFunc.GetStackInt(stack++);
            // After the recipe number, the type of the next stack entry picks the mode. An int
            // argument sets the known state; a pointer-type entry asks for the state to be written
            // into it. Any other type does nothing.
            SCRIPT_DATA_TYPE typ = stack.GetStackType();
            switch (typ)
            {
            case SCRIPT_DATA_TYPE.TYPE_INT:
                {
                    int flag = ScriptFunc.GetStackInt(stack++);
                    // Any non-zero int marks the recipe as known, and 0 clears it.
                    dq_main.SaveData.RenkinData.KnowRecipe(no, flag != 0 ? true : false);
                }
                break;
            case SCRIPT_DATA_TYPE.TYPE_PTR:
                {
                    bool bRecipe = dq_main.SaveData.RenkinData.CheckKnowRecipe(no);
                    int flag = bRecipe ? 1 : 0;
                    // The query result is pushed as 1 for known and 0 for unknown.
                    ScriptFunc.SetStack(stack++, flag);
                }
                break;
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// 村人のモデルを取得.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _GET_VILL_MODEL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            int unique_id = ScriptFunc.GetStackInt(stack++);
            CVillage_load_stateinfo vill_load;
            // The villager is looked up by its unique ID in the scene's villager manager. An
            // unknown ID aborts with the ID in the message, and otherwise its model number is
            // pushed.
            if (!(vill_load = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoUniqueID(unique_id)))
            {
                throw new ScriptAssertException("_GET_VILL_MODEL: GetVillagerInfoUniqueID() fail unique_id=" + unique_id);
            }
            ScriptFunc.SetStack(stack++, vill_load.model_no);
            return true;
        }

        //============================================================
        /// <summary>
        /// 動物の鳴き声を鳴らす.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _SING_ANIMAL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // snd_id stays SND_ERROR unless the field map reports that an NPC sound may play. In
            // that case the field NPC sound ID is taken and PlayFieldNPCSe is called.
            SND_ID snd_id = snd_def.SND_ERROR;
            if (dq_fieldmap.IsPlayFieldNPCSe())
            {
                snd_id = dq_fieldmap.GetFieldNPCSndID();
                dq_fieldmap.PlayFieldNPCSe();
            }
            // sndSePlay is called in both cases. The second argument is the script's stack value
            // and the third is fixed at 0.
            snd_mngr.sndSePlay(snd_id, ScriptFunc.GetStackInt(stack++), 0);
            return true;
        }

        //============================================================
        /// <summary>
        /// 動物の種類の取得.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _GET_ANIMAL_MODEL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            int no = ScriptFunc.GetStackInt(stack++);
            // The argument is the field NPC number, and the animal type returned for it is pushed.
            ScriptFunc.SetStack(stack++, place_animal.GetFieldNPCAnimalType(no));
            return true;
        }

        //============================================================
        /// <summary>
        /// 現在のゲーム表示モードを取得.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _GAME_SHOW_VER(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // The game show mode enum is pushed as an int. No arguments are read.
            ScriptFunc.SetStack(stack++, (int)mloop_sub.GetGameShowMode());
            return true;
        }

        //============================================================
        /// <summary>
        /// 動物のアイテム.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _FIELD_ANIMAL_ITEM(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            int no = ScriptFunc.GetStackInt(stack++);
            // The NPC number is read first and the save data is checked after, so a failure still
            // leaves the argument consumed.
            if (!dq_main.SaveData)
            {
                throw new ScriptAssertException("_FIELD_ANIMAL_ITEM: GetSaveData() fail");
            }
            int item_type, flag;
            // flag defaults to 1, so an animal with no item (item_type 0 or below) reports
            // "already received" and the save data is left unchanged.
            flag = 1;
            item_type = place_animal.GetFieldNPCGetItem(no);
            if (0 < item_type)
            {
                // For an animal that gives an item, flag is the previous received state, and the
                // state is then set to true. Example: the first call pushes item_type and 0, and
                // later calls push item_type and 1.
                flag = (dq_main.SaveData.GetAnimalItemFlag(no))? 1 : 0;
                dq_main.SaveData.SetAnimalItemFlag(no, true);
            }
            // Two values are always pushed: item type, then flag.
            ScriptFunc.SetStack(stack++, item_type);
            ScriptFunc.SetStack(stack++, flag);
            return true;
        }

        //============================================================
        /// <summary>
        /// 戦闘曲の読み込みキャンセル.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _BTLBGM_LOAD_CANCEL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // com 0 calls BtlBgmLoadCancel and com 1 calls CancelBtlBgmLoadCancel. Other values do
            // nothing.
            int com = ScriptFunc.GetStackInt(stack++);
            switch (com)
            {
            case 0:	// _BTLBGM_LOAD_CANCEL, com=0, ON
                ((dqCScene)mData.mEventScene).BtlBgmLoadCancel();
                break;
            case 1:	// _BTLBGM_LOAD_CANCEL, com=1, OFF
                ((dqCScene)mData.mEventScene).CancelBtlBgmLoadCancel();
                break;
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// 戦闘オーナー人をロードする.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _LOAD_OWNER(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            int load_no = ScriptFunc.GetStackInt(stack++);
            int nation = ScriptFunc.GetStackInt(stack++);
            int chr_no = ScriptFunc.GetStackInt(stack++);
            FileBytePtr lebu_ptr;
            string fpath;
            // The owner record is keyed by nation and character number. Its object ID selects a
            // villager model table entry, whose path is the file loaded below.
            MONSTER_OWNER_DATA lang_data = dq_battle_data.btlMonsterOwner.GetData(nation, chr_no);
            VILLAGER_DATA_STR vill_table = npcload.GetVillageModelTableInfo(lang_data.object_id);
            fpath = vill_table.path;

            // These two arguments are read before the readiness check, so every call consumes the
            // same five stack slots whether or not the file is ready.
            string ev_pobj_name = ScriptFunc.GetStackString(stack++);
            int model_type = ScriptFunc.GetStackInt(stack++);

            // While the model file is not ready the method returns early. retry is passed by
            // reference so the readiness state carries across calls.
            if (ReadyFileRead(fpath, ref retry) == false)
            {
                return true;
            }

            // An empty buffer for a file that reported ready aborts with the path in the message.
            if (!(lebu_ptr = GetLoadBGBuff(fpath)))
            {
                throw new ScriptAssertException("_LOAD_OWNER: GetLoadBGBuff() fail fpath=" + fpath);
            }

            // The loaded model bytes are passed to _LOAD_CHARA_sub along with the load slot, event
            // object name and model type. A false return is turned into an assertion.
            bool flg = _LOAD_CHARA_sub(load_no, ev_pobj_name, model_type, lebu_ptr);
            if (flg == false)
            {
                throw new ScriptAssertException("_LOAD_OWNER: _LOAD_CHARA_sub() fail");
            }
            return true;
        }    // end _LOAD_OWNER

        //============================================================
        /// <summary>
        /// ルーラ地点チェック.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _CHECK_RULA_POINT(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            mgCMemory mem = mData.mEventScene.GetReadMemory();
            // A pointer is taken from the scene's read memory in stack mode and handed to
            // CheckRulaPoint together with the scene.
            BytePtr ptr = mem.StartStackMode(2, 0, 64);
            mem.EndStackMode();
            mem.Free(ptr);

            field_sub.CheckRulaPoint(((dqCScene)mData.mEventScene), ptr);
            return true;
        }

        //============================================================
        /// <summary>
        /// 空描画禁止処理.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _DRAW_SKY_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // A flag of 0 cancels sky drawing, and any non-zero value restores it with
            // DrawSkyReset.
            int flag = ScriptFunc.GetStackInt(stack++);
            if (flag == 0)
            {
                ((dqCScene)mData.mEventScene).DrawSkyCancel();
            }
            else
            {
                ((dqCScene)mData.mEventScene).DrawSkyReset();
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// キャラクタの効果音の距離(最小～最大距離).
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _SET_CHARA_SE_VOL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Exactly four arguments are required: character ID, sub-command and two floats. Any
            // other count aborts before anything is read.
            if (argc != 4)
            {
                throw new ScriptAssertException("_SET_CHARA_SE_VOL: argc=" + argc);
            }
            int chr_id = ScriptFunc.GetStackInt(stack++);
            int com = ScriptFunc.GetStackInt(stack++);
            // The character is looked up by ID in the event scene. A missing character aborts with
            // the ID in the message.
            CCharacter2 model = mData.mEventScene.GetCharacter(chr_id);
            if (!model)
            {
                throw new ScriptAssertException("_SET_CHARA_SE_VOL: GetCharacter() fail chr_id=" + chr_id);
            }
            float[] t = new float[2];
            // Both floats are always read, so the stack is consumed the same way for every com
            // value.
            t[0] = ScriptFunc.GetStackFloat(stack++);
            t[1] = ScriptFunc.GetStackFloat(stack++);
            // com 0 passes the pair as a minimum and maximum to SetSoundDistVolMinMax. com 1
            // passes them as the near and far sound distances. Any other com reads the values but
            // changes nothing.
            if (com == 0)
            {
                model.SetSoundDistVolMinMax(t[0], t[1]);
            }
            if (com == 1)
            {
                model.SetSoundNearDist(t[0]);
                model.SetSoundFarDist(t[1]);
            }
            return true;
        }

        //============================================================
        /// <summary>
        /// DEFAULTにする.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _DEFAULT_CHARA_SE_VOL(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // Reads one character ID and calls DefaultCharaSndDist for it on the scene.
            int chr_id = ScriptFunc.GetStackInt(stack++);
            ((dqCScene)mData.mEventScene).DefaultCharaSndDist(chr_id);
            return true;
        }

        //============================================================
        /// <summary>
        /// メッセージにレシピのヒント.
        /// </summary>
        /// <param name="stack">スタック.</param>
        /// <param name="argc">引数の数.</param>
        /// <param name="retry">リトライ回数.</param>
        /// <param name="obj">???.</param>
        /// <returns>コンティニューフラグ.</returns>
        //============================================================
        public bool _SET_MES_RECIPE(ScriptStack stack, int argc, ref int retry, object obj)
        {
            // ローカル変数定義
            int mesWinNum, recipeNo;
            int my_recipe_cnt = 0;

            mesWinNum = ScriptFunc.GetStackInt(stack++);
            recipeNo = ScriptFunc.GetStackInt(stack++);
            // The four hint strings start empty, so slots GetRecipeHintTango does not fill hold
            // empty strings.
            string[] my_recipe_hint = new string[4];
            for (int i = 0; i < 4; i++)
            {
                my_recipe_hint[i] = string.Empty;
            }
            // GetRecipeHintTango fills the hint words for the recipe and returns how many it
            // produced. That count controls how many message strings are set.
            my_recipe_cnt = dq_renkin.GetRecipeHintTango(recipeNo, ref my_recipe_hint);

            // The message window is looked up after the hints are built. A missing window aborts
            // with the window number in the message.
            CMessage mes = GetMes(mesWinNum);
            if (!mes) {
                throw new ScriptAssertException("_SET_MES_RECIPE: GetMes( mesid) fail mesid=" + mesWinNum);
            }
            // Hints go into message string slots starting at 0. Unlike the 1-based mesno used
            // elsewhere here, there is no offset. Example: a count of 2 sets slots 0 and 1.
            for (int i = 0; i < my_recipe_cnt; i++) {
                mes.SetStr(i, my_recipe_hint[i]);
            }
            // The hint count is pushed after the two argument slots so the script knows how many
            // strings were set.
            ScriptFunc.SetStack(stack++, my_recipe_cnt);
            return true;
        }
    }
