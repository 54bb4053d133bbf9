// ターゲットオブジェクトの説明文を取得してもらうデリゲート.
public delegate string GetTargetObjectDescriptionTextDelegate(int objectID, int option);
