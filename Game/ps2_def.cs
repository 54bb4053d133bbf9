/// <summary>
/// Environment constants: data-folder path strings, a frame count of 59.94 with its rounded integer
/// 60, a 448-line screen height in int and float form, and three camera-follow vertical offsets.
/// </summary>
public static class ps2_def
{
    //	DQ8ゲームデータのフォルダ
    /* 空の場合は .\bin_ext がカレントディレクトリ、
    / 末尾に / が必要パス区切りは / のみ
    / external ディレクトリにもあります
    */
    public const string HOST_CURRENT_DIR = "U:/DQ8_/data/data_eu/";
    public const string DQ8_GAMEDATADIR = "bin_ext/";
    public const string HOST_MOVIE_DATA_PATH = "host0:U:\\DQ8_\\movie\\mvi\\";

    public const float  CORRECT_FRAMECNT = 59.94f;
    public const float  CORRECT_FRAMECNT_I = 60;

    public const int DEF_SCREEN_HEGIHT = 448;
    public const float DEF_SCREEN_HEGIHTF = 448.0f;

    public const float CAMERA_FOLLOW_YOFS_DEFAULT = 30;
    public const float CAMERA_FOLLOW_YOFS_TOPO = 10;
    public const float CAMERA_FOLLOW_YOFS_TOPO2 = 5;
}
