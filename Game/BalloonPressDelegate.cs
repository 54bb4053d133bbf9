/// <summary>
/// Called when a talk balloon is pressed.
/// </summary>
public delegate void BalloonPressDelegate();
