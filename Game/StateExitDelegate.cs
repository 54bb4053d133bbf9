/// <summary>
/// Called once when a flow reaches its exit.
/// </summary>
public delegate void StateExitDelegate();
