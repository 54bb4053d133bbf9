/// <summary>
/// Enums for the map screen's state machine: a top-level status, a shared menu-style status, update
/// return commands, the map mode and the entrance it was opened from. The town/dungeon and world
/// status lists use the same open, load, create, fade-in and close stages, each as a step, a Wait
/// step and a Post step. Only the world list adds UpdateLocalMap.
/// </summary>
public enum GUIMapStatus
{
	None = 0,
	Init,
	Update,
	Term
}

public enum GUIMapCommonStatus {
	None = 0,
	Idling,
	Init,
	Begin,

	WaitCommand,

	End,
	Finish,
	Exit,
}

public enum GUIMapUpdateRetCmd {
	None = 0,
	OpenFadeOut,
	PostOpenFadeOut,
	CloseFadeOut,
	PostCloseFadeOut,
	End,
}

public enum GUIMapMode {
	None = 0,
	World,
	TownAndDungeon
}

public enum GUIMapEntrance {
	None = 0,
	Field,				//フィールド(ワールドマップ).
	Item,				//アイテム(ワールドマップ).
}

public enum GUIMapTownAndDungeonStatus {
	None = 0,
	OpenFadeOut,
	WaitOpenFadeOut,
	PostOpenFadeOut,
	Load,
	WaitLoad,
	PostLoad,
	Create,
	WaitCreate,
	PostCreate,
	OpenFadeIn,
	WaitOpenFadeIn,
	PostOpenFadeIn,

	UpdateSmallMap,
	UpdateBigMap,

	CloseFadeOut,
	WaitCloseFadeOut,
	PostCloseFadeOut,
	CloseFadeIn,
	WaitCloseFadeIn,
	PostCloseFadeIn,
}

public enum GUIMapWorldStatus {
	None = 0,
	OpenFadeOut,
	WaitOpenFadeOut,
	PostOpenFadeOut,
	Load,
	WaitLoad,
	PostLoad,
	Create,
	WaitCreate,
	PostCreate,
	OpenFadeIn,
	WaitOpenFadeIn,
	PostOpenFadeIn,

	UpdateSmallMap,
	UpdateBigMap,
	UpdateLocalMap,

	CloseFadeOut,
	WaitCloseFadeOut,
	PostCloseFadeOut,
	CloseFadeIn,
	WaitCloseFadeIn,
	PostCloseFadeIn,
}
