/// <summary>
/// Status drives the window's per-frame state; Transition names its animations.
/// </summary>
enum Status {
  Idling,
  OpenStart,
  OpenWait,
  End,
  Restart,
}

enum Transition {
  None,
  FixedOpen,
  FixedClose,
  BringInScale,
  DismissScale,
}
