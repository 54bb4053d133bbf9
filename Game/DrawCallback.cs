/// <summary>
/// 描画フレームごとに呼び出すデリゲート
/// </summary>
/// <param name="opt">optional情報(1byte)</param>
public delegate void DrawCallback( int opt );
