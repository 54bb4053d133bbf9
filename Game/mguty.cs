/// <summary>Helpers of the battle effects' C++ module mguty (dq_btleffect imports it; it reads none of them yet).</summary>
public static class mguty
{
}
