/// <summary>
/// Header of the sound debug info file (dbg/snd.bin); the game keeps none loaded.
/// </summary>
public class DBG_SOUNDDEBUG_INFO_HEADER : CppClass
{
}
