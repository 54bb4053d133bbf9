/*
 * Runs a small state machine for every sound-effect slot on each call. SeMessageLoop visits every
 * SE slot of every port and bank and passes it to ExecSeMessage. ExecSeMessage reads the head of
 * the slot's message queue with Get, acts on it according to the slot's status (READY, FOPEN,
 * FCLOSE, PLAY, STOP), and removes it with Pop only when the step set endFlg, so unfinished work
 * runs again next call with the same message. Playback uses either Unity AudioSources
 * (SoundNotUsePlugin) or native SdSoundSystem sound IDs, keeping up to six overlapping native
 * instances in backupSoundID. After the message step it watches fade-outs, sounds that ended on
 * their own, and MES_WAIT frame countdowns.
 */
using Debug = cpp.Debug;
using UnityEngine;

public static class SeMessageProcess
{
    /// <summary>
    /// Walks a fixed 16 ports with 7 banks each and skips null ports, banks and SE entries; the
    /// port loop index is passed on as port_no so later code can cast it back to SND_PORT for
    /// naming and playback.
    /// </summary>
    public static void SeMessageLoop()
    {
        // サウンドポート分ループ
        for (int i = 0; i < 16; i++)
        {
            sndPortInfo portInfo = snd_mngr.GetPortInfo((SND_PORT)i);
            if (portInfo == null)
            {
                continue;
            }

            // サウンドポートのバンク分ループ
            for (int j = 0; j < 7; j++)
            {
                sndBankInfo bankInfo = portInfo.GetBankInfo(j);
                if (bankInfo == null)
                {
                    continue;
                }

                // バンクのSE分ループ
                for (int k = 0; k < bankInfo.SeNum; k++)
                {
                    // Only indices below bankInfo.SeNum are visited, and empty entries in that
                    // range are skipped.
                    if (bankInfo.SeInfo[k] == null)
                    {
                        continue;
                    }

                    // Each SE is processed at most once per call of SeMessageLoop, so every state
                    // change below takes effect one call at a time.
                    ExecSeMessage(i, bankInfo, bankInfo.SeInfo[k]);
                }
            }
        }
    }

