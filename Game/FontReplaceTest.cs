/*
 * Each right-button release toggles the label between its original font and _replaceFont. It does
 * this by setting the replacement on the original UIFont rather than on the label itself.
 */
using UnityEngine;

public class FontReplaceTest : MonoBehaviour
{
    public UIFont _replaceFont;

    UILabel _label;
    UIFont _originalFont;
    bool _useOriginalFont;

    // Use this for initialization
    void Start()
    {
        var basePath = "UI Root (2D)/Camera/Anchor/Panel";
        _label = TestCommon.FindComponent<UILabel>(basePath + "/Label", "UILabel");
        _originalFont = _label.font;
        _useOriginalFont = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(1))
        {
            if (_useOriginalFont)
            {
                _originalFont.replacement = _replaceFont;
            }
            else
            {
                _originalFont.replacement = null;
            }

            _useOriginalFont = !_useOriginalFont;
        }
    }

    void OnDestroy()
    {
        // The replacement lives on the font object and not on this label, so it is cleared here or
        // it would stay set after this component is gone.
        _originalFont.replacement = null;
    }
}
