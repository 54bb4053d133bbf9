/// <summary>
/// 仲間の装備できる道具のリストの1ページ（行の出し方は道具リストと同じ）
/// </summary>
public class CharacterEquipableItemListPage : ToolItemListPage
{
}
