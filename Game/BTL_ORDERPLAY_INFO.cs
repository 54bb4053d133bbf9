/// <summary>
/// Empty class deriving from CppClass; it adds no fields or behavior of its own.
/// </summary>
public class BTL_ORDERPLAY_INFO : CppClass
{
}
