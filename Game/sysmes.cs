/*
 * Keeps shared static system-message state: three message objects chosen by id and two message
 * buffers, large and small, read from files. InitSystemMessage clears the messages and
 * AssignSystemMessage creates them, so GetSystemMessage returns null until the assign call has
 * run. LoadSystemMes fills each buffer at most once, and GetSystemMesBuffer then picks a buffer by
 * font mode.
 */
using UnityEngine;

public static class sysmes
{
    private static CMsgString[] SystemMesBufferL;
    private static CMsgString[] SystemMesBufferS;
    private static CMessage SystemMessage;
    private static CMessage SystemMessage2;
    private static CMessage SystemMessage3;
    public static void InitSystemMessage()
    {
        sysmes.SystemMessage = null;
        sysmes.SystemMessage2 = null;
        sysmes.SystemMessage3 = null;
    }
    public static void AssignSystemMessage(mgCStack stack)
    {
        sysmes.SystemMessage = new CMessage(new NullMessageControl());
        sysmes.SystemMessage2 = new CMessage(new NullMessageControl());
        sysmes.SystemMessage3 = new CMessage(new NullMessageControl());
    }
    /// <summary>
    /// Id 2 gives the third message, 1 the second, and any other value, including 0 or a negative
    /// one, the first.
    /// </summary>
    public static CMessage GetSystemMessage(int id)
    {
        CMessage result;
        if (id == 2)
        {
            result = sysmes.SystemMessage3;
        }
        else
        {
            if (id == 1)
            {
                result = sysmes.SystemMessage2;
            }
            else
            {
                result = sysmes.SystemMessage;
            }
        }
        return result;
    }
    public static int LoadSystemMes(FileBytePtr read_adr, mgCStack stack)
    {
        int num = 0;
        BytePtr bytePtr;
        // A buffer is loaded only while it is still null and the file load succeeds, so repeated
        // calls skip buffers that are already filled.
        if (sysmes.SystemMesBufferL == null && lang_func.LoadFile2_Lang("meswin/system_l.mes", ref read_adr, out num))
        {
            // Copies num bytes into a new array, so the buffer keeps its own data while read_adr
            // is passed to the next load.
            bytePtr = new BytePtr(new byte[num]);
            Conversion.memcpy(bytePtr, (BytePtr)read_adr, num);
            sysmes.SystemMesBufferL = MessageManager.SetBuff(bytePtr.bytes);
        }
        if (sysmes.SystemMesBufferS == null && lang_func.LoadFile2_Lang("meswin/system_s.mes", ref read_adr, out num))
        {
            bytePtr = new BytePtr(new byte[num]);
            Conversion.memcpy(bytePtr, (BytePtr)read_adr, num);
            sysmes.SystemMesBufferS = MessageManager.SetBuff(bytePtr.bytes);
        }
        // Returns the size from the last load that ran, or 0 when both buffers were already
        // filled.
        return num;
    }
    public static CMsgString[] GetSystemMesBuffer(font.FONT_MODE mode)
    {
        switch (mode)
        {
            case font.FONT_MODE.LARGE:
                return sysmes.SystemMesBufferL;
            case font.FONT_MODE.SMALL:
                return sysmes.SystemMesBufferS;
            // Any other mode gives null, as does a mode whose buffer has not been loaded yet.
            default:
                return null;
        }
    }
}
