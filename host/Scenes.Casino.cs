// The casino games' GUI scenes (App.GUIScene.Slot, Roulette, Bingo), which the casino modes (14-16) load when a town's
// script opens a game: a UI root holding the game's screen, made from its prefab (data/Resources/UI/Casino/<Name>.layout).
using UnityEngine;

public static partial class Program
{
    private static void SceneSlot() { CasinoScene("Slot"); }

    private static void SceneRoulette() { CasinoScene("Roulette"); }

    private static void SceneBingo() { CasinoScene("Bingo"); }

    private static void CasinoScene(string name)
    {
        GameObject root = UIRoot("UI Root (" + name + ")");
        // The roulette lays its bets in front of its screen (z -15) and shows its delete button further out (z -140,
        // BetToken.OnPress): the camera's view, and a tap's ray, begin in front of them.
        root.transform.Find("Camera").GetComponent<Camera>().nearClipPlane = -200f;
        GameObject screen = (GameObject)Object.Instantiate(Resources.Load<GameObject>("UI/Casino/" + name));
        screen.name = name;
        screen.transform.parent = root.transform;
    }
}
