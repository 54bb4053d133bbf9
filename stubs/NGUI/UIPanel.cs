// Small working replacement for the NGUI library: UIPanel, the object that gathers the widgets under it into draw calls.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
