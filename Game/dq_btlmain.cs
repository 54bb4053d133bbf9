/// <summary>Helpers of the battle effects' C++ module dq_btlmain (dq_btleffect imports it; it reads none of them yet).</summary>
public static class dq_btlmain
{
}
