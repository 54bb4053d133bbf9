/// <summary>
/// A text-script tag handler that also gets the load parameter.
/// </summary>
public delegate int SPI_FUNC2(SPI_STACK st, int n, spiFuncParam param);
