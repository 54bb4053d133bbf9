/// <summary>
/// Damage / HP / STR などのパロメータ増減を表示するのに使う数値オブジェクトデリゲート.
/// 引数はパラメータの値と増減量
/// </summary>
public delegate void DisplayIncDecValueDelegate( IncDecDisplayValueParam param );
