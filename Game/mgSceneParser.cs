/// <summary>Helpers of the battle effects' C++ module mgSceneParser (dq_btleffect imports it; it reads none of them yet).</summary>
public static class mgSceneParser
{
}
