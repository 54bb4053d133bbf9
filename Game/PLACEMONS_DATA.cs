// 環境固有配置モンスターのデータ構造体
public class PLACEMONS_DATA : CppClass
{
	public short mos_id;            // モンスター番号
	public sbyte place_id;           // 配置番号
	public sbyte loaded;			// 倒した済みのモンスターなのでマッチしない状況時にいない
	public FIELD_PLACE_CHARAINFO ptr_place_charainfo;    // データ本体へのポインタ
    public void GetPlacePos(out UnityEngine.Vector3 p)
    {
        // Candidate positions for a placement start at its pos_id, so place_id 2 with pos_id 10
        // reads position 10 + 2 = 12.
        place_mons_data.GetFieldPlacedMonsPosition(place_id + ptr_place_charainfo.pos_id, out p);
    }
    public void GetPlaceMapName(out UnityEngine.Vector3 p, out string map_name)
    {
        place_mons_data.GetFieldPlacedMonsPosition(place_id + ptr_place_charainfo.pos_id, out p, out map_name);
    }
}
