/// <summary>
/// Marks an object that takes the device's physical buttons while it is on top of the input stack.
/// </summary>
public interface IControlPhysicalButton
{
}
