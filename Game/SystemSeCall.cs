using UnityEngine;

// Token: 0x0200044D RID: 1101
public class SystemSeCall
{
    // Token: 0x06002170 RID: 8560 RVA: 0x0009C618 File Offset: 0x0009AA18
    public static void Play(SystemSeCall.SystemSeId id)
    {
        // The enum value is passed as the sound number on the system sound bank, so enum values
        // must match the bank's numbering: the explicit 30 on SY_ALCHEMY_FINISH skips 27 to 29,
        // and DUMMY passes -1.
        snd_mngr.sndSePlay(dq_sound.SystemSND_ID, (int)id, 0);
    }

    // Token: 0x02000451 RID: 1105
    public enum SystemSeId
    {
        // Token: 0x04002AF9 RID: 11001
        SY_PS2_OK,
        // Token: 0x04002AFA RID: 11002
        SY_PS2_NG,
        // Token: 0x04002AFB RID: 11003
        SY_COUNT,
        // Token: 0x04002AFC RID: 11004
        SY_OPEN_SELECT,
        // Token: 0x04002AFD RID: 11005
        SY_IMPOSSIBLE,
        // Token: 0x04002AFE RID: 11006
        SY_PAGE0,
        // Token: 0x04002AFF RID: 11007
        SY_PAGE1,
        // Token: 0x04002B00 RID: 11008
        SY_PAGE2,
        // Token: 0x04002B01 RID: 11009
        SY_CHANGE_EQUIP0,
        // Token: 0x04002B02 RID: 11010
        SY_CHANGE_EQUIP1,
        // Token: 0x04002B03 RID: 11011
        SY_RAISE,
        // Token: 0x04002B04 RID: 11012
        SY_THROW,
        // Token: 0x04002B05 RID: 11013
        SY_BREAK_BOX,
        // Token: 0x04002B06 RID: 11014
        SY_BREAK_JAR,
        // Token: 0x04002B07 RID: 11015
        SY_BREAK_BARREL,
        // Token: 0x04002B08 RID: 11016
        SY_GET_ITEM,
        // Token: 0x04002B09 RID: 11017
        SY_TALK_MODE,
        // Token: 0x04002B0A RID: 11018
        SY_OPEN_TREASURE1,
        // Token: 0x04002B0B RID: 11019
        SY_OPEN_CUPBOARD,
        // Token: 0x04002B0C RID: 11020
        SY_OPEN_CLOSET,
        // Token: 0x04002B0D RID: 11021
        SY_OPEN_BAG,
        // Token: 0x04002B0E RID: 11022
        SY_TAKE_BOOK1,
        // Token: 0x04002B0F RID: 11023
        SY_PLACED_BOOK,
        // Token: 0x04002B10 RID: 11024
        SY_SKILL_COUNT,
        // Token: 0x04002B11 RID: 11025
        SY_SKILL_OK,
        // Token: 0x04002B12 RID: 11026
        SY_CLOSE,
        // Token: 0x04002B13 RID: 11027
        SY_OPEN_KEY,
        // Token: 0x04002B14 RID: 11028
        SY_ALCHEMY_FINISH = 30,
        // Token: 0x04002B15 RID: 11029
        SY_OPEN_MAP,
        // Token: 0x04002B16 RID: 11030
        SY_EXCLAMATION,
        // Token: 0x04002B17 RID: 11031
        SY_MOVE,
        // Token: 0x04002B18 RID: 11032
        SY_STRUCK_BARREL,
        // Token: 0x04002B19 RID: 11033
        SY_HUNT_JAR,
        // Token: 0x04002B1A RID: 11034
        SY_WRITE_MAP,
        // Token: 0x04002B1B RID: 11035
        SY_EAT_FRUIT,
        // Token: 0x04002B1C RID: 11036
        SY_TAKE_BOOK2,
        // Token: 0x04002B1D RID: 11037
        SY_OPEN_TREASURE2,
        // Token: 0x04002B1E RID: 11038
        SY_PS2_CURSOR,
        // Token: 0x04002B1F RID: 11039
        SY_OK,
        // Token: 0x04002B20 RID: 11040
        SY_CANCEL,
        // Token: 0x04002B21 RID: 11041
        SY_NG,
        // Token: 0x04002B22 RID: 11042
        SY_CURSOR,
        // Token: 0x04002B23 RID: 11043
        DUMMY = -1
    }
}
