/// <summary>Called on a menu flow when the flow above it closes and it comes back to the front (type: how it was left).</summary>
public delegate void BringBackMethod(int type);
