using UnityEngine;

/// <summary>
///  出現地域リスト：リストに出力するエリアNoのデータ
/// </summary>
public class RecordOfBattleHabitatListData : ListDataOne
{
  public override void Init()
  {
    base.Init();
  }

  /// <summary>
  /// デバック情報を表示
  /// </summary>
  public override void DebugDump()
  {
    return;
  }

  /// <summary>
  /// 空のオブジェクトを作成
  /// </summary>
  public static RecordOfBattleHabitatListData Create()
  {
    // Init runs right after construction, so Create always returns an entry reset to its base
    // state.
    RecordOfBattleHabitatListData ret = new RecordOfBattleHabitatListData();
    ret.Init();

    return ret; 
  }
}
//  end of file.
