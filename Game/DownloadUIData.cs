/*
 * Holds the download screen's fixed texts as one string array per language. Every array uses the
 * same order, so one position picks the same message in any language. Positions 0 to 9 are the
 * checking, download prompt, progress, result and error messages. Positions 10 to 12 are the Yes,
 * No and OK button captions, and 13 is the progress bar label. iDownloadUI casts its
 * eMES_TABLE_INDEX values to int to index these arrays.
 */
using System;
public static class DownloadUIData
{
	public static readonly global::System.String[] msgJapanese = { "データを\u3000チェックしています。\n\nしばらくお待ちください。", "アプリの起動に\u3000必要なデータを\nダウンロードします。\n\nデータのダウンロードには\n約1.7GB以上の\u3000空き容量が必要です。\n\nまた\u3000ダウンロードする際は\nWi-Fi回線のご利用を\u3000強くお勧めします。\n\nダウンロードを\u3000開始しますか？", "データを\nダウンロードしています。\nしばらく\u3000お待ちください。", "データのダウンロードが\n正常に\u3000完了しました。", "データを\u3000正常に\nダウンロードできませんでした。\n\nリトライしますか？", "ネットワークに接続できません。\n電波状況や制限設定を確認の上\n時間を置いて再度お試しください。\n\nリトライしますか？", "ダウンロードに\u3000必要な容量が\n不足しています。\n\n約1.7GB以上の\n空き容量を\u3000確保してください。", "内部ストレージ\u3000もしくは\nSDカードを\u3000認識できません。\n\n設定を確認の上\u3000再度お試しください。", "SDカードに\u3000データを書き込めません。\nSDカードの設定を\u3000ご確認ください。\n\nアプリを終了します。", "ダウンロードに\u3000必要な容量が\n不足しています。\n\n約1.7GB以上の\n空き容量を\u3000確保してください。", "はい", "いいえ", "OK", "Now Loading…" };

	/// <summary>
	/// Line breaks are written into each entry rather than left to the window. Every array must
	/// keep all 14 entries, because indexing with NOWLOADING (13) on a shorter array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static readonly global::System.String[] msgEnglish = { "Checking data...\n\nPlease wait.", "Data necessary to run the application\nwill be downloaded.\n\nAround 1.7 GB of free space is required.\n\nA Wi-Fi connection is strongly recommended\nfor this download.\n\nBegin download?", "Downloading data...\n\nPlease wait.", "Data downloaded successfully.", "Download failed.\n\nRetry?", "Unable to connect to the\nnetwork. Please check your\nsignal and try again.\n\nRetry?", "Insufficient free space.\n\n\nAround 1.7 GB of space\nis required.", "No internal storage or\nSD card detected.\n\nPlease check your settings\nand try again.", "Unable to write data to SD card.\nPlease check your SD card settings.\n\nClosing application...", "Insufficient free space.\n\n\nAround 1.7 GB of space\nis required.", "Yes", "No", "OK", "Now Loading…" };

	/// <summary>
	/// This array keeps the same 14-entry order. Entry 13 is a translated loading label, whereas
	/// the other five arrays keep "Now Loading…" in English.
	/// </summary>
	public static readonly global::System.String[] msgFrench = { "Vérification des données en cours...\n\nVeuillez patienter.", "Les données nécessaires pour démarrer\nl'application vont être téléchargées.\n\nEnviron 1,7 Go d’espace libre est nécessaire.\n\nUne connexion Wi-Fi est vivement recommandée\npour ce téléchargement.\n\nCommencer le téléchargement?", "Téléchargement des données en cours...\n\nVeuillez patienter.", "Téléchargement des données réussi.", "Le téléchargement a échoué.\n\nRéessayer?", "Connexion au réseau impossible\nVeuillez vérifier votre signal et réessayer\n\nRéessayer?", "Espace libre insuffisant.\n\n\nEnviron 1,7 Go d’espace libre\nest nécessaire.", "Aucun support de stockage ou\ncarte SD détecté.\n\nVeuillez vérifier vos paramètres\net réessayer.", "Impossible d’écrire des données sur la carte SD.\nVeuillez vérifier vos paramètres de carte SD.\n\nFermeture de l’application en cours…", "Espace libre insuffisant.\n\n\nEnviron 1,7 Go d’espace\nlibre est nécessaire.", "Oui", "Non", "OK", "Chargement en cours..." };

