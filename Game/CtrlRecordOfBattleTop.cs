/*
 * Drives the top screen of the record menu. The constructor stores the top window and the
 * back/close button window. InitCommand opens the top window and moves the button window in.
 * UpdateCommand is polled to turn the current button press into the next UI status. The close and
 * back buttons on the shared field record object are checked before the top window's own buttons,
 * and both record an exit destination before returning Close. TermCommand does nothing.
 */
using UnityEngine;

/// <summary>
///  冒険の書トップ：表示処理の制御クラス
/// </summary>
public class CtrlRecordOfBattleTop
{
  #region コマンド関連
   private RecordOfBattleTopWindow pTopWindow;
   private FieldBackCloseButtonWindow pBackCloseBtn;


   public CtrlRecordOfBattleTop(RecordOfBattleTopWindow topWindow, FieldBackCloseButtonWindow backCloseBtn)
   {
       pTopWindow = topWindow;
       pBackCloseBtn = backCloseBtn;
   }

   /// <summary>
   ///  開始時最初に一度呼ばれるコマンド
   /// </summary>
   public void InitCommand()
   {
       pTopWindow.Open();
       pBackCloseBtn.MoveWindow(true);
   }

   /// <summary>
   /// 押されたボタンに応じて次の状態を返す
   /// </summary>
   public nsRecordOfBattle.eRecordOfBattleUIStatus UpdateCommand()
   {
       // None is returned whenever no relevant button is pressed, so the caller can poll this
       // every frame and stay on the top screen.
       nsRecordOfBattle.eRecordOfBattleUIStatus ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.None;

       // ====閉じる処理
       if (FieldRecordOfBattle.Get().PressBtn == PressCommonButton.Close )
       {
           // 各UIから抜け出した値を設定しておく。
           RecordOfBattleUI.SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit.Field);
           // フィールドに戻る
           ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
       }
       else if (FieldRecordOfBattle.Get().PressBtn == PressCommonButton.Back)
       {
           // Back differs from Close only in the exit destination it records: the field top menu
           // instead of the field itself.
           RecordOfBattleUI.SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit.FieldTopMenu);
           // フィールドに戻る
           ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
       }
       else if (pTopWindow.PressBtn == nsRecordOfBattle.TopMenuPressBtnc.ItemList)
       {
           // アイテムリストを読み込む
           ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.LoadItemList;
       }
       else if (pTopWindow.PressBtn == nsRecordOfBattle.TopMenuPressBtnc.MonsterList)
       {
           // モンスターリストを読み込む
           ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.LoadMonsterList;
       }
       else if (pTopWindow.PressBtn == nsRecordOfBattle.TopMenuPressBtnc.RecipeNote)
       {
           // レシピノートを読み込む
           ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.LoadRecipeNote;
       }
       else
       {
           // なにもしない
           ret_status = nsRecordOfBattle.eRecordOfBattleUIStatus.None;
       }

       return ret_status;
   }

   /// <summary>
   ///  終了時最後に一度呼ばれるコマンド
   /// </summary>
   public void TermCommand()
   {
       // NONE
   }

  #endregion
}
//  end of file
