/// <summary>
/// Collects text with Add and logs it as one BattleDebug.Log message; Print keeps the buffer, Clear
/// empties it.
/// </summary>
public class BattleDebugString {
  private string mOutStr;

  public BattleDebugString() {
    mOutStr = string.Empty;
  }

  public void Add(string str) {
    mOutStr += str;
  }

  public void Print() {
    BattleDebug.Log(mOutStr);
  }

  public void Clear() {
    mOutStr = string.Empty;
  }
}