	/// <summary>
	/// Digits and Latin letters are full-width (１．７ＧＢ, Ｗｉ－Ｆｉ). The OK caption and the loading label
	/// stay in English.
	/// </summary>
	public static readonly global::System.String[] msgSimplifiedChinese = { "正在检查数据。\n\n请稍候。", "下载启动应用\n所需的数据。\n\n下载数据需要\n１．７ＧＢ以上的可用空间。\n\n下载时\n推荐使用Ｗｉ－Ｆｉ网络。\n\n请问是否要开始下载？", "正在\n下载数据。\n请稍候。", "已完成\n数据下载。", "未能完成\n数据下载。\n\n要重试吗？", "无法连接到网络。\n在确认信号与设定情况后，\n请稍等片刻再尝试连接。\n\n要重试吗？", "下载数据\n所需空间不足。\n\n请确保留有\n１．７ＧＢ以上的可用空间。", "无法识别\n内存或ＳＤ卡。\n\n请确认设定情况后再次尝试。", "无法将数据写入ＳＤ卡。\n请确认ＳＤ卡的设定。\n\n应用结束。", "下载数据\n所需空间不足。\n\n请确保留有\n１．７ＧＢ以上的可用空间。", "是", "否", "OK", "Now Loading…" };

	/// <summary>
	/// Each entry matches the simplified Chinese entry at the same position, written in traditional
	/// characters.
	/// </summary>
	public static readonly global::System.String[] msgTraditionalChinese = { "正在檢查數據。\n\n請稍候。", "下載啟動應用\n所需的數據。\n\n下載數據需要\n１．７ＧＢ以上的可用空間。\n\n下載時\n推薦使用Ｗｉ－Ｆｉ網路。\n\n請問是否要開始下載？", "正在\n下載數據。\n請稍候。", "已完成\n數據下載。", "未能完成\n數據下載。\n\n要重試嗎？", "無法連接到網路。\n在確認信號與設定情況後，\n請稍等片刻再嘗試連接。\n\n要重試嗎？", "下載數據\n所需空間不足。\n\n請確保留有\n１．７ＧＢ以上的可用空間。", "無法識別\n記憶體或ＳＤ卡。\n\n請確認設定情況後再次嘗試。", "無法將數據寫入ＳＤ卡。\n請確認ＳＤ卡的設定。\n\n應用結束。", "下載數據\n所需空間不足。\n\n請確保留有\n１．７ＧＢ以上的可用空間。", "是", "否", "OK", "Now Loading…" };

	/// <summary>
	/// Entry 9 writes "1.7GB" without the space used in entry 6. The two space-shortage messages
	/// therefore differ by one character.
	/// </summary>
	public static readonly global::System.String[] msgKorean = { "데이터를 확인하고 있습니다.\n\n잠시만 기다려 주십시오.", "앱을 기동하는데 필요한 데이터를\n다운로드합니다.\n\n데이터를 다운로드하려면\n약 1.7 GB 이상의 빈 공간이 필요합니다.\n\n다운로드를 하시려면\nWi-Fi 회선을 사용하시기를 권장합니다.\n\n다운로드를 시작하시겠습니까?", "데이터를\n다운로드하고 있습니다.\n잠시만 기다려 주십시오.", "데이터 다운로드가\n정상적으로 완료되었습니다.", "데이터가 정상적으로\n다운로드 되지 않았습니다.\n\n다시 시도하시겠습니까?", "네트워크에 접속할 수 없습니다.\n전파 상태나 제한 설정을 확인하신 후\n잠시 후에 다시 시도해 주십시오.\n\n다시 시도하시겠습니까?", "다운로드에 필요한 용량이\n부족합니다.\n\n약 1.7 GB 이상의\n빈 공간을 확보하십시오.", "내부 저장 장치 또는\nSD카드를 인식할 수 없습니다.\n\n설정을 확인하시고 다시 시도해 주십시오.", "SD카드에 데이터를 저장할 수 없습니다.\nSD카드의 설정을 확인하십시오.\n\n앱을 종료합니다.", "다운로드에 필요한 용량이\n부족합니다.\n\n약 1.7GB 이상의\n빈 공간을 확보하십시오.", "예", "아니요", "OK", "Now Loading…" };
}
