using UnityEngine;

/// <summary>
/// マップID定義
/// </summary>
public static class mapid
{
    //View
    public const int MAPID_FOELD        =  27;
    /// <summary>
    /// Holds the same value, 27, as the constant on the line above, so the two names are
    /// interchangeable wherever a map ID is compared.
    /// </summary>
    public const int MAPID_FIELD        =  27;
    public const int MAPID_WM           = 377;     // ワールドマップ
    public const int MAPID_TAKA_FIELD   = 407;     // 終盤のフィールドマップ

    // 城
    public const int MAPID_M01          =   1;   //王城1F
    /// <summary>
    /// Suffix numbers are not offsets from the base: this I02 variant is 10 while the base is 1,
    /// and I10 below is 208, so a variant ID cannot be computed from its base.
    /// </summary>
    public const int MAPID_M01I02       =  10;   //王城2之間
    public const int MAPID_M01I03       =  11;   //王城3F
    public const int MAPID_M01I05       =  13;   //王城5
    public const int MAPID_M01I07       =  15;   //王城7F
    public const int MAPID_M01I10       = 208;   //王城10F

    // 街
    public const int MAPID_M02          =  25;   //トロデーン街
    public const int MAPID_M02I01       =  32;   //トロデ街1
    public const int MAPID_M02I06       = 209;   //トロデ住6

    // 教会
    public const int MAPID_M03          =  26;   //トロデ教会

    //風車
    public const int MAPID_M03I06       = 210;   //トロデ風車

    // 北の城壁
    public const int MAPID_M04          =  58;   //トロデ北の城壁　地下1F 
    /// <summary>
    /// Within this group the values do not follow the suffix order either: I04 is 121, but I06 is
    /// 112 and I09 is 120.
    /// </summary>
    public const int MAPID_M04I04       = 121;   //トロデ北の城壁　地下2F 
    public const int MAPID_M04I06       = 112;   //トロデ北の城壁　２Ｆ    
    public const int MAPID_M04I09       = 120;   //トロデ北の城壁　架け橋 
    public const int MAPID_M04I16       = 173;   //見張り塔      ▼激鉄

    // 牢獄エリア
    public const int MAPID_M05          = 140;   //トロデ牢獄正面
    public const int MAPID_M05I01       = 141;   //トロデ牢獄１Ｆ  
    public const int MAPID_M05I02       = 142;   //トロデ牢獄２Ｆ  
    public const int MAPID_M05I03       = 143;   //地下牢守番所    
    public const int MAPID_M05I04       = 144;   //地下牢１Ｆ      
    /// <summary>
    /// This group spans 126 to 211 in no fixed order, and this value (128) and I08 (126) both sit
    /// below the group base of 140.
    /// </summary>
    public const int MAPID_M05I05       = 128;   //地下牢１Ｆ南    ★ダミー
    public const int MAPID_M05I06       = 145;   //地下牢Ｂ１Ｆ    
    public const int MAPID_M05I07       = 146;   //地下牢Ｂ２Ｆ    
    public const int MAPID_M05I08       = 126;   //地下牢Ｂ３Ｆ    ★未使用
    /// <summary>
    /// I08 and I10 carry the same floor label yet hold different values, 126 and 148, so the label
    /// comment alone does not identify a map.
    /// </summary>
    public const int MAPID_M05I10       = 148;   //地下牢Ｂ３Ｆ    
    public const int MAPID_M05I11       = 149;   //地下牢Ｂ４Ｆ    
    public const int MAPID_M05I12       = 150;   //地下牢Ｂ５Ｆ    
    public const int MAPID_M05I13       = 211;   //地下牢Ｂ２Ｆ    

    //話し合いの場
    public const int MAPID_M06          =  54;   //話し合いの場

    //塔
    public const int MAPID_M07          =  60;   //占いの館

    //大聖堂
    public const int MAPID_M08          = 207;   //大聖堂
    public const int MAPID_M08I02       = 228;   //大聖堂地下

    //クセルク
    public const int MAPID_M09          = 218;   //クセルクの街（２Ｆ）
    public const int MAPID_M09I01       = 240;   //クセルクの街（１Ｆ）
    public const int MAPID_M09I07       = 241;   //クセルク宿屋（待合室）
    public const int MAPID_M09I08       = 242;   //クセルク宿屋（相談室）