    /// <summary>
    /// mes stays MES_NONE when the queue is empty; the status switch is then skipped, but the fade,
    /// end-of-play and wait checks after it still run on every call.
    /// </summary>
    public static void ExecSeMessage(int port_no, sndBankInfo bankinfo, sndSeInfo seinfo)
    {
        // メッセージチェック
        CSndStream.MESSAGE mes = CSndStream.MESSAGE.MES_NONE;
        // Get reads the head message without removing it; removal happens only through Pop further
        // down.
        if (seinfo.m_MesCommand.messageQueue.Get(ref mes))
        {
            CSndStream.STATUS status = seinfo.m_MesCommand.status;
            // endFlg decides whether the message is consumed; left false, the same message is
            // handled again on the next call, usually under a new status.
            bool endFlg = false;
            switch (status)
            {
                // 初期化完了
                case CSndStream.STATUS.READY:
                    {
                        // READY only reacts to MES_OPEN and does not pop it, so the same MES_OPEN
                        // is seen again next call under FOPEN, which pops it once loading
                        // finishes; any other message arriving in READY is left at the queue head.
                        if (mes == CSndStream.MESSAGE.MES_OPEN)
                        {
                            seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.FOPEN);
                        }
                    }
                    break;

                // ファイルオープン終了
                case CSndStream.STATUS.FOPEN:
                    {
                        // Unity AudioSource path, used when the native plugin is off. With
                        // UsePack, the effects are read from the accessor of the slot at
                        // packLoadSeIndex instead of this slot's own accessor.
                        if (DebugDefs.SoundNotUsePlugin)
                        {
                            bool loaded = false;
                            AssetAccessor assetAccessor = null;
                            if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UsePack)
                            {
                                assetAccessor = bankinfo.SeInfo[bankinfo.packLoadSeIndex].m_Accessor;
                                // isLoaded is read only when the accessor exists, so a null accessor
                                // here reaches the reset to READY below.
                                loaded = assetAccessor != null && assetAccessor.isLoaded;
                            }
                            else
                            {
                                assetAccessor = seinfo.m_Accessor;
                                loaded = assetAccessor != null && assetAccessor.isLoaded;
                            }

                            // Clip already fetched: nothing changes and the message stays queued.
                            if (loaded && seinfo.m_Clip != null)
                            {
                                break;
                            }

                            // Without an accessor the slot drops its clip and returns to READY;
                            // since MES_OPEN is still queued, the next call moves it back to FOPEN
                            // and retries.
                            if (assetAccessor == null)
                            {
                                seinfo.m_Clip = null;
                                seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                break;
                            }

                            // Clip is taken only after the accessor reports loaded; while it is
                            // still loading, neither branch runs and the slot stays in FOPEN for
                            // the next call.
                            if (loaded && seinfo.m_Clip == null)
                            {
                                // AssetManagerからAudioClipを取得
                                if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UsePack)
                                {
                                    // プログラム上でファイル名の拡張子が変わっているので取り出すときはファイル名から拡張子を削除する
                                    seinfo.m_Clip = assetAccessor.getAudioClip(System.IO.Path.GetFileNameWithoutExtension(seinfo.name));
                                }
                                else
                                {
                                    // The as cast yields null when the main object is not an
                                    // AudioClip, which the following check treats the same as a
                                    // missing clip.
                                    seinfo.m_Clip = assetAccessor.getMainObject as AudioClip;
                                }

                                // No clip yet: status stays FOPEN and the message stays queued, so
                                // extraction is tried again next call.
                                if (seinfo.m_Clip == null)
                                {
                                    break;
                                }

                                // サウンド再生用オブジェクトの名前をポート番号からbankObjectに変更
                                bankinfo.m_AudioObject.name = (SND_PORT)port_no + "_BankObject";

                                // サウンド再生用コンポーネント取得
                                if (bankinfo.m_Source[0] == null)
                                {
                                    // Only source 0 is created here; further sources are created
                                    // on demand by setFreeAudioIndex when playback begins.
                                    bankinfo.m_Source[0] = bankinfo.m_AudioObject.AddComponent(typeof(AudioSource)) as AudioSource;
                                    Debug.AssertMsg(bankinfo.m_Source != null, "m_Sourceを取得できませんでした。");
                                }
                                bankinfo.m_Source[0].playOnAwake = false;

                                // STOP is the state from which MES_PLAY starts playback; only
                                // MES_OPEN is popped, so for example a MES_PLAY queued during
                                // loading stays and is handled under STOP on the next call.
                                seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);

                                if (mes == CSndStream.MESSAGE.MES_OPEN)
                                {
                                    endFlg = true;
                                }
                            }
                        }
                        else
                        {
                            // Native path picks the data source in order: the pack slot of this
                            // bank (UsePack), the stationed bank slot named by packLoadSeIndex
                            // (UseStationedPack), the stationed bank this SE points to, or the
                            // SE's own data; SoundUseAssetBundle then selects accessor or byte
                            // pointer, and the stationed cases take loaded from that bank's
                            // seLoaded flag.
                            bool loaded;
                            AssetAccessor assetAccessor = null;
                            FileBytePtr fileBytePtr = (FileBytePtr)BytePtr.Null;
                            if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UsePack)
                            {
                                if (DebugDefs.SoundUseAssetBundle)
                                {
                                    assetAccessor = bankinfo.SeInfo[bankinfo.packLoadSeIndex].m_Accessor;
                                    loaded = assetAccessor.isLoaded;
                                }
                                else
                                {
                                    fileBytePtr = bankinfo.SeInfo[bankinfo.packLoadSeIndex].m_BytePtr;
                                    loaded = !fileBytePtr.isNull;
                                }
                            }
                            else if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UseStationedPack)
                            {
                                if (DebugDefs.SoundUseAssetBundle)
                                {
                                    assetAccessor = dq_sound.stationedSeBank.bank[bankinfo.packLoadSeIndex].m_Accessor;
                                    loaded = dq_sound.stationedSeBank.bank[bankinfo.packLoadSeIndex].seLoaded;
                                }
                                else
                                {
                                    fileBytePtr = dq_sound.stationedSeBank.bank[bankinfo.packLoadSeIndex].m_BytePtr;
                                    loaded = dq_sound.stationedSeBank.bank[bankinfo.packLoadSeIndex].seLoaded;
                                }
                            }
                            else if (seinfo.useStationedSeBankIndex >= 0)
                            {
                                if (DebugDefs.SoundUseAssetBundle)
                                {
                                    assetAccessor = dq_sound.stationedSeBank.bank[seinfo.useStationedSeBankIndex].m_Accessor;
                                    loaded = dq_sound.stationedSeBank.bank[seinfo.useStationedSeBankIndex].seLoaded;
                                }
                                else
                                {
                                    fileBytePtr = dq_sound.stationedSeBank.bank[seinfo.useStationedSeBankIndex].m_BytePtr;
                                    loaded = dq_sound.stationedSeBank.bank[seinfo.useStationedSeBankIndex].seLoaded;
                                }
                            }
                            else
                            {
                                if (DebugDefs.SoundUseAssetBundle)
                                {
                                    assetAccessor = seinfo.m_Accessor;
                                    loaded = assetAccessor.isLoaded;
                                }
                                else
                                {
                                    fileBytePtr = seinfo.m_BytePtr;
                                    loaded = !fileBytePtr.isNull;
                                }
                            }

                            if (loaded)
                            {
                                // Nonzero bankID or stationedBankID means the sound is already
                                // registered with the sound system, so no loading is done; only an
                                // unpacked SE that uses a stationed bank is switched to STOP here,
                                // every other case leaves status and message unchanged.
                                if (seinfo.stationedBankID != 0
                                    || seinfo.bankID != 0)
                                {
                                    // すでに常駐SEがロードされている
                                    if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.Unuse
                                        && seinfo.stationedBankID != 0
                                        && seinfo.useStationedSeBankIndex >= 0)
                                    {
                                        seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);

                                        if (mes == CSndStream.MESSAGE.MES_OPEN)
                                        {
                                            endFlg = true;
                                        }
                                    }

                                    break;
                                }
                            }

                            // In asset-bundle mode only a missing accessor counts as failure, so
                            // an accessor still loading just waits; in byte mode data that is not
                            // loaded yet counts as failure.
                            bool assetLoaded = true;
                            if (DebugDefs.SoundUseAssetBundle)
                            {
                                if (assetAccessor == null)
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
                                // Clearing both IDs and soundID makes the next FOPEN pass start
                                // from nothing; because MES_OPEN is not popped, the slot goes
                                // READY, then FOPEN again next call.
                                seinfo.soundID = -1;
                                seinfo.bankID = 0;
                                seinfo.stationedBankID = 0;
                                seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                break;
                            }

                            // Registration runs only when data is available and no ID has been set
                            // by an earlier pass.
                            if (loaded && seinfo.stationedBankID == 0 && seinfo.bankID == 0)
                            {
                                // assetAccessorからロード
                                if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UsePack)
                                {
                                    if (DebugDefs.SoundUseAssetBundle)
                                    {
                                        // プログラム上でファイル名の拡張子が変わっているので取り出すときはファイル名から拡張子を削除する
                                        Object textAsset = assetAccessor.getTextAsset(System.IO.Path.GetFileNameWithoutExtension(seinfo.name));
                                        // A missing entry in the pack, or a LoadSound result of 0,
                                        // sends the slot to READY and pops the message, ending
                                        // this open attempt instead of retrying it.
                                        if (textAsset == null)
                                        {
                                            DebugDefs.SoundLogWarning("パックしたアセットバンドルからSEを取得できませんでした。" + seinfo.name + "\n");
                                            seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                            endFlg = true;
                                            break;
                                        }
                                        seinfo.bankID = dq_sound.soundSystem.LoadSound(textAsset);
                                        if (seinfo.bankID == 0)
                                        {
                                            DebugDefs.SoundLogWarning("SEのロードに失敗しました。" + textAsset.name + "\n");
                                            seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                            endFlg = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // The pack entry is looked up by the SE name with its
                                        // extension removed, as for the asset-bundle case.
                                        FileBytePtr seFile = file.GetPackFile(fileBytePtr, System.IO.Path.GetFileNameWithoutExtension(seinfo.name));
                                        if (seFile.isNull)
                                        {
                                            DebugDefs.SoundLogWarning("パックしたファイルからSEを取得できませんでした。" + seinfo.name + "\n");
                                            seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                            endFlg = true;
                                            break;
                                        }
                                        seinfo.bankID = dq_sound.soundSystem.LoadSound(seFile.byteptr.bytes);
                                        if (seinfo.bankID == 0)
                                        {
                                            DebugDefs.SoundLogWarning("SEのロードに失敗しました。" + seFile.filepath + "\n");
                                            seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.READY);
                                            endFlg = true;
                                            break;
                                        }
                                    }
                                }
                                else if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UseStationedPack)
                                {
                                    // Stationed packs are registered by the stationed bank; this
                                    // only copies the existing bankID for the exact SE name, and
                                    // the out value is 0 when the name is not found.
                                    StationedSeProcess.GetBankID(dq_sound.stationedSeBank.bank[bankinfo.packLoadSeIndex], seinfo.name, out seinfo.stationedBankID);
                                }
                                else if (seinfo.useStationedSeBankIndex >= 0)
                                {
                                    // ロードしない
                                }
                                else
                                {
                                    if (DebugDefs.SoundUseAssetBundle)
                                    {
                                        seinfo.bankID = dq_sound.soundSystem.LoadSound(assetAccessor.getMainObject);
                                    }
                                    else
                                    {
                                        // The byte path registers only when the pointer holds
                                        // data; otherwise bankID stays 0 and the check below
                                        // retries next call.
                                        if (!fileBytePtr.byteptr.isNull)
                                        {
                                            seinfo.bankID = dq_sound.soundSystem.LoadSound(fileBytePtr.byteptr.bytes);
                                        }
                                    }
                                }

                                // Nothing registered: the slot stays in FOPEN with the message
                                // queued, so the whole selection and load runs again next call.
                                if (seinfo.bankID == 0 && seinfo.stationedBankID == 0)
                                {
                                    break;
                                }

                                // Same ending as the AudioSource path: status STOP, and only
                                // MES_OPEN is popped.
                                seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);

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
                        // In byte mode the slot's byte pointer is cleared; endFlg is not set here,
                        // so the message stays queued.
                        if (!DebugDefs.SoundUseAssetBundle)
                        {
                            seinfo.m_BytePtr = (FileBytePtr)BytePtr.Null;
                        }
                    }
                    break;

                // 演奏中
                case CSndStream.STATUS.PLAY:
                    // Stop and close share one path: the AudioSource path stops the source and
                    // marks its index free, the native path stops the current soundID only if it
                    // still exists.
                    if (mes == CSndStream.MESSAGE.MES_STOP || mes == CSndStream.MESSAGE.MES_CLOSE)
                    {
                        // 削除
                        if (DebugDefs.SoundNotUsePlugin)
                        {
                            if (bankinfo.m_Source[seinfo.use_audio_index].isPlaying)
                            {
                                bankinfo.m_Source[seinfo.use_audio_index].Stop();
                            }
                            bankinfo.useAudioSource[seinfo.use_audio_index] = false;
                        }
                        else
                        {
                            if (SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(seinfo.soundID) != 0)
                            {
                                SdSoundSystem.SdSoundSystem_SoundCtrl_Stop(seinfo.soundID, 0);
                            }
                        }

                        // If another overlapping native instance is still alive, SetBunckupSoundID
                        // makes it the current soundID and the slot stays in PLAY; otherwise the
                        // slot goes to STOP and releases its AudioSource index.
                        if (!SetBunckupSoundID(ref seinfo))
                        {
                            seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);
                            seinfo.use_audio_index = -1;
                            DebugDefs.SoundLog("停止した " + seinfo.name);
                        }
                        else
                        {
                            DebugDefs.SoundLog("停止させない " + seinfo.name);
                        }

                        endFlg = true;
                    }

                    if (mes == CSndStream.MESSAGE.MES_PLAY)
                    {
                        // 演奏開始
                        if (DebugDefs.SoundNotUsePlugin)
                        {
                            // The AudioSource path has one source per SE, so a repeated play
                            // restarts that source rather than overlapping.
                            bankinfo.m_Source[seinfo.use_audio_index].Play();
                        }
                        else
                        {
                            // Before SEStart replaces soundID, the running ID is stored in the
                            // first of six backup slots that is -1 or whose sound no longer
                            // exists, so the earlier instance can still be stopped later; for
                            // example with live IDs in slots 0 and 1, slot 2 receives it.
                            int i = 0;
                            for (; i < 6; ++i)
                            {
                                if ((seinfo.backupSoundID[i] == -1) ||
                                        (SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(seinfo.backupSoundID[i]) == 0))
                                {
                                    seinfo.backupSoundID[i] = seinfo.soundID;
                                    break;
                                }
                            }

                            // When all six slots hold live sounds, only a warning is logged and
                            // the current ID is not kept in any backup slot.
                            if (i >= 6)
                            {
                                DebugDefs.SoundLogWarning("連続再生数を超えた name:" + seinfo.name + "  prog:" + seinfo.prog_no);
                            }

                            // SEs tied to a stationed bank start through the overload that takes
                            // stationedBankID; the same choice is made wherever playback starts.
                            if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UseStationedPack || seinfo.useStationedSeBankIndex >= 0)
                            {
                                dq_sound.soundSystem.SEStart(ref seinfo, seinfo.stationedBankID, (SND_PORT)port_no);
                            }
                            else
                            {
                                dq_sound.soundSystem.SEStart(ref seinfo, (SND_PORT)port_no);
                            }
                        }
                        endFlg = true;
                    }

                    // Fade completion is detected after the switch: while fadeOutTime is positive
                    // and the native volume reaches 0, MES_STOP is pushed.
                    if (mes == CSndStream.MESSAGE.MES_FADE_OUT)
                    {
                        // フェードアウト開始
                        dq_sound.soundSystem.FadeOutSE(seinfo);
                        endFlg = true;
                    }

                    // MES_WAIT is never popped here; the countdown at the end of the method
                    // removes it.
                    if (mes == CSndStream.MESSAGE.MES_WAIT)
                    {
                        // ファイルロード待ち
                        endFlg = false;
                    }
                    break;

                // 停止中
                case CSndStream.STATUS.STOP:
                    // Playback from STOP: the AudioSource path first claims a free source, then
                    // sets clip, loop (any nonzero loop value means looping) and volume before
                    // playing; both paths end in PLAY.
                    if (mes == CSndStream.MESSAGE.MES_PLAY)
                    {
                        // 演奏開始
                        if (DebugDefs.SoundNotUsePlugin)
                        {
                            setFreeAudioIndex(bankinfo, seinfo, port_no);
                            bankinfo.m_Source[seinfo.use_audio_index].clip = seinfo.m_Clip;
                            bankinfo.m_Source[seinfo.use_audio_index].loop = (seinfo.loop != 0) ? true : false;
                            bankinfo.m_Source[seinfo.use_audio_index].volume = seinfo.vol;
                            bankinfo.m_Source[seinfo.use_audio_index].Play();
                        }
                        else
                        {
                            if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UseStationedPack || seinfo.useStationedSeBankIndex >= 0)
                            {
                                dq_sound.soundSystem.SEStart(ref seinfo, seinfo.stationedBankID, (SND_PORT)port_no);
                            }
                            else
                            {
                                dq_sound.soundSystem.SEStart(ref seinfo, (SND_PORT)port_no);
                            }
                        }
                        seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.PLAY);
                    }

                    // In STOP every message except MES_WAIT is popped, including messages that
                    // have no action in this state, such as MES_STOP.
                    if (mes == CSndStream.MESSAGE.MES_WAIT)
                    {
                        // ファイルロード待ち
                        endFlg = false;
                    }
                    else
                    {
                        endFlg = true;
                    }
                    break;
            }

            if (endFlg)
            {
                seinfo.m_MesCommand.messageQueue.Pop(ref mes);
            }
        }

        // Fade check: once the native volume of the current soundID is at or below 0, MES_STOP is
        // queued for the PLAY case to handle on a later call, and fadeOutTime is cleared so it is
        // queued only once.
        if (seinfo.fadeOutTime > 0.0f)
        {
            // フェードが終わったかどうか調べる
            if (SdSoundSystem.SdSoundSystem_SoundCtrl_GetVolume(seinfo.soundID) <= 0.0f)
            {
                seinfo.m_MesCommand.PushSeMessage(CSndStream.MESSAGE.MES_STOP);
                seinfo.fadeOutTime = 0.0f;
            }
        }
        else if (seinfo.m_MesCommand.status == CSndStream.STATUS.PLAY)
        {
            // AudioSource path: a source that is marked in use but has finished playing is freed,
            // and the slot returns to STOP.
            if (DebugDefs.SoundNotUsePlugin)
            {
                // 再生が終わったAudioSourceを開放する
                if (seinfo.use_audio_index >= 0
                    && bankinfo.useAudioSource[seinfo.use_audio_index]
                    && !bankinfo.m_Source[seinfo.use_audio_index].isPlaying)
                {
                    seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);
                    bankinfo.useAudioSource[seinfo.use_audio_index] = false;
                    seinfo.use_audio_index = -1;
                }
            }
            else if (SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(seinfo.soundID) == 0)
            {
                // Native sound no longer exists: a looping SE is started again, otherwise a
                // still-live backup instance becomes current, and only when none is left does the
                // slot go to STOP.
                if (seinfo.loop != 0)
                {
                    // ループなら再度再生
                    if (bankinfo.packLoadType == sndBankInfo.PackSeLoad.UseStationedPack || seinfo.useStationedSeBankIndex >= 0)
                    {
                        dq_sound.soundSystem.SEStart(ref seinfo, seinfo.stationedBankID, (SND_PORT)port_no);
                    }
                    else
                    {
                        dq_sound.soundSystem.SEStart(ref seinfo, (SND_PORT)port_no);
                    }
                }
                else if (!SetBunckupSoundID(ref seinfo))
                {
                    // バックアップしていたSEが1つもなければ、ステータスをストップに変える
                    seinfo.m_MesCommand.SetStatus(CSndStream.STATUS.STOP);
                }
            }
        }

        // Wait countdown runs only when MES_WAIT was the message read this call; with waitFrame 3
        // it goes 2, 1, 0 and the message is popped on the third call, while a waitFrame already
        // at 0 pops on the first call.
        if (mes == CSndStream.MESSAGE.MES_WAIT)//再生代用の処理
        {
            --seinfo.waitFrame;
            if (seinfo.waitFrame <= 0)
            {
                seinfo.m_MesCommand.messageQueue.Pop(ref mes);
                seinfo.waitFrame = 0;
            }
        }
    }

    /// <summary>
    /// Only acts on the AudioSource path; it scans five sources, creating any missing one with
    /// playOnAwake off, and claims the first not marked in use by setting use_audio_index and the
    /// in-use flag.
    /// </summary>
    public static void setFreeAudioIndex(sndBankInfo bankinfo, sndSeInfo seinfo, int port_no)
    {
        if (DebugDefs.SoundNotUsePlugin)
        {
            // AudioSourceの数だけチェックする
            for (int i = 0; i < 5; ++i)
            {
                if (bankinfo.m_Source[i] == null)
                {
                    bankinfo.m_Source[i] = bankinfo.m_AudioObject.AddComponent(typeof(AudioSource)) as AudioSource;
                    if (bankinfo.m_Source[i] == null)
                    {
                        DebugDefs.SoundLogWarning("m_Source[" + i + "]がnullのまま");
                    }
                    else
                    {
                        bankinfo.m_Source[i].playOnAwake = false;
                    }
                }

                if (bankinfo.useAudioSource[i] == false)
                {
                    seinfo.use_audio_index = i;
                    bankinfo.useAudioSource[i] = true;
                    return;
                }
            }

            // With all five sources busy, index 0 is used without being marked, so the new SE
            // takes over source 0 from whatever was playing there.
            DebugDefs.SoundLogWarning((SND_PORT)port_no + "のAuidoSourceに空きがありません。0番目を使用します。");
            seinfo.use_audio_index = 0;
        }
    }

    /// <summary>
    /// バックアップ中のサウンドを次に再生するIDに変更します。
    /// </summary>
    /// <param name="seinfo"></param>
    /// <returns></returns>
    private static bool SetBunckupSoundID(ref sndSeInfo seinfo)
    {
        // Scans all six backup slots: slots whose sound no longer exists are reset to -1, the
        // first live one becomes soundID and its slot is cleared, later live ones stay; for
        // example [-1, dead, 15, 18] ends as [-1, -1, -1, 18] with soundID 15 and a true result.
        bool ret = false;
        for (int j = 0; j < 6; ++j)
        {
            if (seinfo.backupSoundID[j] == -1)
            {
                continue;
            }

            if (SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(seinfo.backupSoundID[j]) != 0)
            {
                if (ret == false)
                {
                    seinfo.soundID = seinfo.backupSoundID[j];
                    seinfo.backupSoundID[j] = -1;
                    ret = true;
                }
            }
            else
            {
                seinfo.backupSoundID[j] = -1;
            }
        }

        return ret;
    }
}
