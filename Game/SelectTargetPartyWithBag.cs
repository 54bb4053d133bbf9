/// <summary>
/// An empty MonoBehaviour with no members of its own.
/// </summary>
public class SelectTargetPartyWithBag : UnityEngine.MonoBehaviour
{
}
