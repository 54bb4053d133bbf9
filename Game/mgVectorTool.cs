/// <summary>Helpers of the battle effects' C++ module mgVectorTool (dq_btleffect imports it; it reads none of them yet).</summary>
public static class mgVectorTool
{
}
