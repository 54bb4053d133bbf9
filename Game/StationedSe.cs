using UnityEngine;

// 常駐SE情報
public struct StationedSe
{
    // SE情報
    public struct SeInfo
    {
        /// <summary>
        /// SoundSystemから返ってくるID
        /// </summary>
        public int bankID;

        /// <summary>
        /// Unity用
        /// </summary>
        public AudioClip clip;

        /// <summary>
        /// SE名
        /// </summary>
        public string name;

        // 初期化
        public void Initialize()
        {
            // A bank ID of 0 means the effect is not loaded. ClearSe skips entries with this
            // value.
            bankID = 0;
            clip = null;
            name = string.Empty;
        }
    }

    // バンク内のSE情報
    public SeInfo[] seInfo;

    /// <summary>
    /// サウンドデータのファイル情報を格納するクラス
    /// </summary>
    public AssetAccessor m_Accessor;    // SEのアセットバンドルに対するアクセサ

    /// <summary>
    /// サウンドデータのファイル情報を格納する構造体
    /// </summary>
    public FileBytePtr m_BytePtr;

    // SEハンドリング用クラスのアドレス
    public SeMessageCommand m_MesCommand;

    /// <summary>
    /// ロード済みの場合はTRUE
    /// </summary>
    public bool seLoaded;

    /// <summary>
    /// データを取得するファイル名（拡張子なし）
    /// </summary>
    public string packFileName;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        m_Accessor = null;
        // Each bank gets a new command object. Calling Initialize again throws away any messages
        // still queued.
        m_MesCommand = new SeMessageCommand();
        m_MesCommand.Init();

        seLoaded = false;
        packFileName = string.Empty;
    }

    /// <summary>
    /// セット済みのSEをDSPやメモリ上から開放して再設定できるように
    /// </summary>
    public void ClearSe()
    {
        // seInfo must not be null here. After this call it is null, so a second ClearSe without
        // reloading throws.
        for (int i = 0; i < seInfo.Length; i++)
        {
            if (seInfo[i].bankID != 0)
            {
                dq_sound.soundSystem.ClearBank(seInfo[i].bankID);
            }
        }

        seInfo = null;

        seLoaded = false;
        packFileName = string.Empty;
    }
}
