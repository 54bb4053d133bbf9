/// <summary>
/// 教会の治療（蘇生・毒直し・呪い解除）で仲間を選ぶウィンドウ
/// </summary>
public class ChurchTreatWindow : ChurchDelayWindow
{
}
