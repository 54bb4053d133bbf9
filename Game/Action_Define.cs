/*
 * Declares two enums of action identifiers: ACTION_EFFECT_E for the kind of effect an action
 * applies, and ACTION_DAMAGE_E for action power constants. Neither enum sets explicit values on
 * its main members, so each takes its position in the list, starting at 0. COUNT_C closes each
 * list and so equals the number of members before it. Warning 0414 is switched off for the span of
 * both declarations and restored at the end.
 */
#pragma warning disable 0414
/// <summary>
/// アクションエフェクトID
/// </summary>
public enum ACTION_EFFECT_E
{
    /// <summary>
    /// Value 0; for example, DAMAGE is 1 and KAIFUKU is 2.
    /// </summary>
    NULL,                   //	:ヌル〜
    DAMAGE,                 //	:ダメージ
    KAIFUKU,                //	:回復
    SOKUSHI,                //	:即死
    FUKKATSU,               //	:復活
    MP_ADD,                 //	:魔法力加算
    MP_SUB,                 //	:魔法力減算
    ST_CLR,                 //	:状態異常解除
    ASTORON,
    MAHI,                   //	:マヒ
    NEMURI,                 //	:ねむり
    MANUSA,                 //	:まぬ〜さ
    BAIKIRUTO,              //	:バイキルト
    FUBAHA,                 //	:ふばは
    MAHOKANTA,
    MAHOSUTE,
    MOSYASU,
    TAMEKEI,                //	:ためけい
    MAHOTON,
    DORAGORAM,
    KONRAN,                 //	:混乱
    PATH_1,
    DOKU,                   //	:どく
    MOUDOKU,
    DEFENCE_UP,             //	:守備力アップ
    AGILITY_UP,             //	:素早さアップ
    HANETOBASI,
    KOORITSUKI,             //	:こおりづき
    MABUSIIHIKARI,
    WOOLGUARD,              //	:もこもこガード
    MAHOTAN,
    MAHOKITE,
    OIKAZE,
    HENSHIN,
    MIKAWASHIKYAKU,
    SEIREINOUTA,
    ODORIFUUJI,
    KUSUGURINOKEI,
    MAGIC_BARRIER,
    DOKU_KAIJYO,            //	:どく解除
    MAHI_KAIJYO,            //	:マヒ解除
    NEMURI_KAIJYO,
    MAHI_NEMURI_KAIJYO,
    TENSION_SAGE,
    DEFENCE_DOWN,           //	:守備力ダウン
    AGILITY_DOWN,           //	:素早さダウン
    BUKIMI_HIKARI,
    MAHOAGERU,
    MAHOTORA,
    DODESUGATEN,
    DIVINE_SPELL,
    HANKIRUTO,
    CHANGE_FOOL,
    DOUSHU_NAKAMA_YOBI,
    ISHU_NAKAMA_YOBI,
    PARAMETER_HENKA,        //	:パラメータ変化
    TENSION_AGE,
    ITETSUKU_HADOU,
    BASIRURA,
    SUNAKEMURI,
    MIGAWARI,
    TENCHI_KAMAE,
    PESUKATORE,             //	:ペスカトーレ
    ICE_SHIELD,
    FIRE_SHIELD,
    GUARD,
    ZENKAIFUKU,
    KONRAN_KAIJO,
    DARK_SONG,
    STEAL,                  //	:盗む
    /// <summary>
    /// Equals 70, the count of effects from NULL through STEAL (STEAL is 69); a member inserted
    /// above this line raises it and renumbers everything after the insertion point.
    /// </summary>
    COUNT_C,
    // Names the AI and the action data use for two of the effects above.
    NONE = NULL,
    /// <summary>
    /// Explicit alias with the same value as DOKU_KAIJYO (39), so COUNT_C is not shifted; with two
    /// names on one value, ToString may return either name.
    /// </summary>
    DOKU_KAIJO = DOKU_KAIJYO,
}
/// <summary>
/// アクション攻撃力定数
/// </summary>
public enum ACTION_DAMAGE_E
{
    /// <summary>
    /// Value 0; each following constant is its position in the list, for example MERA 1 and MERAMI
    /// 2.
    /// </summary>
    NONE,
    MERA,
    MERAMI,
    MERAZOMA,
    GIRA,
    BEGIRAMA,
    BEGIRAGON,
    IO,
    IORA,
    IONAZUN,
    BAGI,
    BAGIMA,
    BAGICROSS,
    HYADO,
    HYADARUKO,
    MAHYADO,
    RAIDEIN,
    GIGADEIN,
    HOIMI,
    BEHOIMI,
    BEHOMA,
    BEHOMARA,
    BEHOMAZUN,
    YAKUSOU,
    SEISUI,
    KASHIKOSA_TANE,
    CHIKARA_TANE,
    SUBAYASA_TANE,
    MAMORI_TANE,
    INOCHI_KINOMI,
    FUSHIGI_KINOMI,
    GIGA_SLASH,
    HI_BREATH,
    KAEN_BREATH,
    HAGESSII_HONOO,
    SHAKUNETSU,
    TSUMETAI_BREATH,
    KOORI_BREATH,
    KOGOERU_BREATH,
    KAGAYAKU_BREATH,
    JIGOSPARK,
    ISHI_TSUBUTE,
    GANSEKI_OTOSHI,
    GRANDCROSS,
    BIGBANG,
    SHINE_SQALL,
    BURNING_BIRD,
    GIGATHROW,
    SHINING_BOW,
    SHUKUFUKU_STAFF,        //	:祝福の杖
    SEXY_BEAM,              //	:ｾｸｼｰﾋﾞｰﾑ
    PINK_TYPHOON,           //	:ﾋﾟﾝｸﾀｲﾌｰﾝ
    HASTLE_DANCE,
    MEISOU,                 //	:瞑想
    INAZUMA,                //	:ｲﾅｽﾞﾏｪ
    OTAKEBI2,               //	:ｵﾀｹﾍﾞﾋﾞ
    JIGO_FLUSH,
    MADANTE2,
    NEEDLE_SHOT,
    ABS10ATACCK,
    ABS60ATACCK,
    NOMI_KAIFUKU,
    RUIKANI,
    RUKANAN,
    SUKARA,
    SUKURUTO,
    PIORIMU,
    BOMIOSU,
    DEL_HP_AUTORECOVER,     //	:HP自動回復（減）
    DEL_HP_AUTORECOVER2,    //	:HP自動回復2（減）
    DEL_MP_AUTORECOVER,     //	:MP自動回復（減）
    GIGADEIN_HIGH,          //	:ギガデイン強
    /// <summary>
    /// Shares a name with ACTION_EFFECT_E.MAHOAGERU, but the two belong to different enums, have
    /// unrelated values and need a cast to compare.
    /// </summary>
    MAHOAGERU,
    GRANDCROSS_HIGH,
    JIGOSPARK_HIGH,         //	:ジゴスパーク強
    GIGASLUSH_HIGH,         //	:ギガスラッシュ強
    BIGBANG_HIGH,
    GIGATHROW_HIGH,         //	:ギガスロー強
    FUSHIGI_ODORI1,         //	:不思議な踊り
    FUSHIGI_ODORI12,
    FUSHIGI_ODORI13,
    HP_AUTORECOVER,         //	:HP自動回復（増）
    HP_AUTORECOVER2,        //	:HP自動回復（増）
    MP_AUTORECOVER,         //	:MP自動回復（増）
    MIWAKU_MANAZASHI,       //	:魅惑の眼差し
    TENSHI_MANAZASHI,       //	:天使の眼差し
    HINIKU_WARAI,           //	:ヒニク笑い
    KAMAITACHI,             //	:カマイタチ
    SHINKUHA,               //	:真空刃
    MADANTE,
    MADANTE_HIGH,
    BAKURETSUKEN,           //	:爆裂拳
    SPECIAL_PARAMETER_HENKA,//	:特殊パラメータ変化
    SIGN_ATTACK,
    BIRD_CUTTER,            //	:バードカッター
    JIBASHIRI,              //	:地走り
    BEAM,                   //	:ビーム
    HANE_RAIN,              //	:羽レイン
    TATAKITSUKE,            //	:叩き付け
    KAMIGAMI_IKARI,
    KOORI_OTOSHI,           //	:氷落とし
    INSEKI_OTOSHI,          //	:隕石落とし
    KIMERA_BREATH,          //	:キメラブレス
    OSSAN_YOBI,
    HITSUJI_YOBI,
    KEIRON_BOW,
    YAKUSOU_HIGH,
    YAKUSOU_SUPER,
    IYASHI_SOU,             //	:癒し草
    KITSUKE_SOU,            //	:気付け草
    DOKUKESHI_HIGH,
    DKUKESHI_SUPER,
    TSUKI_MEGUMI,           //	:月めぐみ
    AMORU_WATER,            //	:アモルの水
    MAHOU_SEISUI,           //	:魔法の聖水
    INORI_RING,             //	:祈りの指輪
    ALL_WHIP_ATTACK,        //	:全体攻撃
    MADANTE_S,
    MADANTE_M,
    MADANTE_L,
    KURASUMADANTE,
    POISON_HIGH_DAMAGE,     // 猛毒(高ダメージ付き)
    GIGA_BREAK,             // ギガブレイク
    TERA_BREAK,             // テラブレイク
    /// <summary>
    /// Equals 124, the count of constants from NONE through TERA_BREAK (TERA_BREAK is 123); append
    /// new constants just above it so that existing values keep their meaning.
    /// </summary>
    COUNT_C,                //	:アクション数定数
}
#pragma warning restore 0414
