/*
 * Unity component that sets the shared casino coin count to its starting value whenever this
 * object awakes.
 */
using UnityEngine;

public class RouletteMachine: MonoBehaviour {
    enum LocaliseSetListIndex {
        Other_FRE,
        Other_GER,
        Other_ITA,
        Other_JPN,
        Other_SPA,
        Other_USA
    }

    enum RouletteListIndex {
        Child_LabelSet,
        Child_LocaliseSet,
        Child_BetWindow,
        Child_MessageWindow_S
    }

    public int language;

    /// <summary>
    /// Awake runs before any Start, so other components' Start methods see the reset coin count.
    /// </summary>
    void Awake() {
        CasinoCommon.Coin = CasinoCommon.GetInitCoinNum();		
    }

    void Start() {}
}
