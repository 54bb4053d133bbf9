/// <summary>
/// Handler of one script tag: st points at the tag's first argument, n is the argument count.
/// Returns 1 when the tag was taken, 0 when it was rejected.
/// </summary>
public delegate int SPI_FUNC(SPI_STACK st, int n);
