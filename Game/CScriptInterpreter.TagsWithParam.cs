/// <summary>
/// The tag tables whose handlers also take a user value (motion-event files).
/// </summary>
public partial class CScriptInterpreter
{
	public void SetTag(SPI_TAG_PARAM2[] tag, object param)
	{
		tag_table = null;
		spiFuncParam fp = new spiFuncParam();
		fp.param = param;
		call_ext = (name, st, n) =>
		{
			for (int i = 0; i < tag.Length; i++)
			{
				if (tag[i] != null && tag[i].func != null && tag[i].name == name)
				{
					return tag[i].func(st, n, fp) != 0;
				}
			}
			return false;
		};
	}
}
