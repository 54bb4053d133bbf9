/// <summary>
/// iOSのURLスキームを取得するユーティリティ
/// </summary>
public class iOSURLSchemeTool
{
}
