/*
 * Loads and tracks stationed SE packs. LoadStationedSE parses a config listing SE names into the
 * next free bank slot, starts loading the pack as an asset bundle or a .pac file, and queues
 * MES_OPEN on that slot. StationdSeMessageLoop then passes each filled slot to
 * ExecStationdSeMessage, which moves READY to FOPEN and in FOPEN registers every named SE with the
 * sound system once the pack data is available, setting seLoaded and STOP. The lookup helpers find
 * a slot by pack file name or an SE's bankID by exact name, as used for stationed SEs in
 * SeMessageProcess.
 */
using UnityEngine;

public static class StationedSeProcess
{
    /// <summary>
    /// 常駐SEのコントロール
    /// </summary>
    /// <param name="seBank">使用中の常駐バンク</param>
    public static void StationdSeMessageLoop(ref StationedSeBank seBank)
    {
        // Returns at once on the AudioSource path, so only the native sound path drives stationed
        // banks here.
        if (DebugDefs.SoundNotUsePlugin)
        {
            return;
        }

        // 常駐バンク内のSE分ループ
        for (int i = 0; i < seBank.bankNum; i++)
        {
            // Slots without an SE list, never filled or cleared by ClearSe, are skipped.
            if (seBank.bank[i].seInfo != null)
            {
                ExecStationdSeMessage(ref seBank.bank[i]);
            }
        }
    }

    /// <summary>
    /// 常駐SE毎のコントロール
    /// </summary>
    /// <param name="seBank">SEバンク情報</param>
    private static void ExecStationdSeMessage(ref StationedSe seBank)
    {
        // メッセージチェック
        CSndStream.MESSAGE mes = CSndStream.MESSAGE.MES_NONE;
        if (seBank.m_MesCommand.messageQueue.Get(ref mes) == false)
        {
            return;
        }

        CSndStream.STATUS status = seBank.m_MesCommand.status;
        bool endFlg = false;
        switch (status)
        {
            // 初期化完了
            case CSndStream.STATUS.READY:
                {
                    // As for single SEs, MES_OPEN is not popped in READY; it is read again next
                    // call under FOPEN.
                    if (mes == CSndStream.MESSAGE.MES_OPEN)
                    {
                        seBank.m_MesCommand.SetStatus(CSndStream.STATUS.FOPEN);
                    }
                }
                break;

            // ファイルオープン終了
            case CSndStream.STATUS.FOPEN:
                {
                    if (DebugDefs.SoundNotUsePlugin)
                    {
                        // 常駐させるseファイル群をAssetManagerから取得する
                        bool loaded = seBank.m_Accessor.isLoaded;
                        if (loaded && seBank.seLoaded)
                        {
                            break;
                        }

                        if (seBank.m_Accessor == null)
                        {
                            seBank.seLoaded = false;
                            seBank.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                            break;
                        }

                        if (loaded && !seBank.seLoaded)
                        {
                            for (int i = 0; i < seBank.seInfo.Length; i++)
                            {
                                // プログラム上でファイル名の拡張子が変わっているので取り出すときはファイル名から拡張子を削除する
                                seBank.seInfo[i].clip = seBank.m_Accessor.getAudioClip(System.IO.Path.GetFileNameWithoutExtension(seBank.seInfo[i].name));
                                if (seBank.seLoaded == false)
                                {
                                    seBank.seLoaded = true;
                                }
                            }

                            if (seBank.seLoaded == false)
                            {
                                seBank.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                endFlg = true;
                                break;
                            }

                            seBank.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);

                            if (mes == CSndStream.MESSAGE.MES_OPEN)
                            {
                                endFlg = true;
                            }
                        }
                    }
                    else
                    {
                        // Data counts as available when the accessor reports loaded or, in byte
                        // mode, when the byte pointer holds data.
                        bool loaded;
                        if (DebugDefs.SoundUseAssetBundle)
                        {
                            loaded = seBank.m_Accessor.isLoaded;
                        }
                        else
                        {
                            loaded = !seBank.m_BytePtr.isNull;
                        }

                        // Already registered: nothing changes and the message stays queued.
                        if (loaded && seBank.seLoaded)
                        {
                            break;
                        }

                        bool assetLoaded = true;
                        if (DebugDefs.SoundUseAssetBundle)
                        {
                            if (seBank.m_Accessor == null)
                            {
                                assetLoaded = false;
                            }
                        }
                        else
                        {
                            assetLoaded = loaded;
                        }

                        // assetAccessorのレスポンスが失敗
                        if (!assetLoaded)
                        {
                            // Back to READY without popping, so the still-queued MES_OPEN retries
                            // the load on later calls.
                            seBank.seLoaded = false;
                            seBank.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                            break;
                        }

                        if (loaded && !seBank.seLoaded)
                        {
                            // Each named SE is registered separately and a failed entry is
                            // skipped; with three names of which one is missing from the pack, two
                            // get bankIDs, seLoaded becomes true and the missing one keeps bankID
                            // 0.
                            for (int i = 0; i < seBank.seInfo.Length; i++)
                            {
                                // Entries with no name, as left by Initialize, are not looked up.
                                if (string.IsNullOrEmpty(seBank.seInfo[i].name))
                                {
                                    continue;
                                }

                                if (DebugDefs.SoundUseAssetBundle)
                                {
                                    // プログラム上でファイル名の拡張子が変わっているので取り出すときはファイル名から拡張子を削除する
                                    Object textAsset = seBank.m_Accessor.getTextAsset(System.IO.Path.GetFileNameWithoutExtension(seBank.seInfo[i].name));
                                    if (textAsset == null)
                                    {
                                        DebugDefs.SoundLogWarning("パックしたアセットバンドルからSEを取得できませんでした。" + seBank.seInfo[i].name + "\n");
                                        continue;
                                    }
                                    seBank.seInfo[i].bankID = dq_sound.soundSystem.LoadSound(textAsset);
                                    
                                    if (seBank.seInfo[i].bankID == 0)
                                    {
                                        DebugDefs.SoundLogWarning("SEのロードに失敗しました。" + textAsset.name + "\n");
                                        continue;
                                    }
                                }
                                else
                                {
                                    // In byte mode the pack entry name is the extensionless SE
                                    // name plus a fixed suffix, and the bytes are taken for the
                                    // entry's filesize.
                                    FileBytePtr seFile = file.GetPackFile(seBank.m_BytePtr, System.IO.Path.GetFileNameWithoutExtension(seBank.seInfo[i].name) + ".android.akb.bytes");
                                    if (seFile.isNull)
                                    {
                                        DebugDefs.SoundLogWarning("パックしたファイルからSEを取得できませんでした。" + seBank.seInfo[i].name + "\n");
                                        continue;
                                    }
                                    seBank.seInfo[i].bankID = dq_sound.soundSystem.LoadSound(seFile.byteptr.PeekBytePtr(seFile.filesize).bytes);

                                    if (seBank.seInfo[i].bankID == 0)
                                    {
                                        DebugDefs.SoundLogWarning("SEのロードに失敗しました。" + seFile.filepath + "\n");
                                        continue;
                                    }
                                }

                                if (seBank.seLoaded == false)
                                {
                                    seBank.seLoaded = true;
                                }
                            }

                            // When no entry registered, the slot goes to READY and the message is
                            // popped, so the open is not retried.
                            if (seBank.seLoaded == false)
                            {
                                seBank.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                endFlg = true;
                                break;
                            }
                            // STOP marks the bank ready for lookups; only MES_OPEN is popped.
                            seBank.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);

                            if (mes == CSndStream.MESSAGE.MES_OPEN)
                            {
                                endFlg = true;
                            }
                        }
                    }
                    break;
                }
            // File Close終了 
            case CSndStream.STATUS.FCLOSE:
                {
                    // FCLOSE, PLAY and STOP do nothing for a bank and leave the message queued.
                    break;
                }

