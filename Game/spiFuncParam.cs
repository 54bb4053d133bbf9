/// <summary>
/// The user value given to CScriptInterpreter.SetTag, handed to every SPI_FUNC2 handler.
/// </summary>
public class spiFuncParam
{
	public object param;
}
