/*
 * Maps debug actions to keyboard keys and answers whether a debug key is pressed or held.
 */
using UnityEngine;



public static class DebugInput {

    private static KeyCode ConvDebugKey(DebugKey key)
    {
        // The result starts as KeyCode.None, so a DebugKey with no case below, or an undefined
        // enum value, maps to None.
        KeyCode ret = KeyCode.None;
        switch (key)
        {
            case DebugKey.DECIDE:
                ret = KeyCode.Y;
                break;

            case DebugKey.CANCEL:
                ret = KeyCode.N;
                break;

            case DebugKey.SHORTCUT:
                ret = KeyCode.D;
                break;

            case DebugKey.ASSETDUMP:
                ret = KeyCode.Q;
                break;

            case DebugKey.SCREENSHOT:
                ret = KeyCode.S;
                break;

            case DebugKey.FILEBGDUMP:
                ret = KeyCode.W;
                break;

            case DebugKey.BATTLE_AUTO_ATTACK:
                ret = KeyCode.A;
                break;
            case DebugKey.BATTLE_AUTO_GUARD:
                ret = KeyCode.G;
                break;
            case DebugKey.BATTLE_AUTO_TENSION:
                ret = KeyCode.T;
                break;

            case DebugKey.DEBUGMENU_OPEN:
                ret = KeyCode.M;
                break;
        }
        return ret;
    }
    public static bool GetKeyTrig(DebugKey key)
    {
        // This returns false for every key, so callers never see a trigger; GetKeyHold below
        // behaves the same way for holds.
        return false;
    }
    public static bool GetKeyHold(DebugKey key)
    {
        return false;
    }
}