    //神の岩
    public const int MAPID_M10          = 287;
    public const int MAPID_M10I01       = 283;

    //ラグサット
    public const int MAPID_M11          = 420;
    /// <summary>
    /// The group base MAPID_M11 is 420, while its variants fall between 303 and 379, so a range
    /// check built around the base number cannot test membership in this group.
    /// </summary>
    public const int MAPID_M11I01       = 321;   //ラグサット
    public const int MAPID_M11I02       = 379;
    public const int MAPID_M11I03       = 303;
    public const int MAPID_M11I04       = 322;
    public const int MAPID_M11I05       = 323;
    // 街
    public const int MAPID_M12          = 294;   // ボルドレー街
    /// <summary>
    /// All three constants of this group carry the same label comment but are distinct IDs: 294,
    /// 333 and 334.
    /// </summary>
    public const int MAPID_M12I04       = 333;   // ボルドレー街
    public const int MAPID_M12I05       = 334;   // ボルドレー街

    // 楽園
    public const int MAPID_C01          = 119;   //天界の楽園１Ｆ 
    public const int MAPID_C01I06       = 125;   //天界の楽園６Ｆ 

    //魔界
    public const int MAPID_C02          =  57;   //北の祭壇１Ｆ    
    public const int MAPID_C02I01       =  74;   //北の祭壇２Ｆ    
    public const int MAPID_C02I02       =  89;   //北の祭壇３Ｆ    
    public const int MAPID_C02I05       =  80;   //北の祭壇Ｂ３Ｆ  
    public const int MAPID_C02I06       =  81;   //北の祭壇Ｂ２Ｆ  
    public const int MAPID_C02I12       = 130;   //北の祭壇南棟Ｂ１Ｆ
    public const int MAPID_C02I13       = 212;   //頂上

    //世界の狭間
    public const int MAPID_C03          = 178;   //世界の狭間
    /// <summary>
    /// The variants here are scattered between 179 and 217 and are not ordered by suffix; for
    /// example I08 is 195 while I09 is 190.
    /// </summary>
    public const int MAPID_C03I01       = 202;   //地底への入り口処理
    public const int MAPID_C03I02       = 179;   //神の岩
    public const int MAPID_C03I04       = 203;
    public const int MAPID_C03I05       = 206;
    public const int MAPID_C03I06       = 197;
    public const int MAPID_C03I07       = 204;
    public const int MAPID_C03I08       = 195;
    public const int MAPID_C03I09       = 190;
    public const int MAPID_C03I10       = 196;
    public const int MAPID_C03I11       = 194;
    public const int MAPID_C03I13       = 217;
    public const int MAPID_C03I17       = 198;   //エンディング用

    //祠の塔
    public const int MAPID_C04          = 163;   //祠の塔
    public const int MAPID_C04I01       = 164;   //祠の塔頂上

    public const int MAPID_C05          = 137;   //時の祠
    /// <summary>
    /// Shares its label comment with MAPID_C05 but is a separate ID: 425 against 137.
    /// </summary>
    public const int MAPID_C05I01       = 425;   //時の祠

    // 修道院
    public const int MAPID_X01          = 166;   //アスカンタ修道院1F
    public const int MAPID_X01E01       = 297;           //アスカンタ修道院　イベント表示用

    //ドニの塔
    public const int MAPID_X02          =  56;   //ドニの塔１Ｆ    
    public const int MAPID_X02I01       =  53;   //ドニの塔５Ｆ    
    public const int MAPID_X02I03       =  55;   //ドニの塔７Ｆ    
    public const int MAPID_X02I07       =  68;   //ドニの塔１２Ｆ  

	// 地下水道
    public const int MAPID_X03          = 172;   // 地下水道
    public const int MAPID_X03I01       = 191;
    public const int MAPID_X03I05       = 201;   // 地下水道（最深分岐）エンディング

    public const int MAPID_X04          = 296;   // 武闘大会場
    public const int MAPID_X04I01       = 328;   // 武闘大会場イベント

