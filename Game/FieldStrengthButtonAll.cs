/*
 * Handles one button: PressAll sends the "ToAll" message to the FieldStrength state flow object
 * from Get, and Init does nothing.
 */
using UnityEngine;

/**
 * CrossFieldStrengthAll専用のボタンマネージャ
 * */
public class FieldStrengthButtonAll : GUIDelayWindow
{
    private enum ListIndex
    {
        MoveTween = 0,
    }

    public FieldStrengthButtonAll()
    {
    }


    public override void Init()
    {
    }


    private void PressAll()
    {
        StateFlowBaseTemplate<FieldStrength, FieldStrengthStatus>.Get().SendMessage("ToAll");
        return;
    }
}
