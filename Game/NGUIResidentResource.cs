/// <summary>
/// Settings of the resident NGUI resources: where the screens load their prefabs from.
/// </summary>
public static class NGUIResidentResource
{
	// 常駐リソースの読み込み方法
	public static NGUIResource.LoadType LoadType = NGUIResource.LoadType.Resource;
}