    public const int MAPID_X05          = 376;   // 巨館
    public const int MAPID_X05I01       = 329;   // 巨館紀元イベント
    /// <summary>
    /// Variants in this group range from 329 to 445, on both sides of the group base 376.
    /// </summary>
    public const int MAPID_X05I02       = 435;   // 地底書庫跡
    public const int MAPID_X05I09       = 375;   // ダンカンハット
    public const int MAPID_X05I10       = 445;   // 機械変形アクション
    public const int MAPID_X05I11       = 396;   // 巨館地下２Ｆ

    public const int MAPID_X06          = 400;   // 巨館紀元地下ダンジョン

    //ゼシカ
    public const int MAPID_S01          =  49;   //ポルトリンク
    public const int MAPID_S01I01       =  48;   //ポルトリンク
    public const int MAPID_S02          =  61;   //レヌール城
    public const int MAPID_S02I01       =  88;   //レヌール城テラス       ▼激鉄
    public const int MAPID_S02I02       =  83;   //レヌール城聖堂         ▼激鉄
    public const int MAPID_S03          =  75;   //レヌール城下町
    public const int MAPID_S04          =  99;   //ホミン村
    public const int MAPID_S05          =  90;   //パルミド
    public const int MAPID_S05I01       =  78;   //パルミド武器防具屋         ▼激鉄
    public const int MAPID_S07I01       = 160;   //ホミン村北西の妙な家
    public const int MAPID_S08          = 159;   //ラヌール街道
    public const int MAPID_S08I01       = 157;   //幻の洞窟
    public const int MAPID_S09          = 162;   //ラヌール街道水路
    public const int MAPID_S11          =  35;   //リーザス港
    public const int MAPID_S13          = 153;   //修行者の森                 ▼激鉄
    public const int MAPID_S13I01       = 103;   //最終ダンジョン捜索中イベント       ★ほこらへ行くマップ
    public const int MAPID_S13I02       = 213;   //最終ダンジョンバリケード           ★バリケードとライポリンイベント
    public const int MAPID_S14          = 271;   //メダル王の城
    public const int MAPID_S14I01       = 286;   //メダル王の城テラス
    public const int MAPID_S16          = 295;   //クラクラ橋
    public const int MAPID_S16I01       = 299;   //クラクラ橋イベント
    public const int MAPID_S18I01       =  93;   //友好の関門場
    public const int MAPID_S19          = 262;   //ゼシカの故郷カジノ
    public const int MAPID_S22          = 288;   //マイエラ行き船
    public const int MAPID_S23          = 282;   //マイエラ
    public const int MAPID_S24          = 184;   //ボルドレー
    public const int MAPID_S25I01       = 156;   //海底神殿内部
    /// <summary>
    /// These four variants hold 273, 274, 275 and then 270, so a loop counting up from 273 would
    /// not cover them all.
    /// </summary>
    public const int MAPID_S28I01       = 273;   //船着き場：転送用
    public const int MAPID_S29I01       = 274;
    public const int MAPID_S30I01       = 275;
    public const int MAPID_S31I01       = 270;
    public const int MAPID_S35          = 409;   // 旧港
    public const int MAPID_S36          = 408;   // 灯台（死海）
    public const int MAPID_S38I01       = 247;   // 暗黒神殿内部１Ｆ　　▼アルゴの渓谷
    public const int MAPID_S38I02       = 248;   // 暗黒神殿内部　討伐後▼アルゴの渓谷
    public const int MAPID_S40          = 421;   // 聖域ゲルダラーカ
    public const int MAPID_S41          = 439;   // ユグノア城
    public const int MAPID_S42          = 422;   // アルミハ
    public const int MAPID_S43          = 423;   // デハン
    public const int MAPID_S50I01       = 174;   // デルカコスタ南海岸　▼はやぶさの剣イベント
    public const int MAPID_S50I02       = 175;   // アスカンタ：橋イベント

    //過去世
    public const int MAPID_E01          =   8;   //リーザスの丘

    //渓谷
    public const int MAPID_D01          =   5;   //善人草
    /// <summary>
    /// One of the few contiguous runs: the base is 95, and its two variants follow as 96 and 97.
    /// </summary>
    public const int MAPID_D02          =  95;   //霧の塔
    public const int MAPID_D02I01       =  96;
    public const int MAPID_D02I02       =  97;
    public const int MAPID_D03          = 124;   //聖域

