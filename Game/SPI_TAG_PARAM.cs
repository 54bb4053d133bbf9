/// <summary>
/// One entry of a tag table: the tag name as written in the script and its handler.
/// </summary>
public class SPI_TAG_PARAM
{
	public string name;
	public SPI_FUNC func;

	public SPI_TAG_PARAM(string name, SPI_FUNC func)
	{
		this.name = name;
		this.func = func;
	}
}
