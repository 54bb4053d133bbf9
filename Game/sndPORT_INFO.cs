/// <summary>
/// What snd_mngr.sndGetPortInfo reports about a port.
/// </summary>
public class sndPORT_INFO : CppClass
{
}
