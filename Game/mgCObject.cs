/// <summary>An object of the scene a character may be attached to (dqCScene.AssignChara takes it as the parent, or null).</summary>
public class mgCObject : CppClass
{
}
