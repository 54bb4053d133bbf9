/// <summary>
/// 教会の「祈る」（冒険の書に記録）ウィンドウ
/// </summary>
public class ChurchPrayWindow : ChurchDelayWindow
{
}