    //天魔の塔
    public const int MAPID_D04          = 161;   //天魔の塔
    public const int MAPID_D04I01       = 182;   //頂上への脱出イベント

    //導びきの祠
    public const int MAPID_D05          =  59;   //導きの祠
    public const int MAPID_D05I01       =  73;   //祠地下

    //隔世の扉
    public const int MAPID_D06          = 154;   //隔世の扉

    //ハーディー
    public const int MAPID_D07          = 258;   //地底火山
    public const int MAPID_D07I01       = 259;   //地底火山深部
    public const int MAPID_D08          = 239;   //神の微笑

    //山の民
    public const int MAPID_D09          = 131;   //山の民の隠れ里　▼激鉄

    //ゴルド
    public const int MAPID_D10I01       = 250;   //ゲルダ城兵舎
    public const int MAPID_D10I02       = 251;   //ゲルダ城イベント
    public const int MAPID_D10I03       = 252;   //ゲルダ城内部
    public const int MAPID_D10I04       = 253;   //ゲルダ城謁見の間

    // クエン王
    public const int MAPID_D11I01       = 430;   // オディロ院
    /// <summary>
    /// The first variant, 430, lies above the next three (397, 418, 419).
    /// </summary>
    public const int MAPID_D11I02       = 397;   // オディロ院イベント
    public const int MAPID_D11I03       = 418;   // オディロ院イベント
    public const int MAPID_D11I04       = 419;   // オディロ院イベント

    // リーザス城
    public const int MAPID_D12          = 431;   // リーザス城内部
    /// <summary>
    /// This variant is 432, one above the base 431, while I02 drops to 404.
    /// </summary>
    public const int MAPID_D12I01       = 432;   // リーザス城内部
    public const int MAPID_D12I02       = 404;   // リーザス城謁見の間

    //魔女
    public const int MAPID_T01          =  31;   //船着場

    //騎兵隊
    public const int MAPID_T02          = 290;   //ポルトリンク行き定期船

    //鎮魂の聖堂
    public const int MAPID_T03          = 219;   //鎮魂の聖堂

    //サザンビーク
    public const int MAPID_T04          = 327;   // 港町
    /// <summary>
    /// The five variants run contiguously from 305 to 309, all below the group base of 327.
    /// </summary>
    public const int MAPID_T04I01       = 305;   // 宿
    public const int MAPID_T04I02       = 306;   // 宿
    public const int MAPID_T04I03       = 307;   // 宿
    public const int MAPID_T04I04       = 308;   // 宿
    public const int MAPID_T04I05       = 309;   // 宿

    //ダンカン
    public const int MAPID_R01          = 298;       // セバスの部屋

    // エルトリオ
    public const int MAPID_R02I01       = 169;       // トロデ城地下

    // 偽
    public const int ARASUJI_ID         = (10000);

    // フィールド
    public const int MAPID_F_A          =   0;
    /// <summary>
    /// The field series counts up by one from F_A at 0 to F_T at 19, so each value is its letter's
    /// alphabet position minus one; F_E, for example, is 4. F_B, F_F, F_I, F_K, F_L, F_N and F_P
    /// equal MAPID_M01, D01, E01, M01I02, M01I03, M01I05 and M01I07. C# therefore rejects a switch
    /// that lists any such pair as separate cases.
    /// </summary>
    public const int MAPID_F_B          =   1;
    public const int MAPID_F_C          =   2;
    public const int MAPID_F_D          =   3;
    public const int MAPID_F_E          =   4;
    public const int MAPID_F_F          =   5;
    public const int MAPID_F_G          =   6;
    public const int MAPID_F_H          =   7;
    public const int MAPID_F_I          =   8;
    public const int MAPID_F_J          =   9;
    public const int MAPID_F_K          =  10;
    public const int MAPID_F_L          =  11;
    public const int MAPID_F_M          =  12;
    public const int MAPID_F_N          =  13;
    public const int MAPID_F_O          =  14;
    public const int MAPID_F_P          =  15;
    public const int MAPID_F_Q          =  16;
    public const int MAPID_F_R          =  17;
    public const int MAPID_F_S          =  18;
    public const int MAPID_F_T          =  19;
}
