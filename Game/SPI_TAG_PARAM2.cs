/// <summary>
/// A text-script tag name and the handler (with load parameter) it runs.
/// </summary>
public class SPI_TAG_PARAM2
{
	public string name;
	public SPI_FUNC2 func;

	public SPI_TAG_PARAM2(string name, SPI_FUNC2 func)
	{
		this.name = name;
		this.func = func;
	}
}
