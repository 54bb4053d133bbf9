/// <summary>
/// Function type that maps one int to another int, with no other inputs.
/// </summary>
public delegate int Operation(int value);
