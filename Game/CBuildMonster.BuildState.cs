public partial class CBuildMonster
{
    /// <summary>
    /// Build phases for Step. Init sets INIT, and Step moves through LOAD_CHAGOS/BUILD_CHAGOS (when
    /// present), then LOAD/BUILD once per roster entry, until it reaches DONE.
    /// </summary>
    public enum BUILD_STAT
    {
        NODATA,
        INIT,
        LOAD,
        BUILD,
        LOAD_CHAGOS,
        BUILD_CHAGOS,
        DONE
    }

    private int chr_num;
    private int chr_cnt;
    private int origin_num;
    private int cpy_num;
    private int chk_addr_num;
    private int chk_party_num;
    private float chk_party_width;
    public CBuildMonster.BUILD_STAT stat;
    private mgCStack stack = new mgCStack();

    /// <summary>
    /// Monster roster filled by Load. chr_num is the number of entries ChooseSide returned, and
    /// chr_cnt indexes the entry Step is loading or building.
    /// </summary>
    private BTL_CHARA_INFO[] chr_inf = new BTL_CHARA_INFO[32];

    /// <summary>
    /// Origin slots (6) hold the first build for each character file. Later builds sharing that
    /// file go into the 32 copy slots below.
    /// </summary>
    private int[] origin_unit_id = new int[6];
    private CCharacter2[] origin_chr = new CCharacter2[6];
    private CCharacter2[] origin_blur = new CCharacter2[6];
    private bool[] origin_used = new bool[6];
    private BytePtr[] origin_addr = new BytePtr[6];

    private int[] cpy_unit_id = new int[32];
    private CCharacter2[] cpy_chr = new CCharacter2[32];
    private CCharacter2[] cpy_blur = new CCharacter2[32];
    private bool[] cpy_used = new bool[32];
    private BytePtr[] cpy_addr = new BytePtr[32];

    /// <summary>
    /// Memory-check slots that BeginMemoryCheck resets and EndMemoryCheck frees.
    /// </summary>
    private int[] chk_unit_id = new int[32];
    private BytePtr[] chk_addr = new BytePtr[32];
}
