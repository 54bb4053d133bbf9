/// <summary>
/// An empty MonoBehaviour component with no fields or logic of its own.
/// </summary>
public class UIMultiTouchOk : UnityEngine.MonoBehaviour {
    public UIMultiTouchOk() {
    }
}
