// Top menu choice of a battle round (BattleTopMenu_V2.DecideMenu).
public enum BattleMenu
{
	Battle,
	Escape,
	Threaten,
	TeamBack,
}