            // 演奏中
            case CSndStream.STATUS.PLAY:
                {
                    break;
                }

            // 停止中
            case CSndStream.STATUS.STOP:
                {
                    break;
                }
        }

        if (endFlg)
        {
            seBank.m_MesCommand.messageQueue.Pop(ref mes);
        }
    }

    /// <summary>
    /// マルチバンク機能
    /// 指定したSEファイル(file_name)を常駐させます。
    /// パスは固定です。
    /// </summary>
    public static void LoadStationedSE(FileBytePtr snd_pack, StationedSeBank seBank)
    {
        // With SEs turned off nothing is loaded and bankNum stays unchanged.
        if (DebugDefs.SoundSeOff)
        {
            return;
        }

        // ロードできるバンクがあるかをチェック
        if (seBank.bankNum >= StationedSeBank.STATIONED_SE_BANK_MAX)
        {
            DebugDefs.SoundLogWarning("常駐させるSEをこれ以上ロードできません。" + snd_pack.filepath);
            return;
        }

        int seNum;
        AudioCfgInfo[] seType;
        // The new pack goes into the slot at bankNum, the first unused one, and bankNum grows only
        // after loading has been started.
        int setIndex = seBank.bankNum;
        // The config parsed from the pack bytes gives seNum entries whose names become the bank's
        // SE list.
        sndPortInfo.LoadAudioCfgTxt((BytePtr)snd_pack, out seNum, out seType);

        seBank.bank[setIndex].seInfo = new StationedSe.SeInfo[seNum];
        for (int i = 0; i < seNum; i++)
        {
            seBank.bank[setIndex].seInfo[i].Initialize();
            seBank.bank[setIndex].seInfo[i].name = seType[i].name;
        }

        // 再生できるようにアセットバンドルを生成
        if (DebugDefs.SoundNotUsePlugin == false && DebugDefs.SoundUseAssetBundle)
        {
            // With the native plugin and asset bundles, the pack name gets the _n suffix;
            // packFileName is the key GetBankIndex compares, so lookups must use that same form.
            seBank.bank[setIndex].packFileName = System.IO.Path.GetFileNameWithoutExtension(snd_pack.filepath) + "_n";
        }
        else
        {
            seBank.bank[setIndex].packFileName = System.IO.Path.GetFileNameWithoutExtension(snd_pack.filepath);
        }

        if (DebugDefs.SoundUseAssetBundle)
        {
            // AssetBundle化
            string file_path = "snd2/SE_AssetBundle/" + seBank.bank[setIndex].packFileName + ".unity3d";
            seBank.bank[setIndex].m_Accessor = App.assetManager.LoadDataAsync(file_path, false);
            // A null accessor returns before bankNum is incremented, so the slot is not counted
            // and the next call fills it again.
            if (seBank.bank[setIndex].m_Accessor == null)
            {
                return;
            }
        }
        else
        {
            // AssetBundle化でない
            string file_path = "snd2/SEData/" + seBank.bank[setIndex].packFileName + ".pac";
            seBank.bank[setIndex].m_BytePtr = new FileBytePtr();
            if (!file.LoadFileBG(file_path, ref seBank.bank[setIndex].m_BytePtr))
            {
                DebugDefs.SoundLogError("SEのロード開始に失敗しました。 " + file_path);
            }
            else
            {
                // The slot then holds the address of the background read for this path, which
                // FOPEN tests for data.
                seBank.bank[setIndex].m_BytePtr = file.GetReadBGFile(file_path).adr;
            }
        }

        seBank.bankNum++;

        // Status READY plus a queued MES_OPEN hand the rest of the load to the message loop.
        seBank.bank[setIndex].m_MesCommand.SetStatus(CSndStream.STATUS.READY);
        seBank.bank[setIndex].m_MesCommand.PushSeMessage(CSndStream.MESSAGE.MES_OPEN);
    }

    /// <summary>
    /// SEバンク名からIDを取得する
    /// </summary>
    /// <param name="seBank">バンクファイル参照アドレス</param>
    /// <param name="sndName">ファイルバンク名</param>
    /// <returns>バンク参照ID</returns>
    public static int GetBankIndex(StationedSeBank seBank, string sndName)
    {
        // Linear search over the filled slots with exact name comparison; a null bank or no match
        // gives -1.
        if (seBank != null)
        {
            for (int i = 0; i < seBank.bankNum; i++)
            {
                if (seBank.bank[i].packFileName == sndName)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// pack内のSE名前から取得
    /// ※迂闊に使用してるとパフォーマンスが悪いので普通に使わないように気をつけてください
    /// </summary>
    /// <param name="se">取得するpack郡の参照</param>
    /// <param name="seName">取得するSE名</param>
    /// <param name="bankId">取得したBankID</param>
    /// <returns></returns>
    public static bool GetBankID(StationedSe se, string seName, out int bankId)
    {
        // First entry with the same exact name wins; the result can be true with bankId 0 when
        // that entry failed to register, and a missing name gives false with bankId 0.
        for (int i = 0; i < se.seInfo.Length; i++)
        {
            if (se.seInfo[i].name == seName)
            {
                bankId = se.seInfo[i].bankID;
                return true;
            }
        }

        bankId = 0;
        return false;
    }

    /// <summary>
    /// バンク内seの名前からBANKIDを取得する
    /// </summary>
    /// <param name="seBank">取得するバンク郡の参照</param>
    /// <param name="seName">取得するSE名</param>
    /// <param name="bankId">取得したBankID</param>
    /// <param name="seBankIndex">取得したSEバンク番号</param>
    /// <returns>BankID取得フラグ</returns>
    public static bool GetBankID(StationedSeBank seBank, string seName, out int bankId, out int seBankIndex)
    {
        if (seBank != null)
        {
            // Banks are searched in slot order and the first match sets both outputs; with no
            // match, bankId is 0 and seBankIndex is -1.
            for (int j = 0; j < seBank.bankNum; j++)
            {
                if (GetBankID(seBank.bank[j], seName, out bankId))
                {
                    seBankIndex = j;
                    return true;
                }
            }
        }

        bankId = 0;
        seBankIndex = -1;
        return false;
    }

    /// <summary>
    /// すでにロードされてるSEバンクか調べる
    /// </summary>
    /// <param name="seBank">SEバンクハンドラ</param>
    /// <param name="bankIndex">バンク番号</param>
    /// <returns>SEロード済</returns>
    public static bool IsLoadedBank(StationedSeBank seBank, int bankIndex)
    {
        // An index outside the filled slots, including -1 from GetBankIndex, returns false.
        if (bankIndex < 0 || bankIndex >= seBank.bankNum)
        {
            return false;
        }

        return seBank.bank[bankIndex].seLoaded;
    }
}
