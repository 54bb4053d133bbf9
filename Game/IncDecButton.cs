/*
 * Keeps a bounded integer counter for plus and minus buttons. The Press methods step it by one or
 * by the long-press amounts, clamp it to [valueCounterMin, valueCounterMax] and pass the result to
 * every handler added with AddChangeIncDecValueDelegate. ChangeIncDecButtonStyle is separate: it
 * turns the back and forward buttons on or off through the style delegate, depending on whether a
 * value sits at either bound.
 */
using UnityEngine;
public delegate void ChangeIncDecValueDelegate(int setValue);
public delegate void ChangeButtonStyleDelegate(int Index, bool sw);

public class IncDecButton : WindowFunctionalPartBase
{
    private int valueCounterMax = 9;
    private int valueCounterMin = 0;
    public  int valueCounter = 0;
    int valueIncLongPress = 2;
    int valueDecLongPress = 2;

    /// <summary>
    /// Multicast: every handler added through AddChangeIncDecValueDelegate is called. The style
    /// delegate below holds one handler, which its setter replaces.
    /// </summary>
    private ChangeIncDecValueDelegate changeIncDecValueFuncDelegate = null;
    private ChangeButtonStyleDelegate changeButtonStyleDelegate = null;

    int ButtonBackIndex = 0;
    int ButtonForwardIndex = 0;


    //------------------------
    public void ResetIncDecWindowCouner(int value = 0)
    {
        // Sets the counter directly, with no clamping and no notification; call Reset afterwards
        // to broadcast the new value.
        valueCounter = value;
    }

    public void SetMinMaxInsideCounter(int min , int max)
    {
        valueCounterMin = min;
        valueCounterMax = max;
    }
    public void SetLongPressValue(int incV , int decV)
    {
        valueIncLongPress = incV;
        valueDecLongPress = decV;
    }



    /// <summary>
    /// カウンターに値が変更があった場合のデリゲート設定
    /// </summary>
    /// <param name="cidDel"></param>
    public void AddChangeIncDecValueDelegate(ChangeIncDecValueDelegate cidDel)
    {
        changeIncDecValueFuncDelegate += cidDel;
    }

    /// <summary>
    /// カウンターに値が変更があった場合のデリゲート設定
    /// </summary>
    /// <param name="cidDel"></param>
    public void RemoveChangeIncDecValueDelegate(ChangeIncDecValueDelegate cidDel)
    {
        changeIncDecValueFuncDelegate -= cidDel;
    }

    public void SetChangeButtonStyleDelegate(ChangeButtonStyleDelegate cbsDel)
    {
        changeButtonStyleDelegate = cbsDel;
    }



    public void SetButtonForwardBackIndex(int forward, int back)
    {
        ButtonBackIndex = forward;
        ButtonForwardIndex = back;
    }


    public override void Init()
    {

    }


    public void Reset()
    {
        // Sends the current value to the change handlers again without modifying it.
        ChangeValue(valueCounter);
    }

    private void ChangeValue(int setValue)
    {
        if (changeIncDecValueFuncDelegate != null)
        {
            changeIncDecValueFuncDelegate(setValue);
        }
    }


    /// <summary>
    /// カウンターの数値によってボタンの色を変える
    /// </summary>
    /// <param name="setValue">どの値になったら色を〜〜にするよ</param>
    public void ChangeIncDecButtonStyle(int setValue)
    {
        // The bounds are compared by equality. With min 0 and max 9, a value of 0 disables only
        // the back button, 9 disables only the forward one and 5 enables both. If min equals max,
        // the first branch wins.
        if (setValue == valueCounterMin)
        {
            SetButtonEnable(ButtonBackIndex, false);
            SetButtonEnable(ButtonForwardIndex, true);
        }
        else if (setValue == valueCounterMax)
        {
            SetButtonEnable(ButtonBackIndex, true);
            SetButtonEnable(ButtonForwardIndex, false);
        }
        else
        {
            SetButtonEnable(ButtonBackIndex, true);
            SetButtonEnable(ButtonForwardIndex, true);
        }
    }

    //ツマミの色を
    public void SetButtonEnable(int index, bool sw)
    {
        if (changeButtonStyleDelegate != null)
        {
            changeButtonStyleDelegate(index, sw);
        }
    }

    public void PressIncrease()
    {
        valueCounter++;
        if (valueCounter > valueCounterMax)
        {
            valueCounter = valueCounterMax;
        }

        ChangeValue(valueCounter);
    }

    public void PressDecrease()
    {
        valueCounter--;
        if (valueCounter < valueCounterMin)
        {
            valueCounter = valueCounterMin;
        }

        ChangeValue(valueCounter);
    }

    public void PressIncreaseLong()
    {
        // The step is added before clamping: with the counter at 8, max 9 and a long-press step of
        // 2, the sum 10 is clamped back to 9.
        valueCounter += valueIncLongPress;
        if (valueCounter > valueCounterMax)
        {
            valueCounter = valueCounterMax;
        }

        ChangeValue(valueCounter);
    }

    public void PressDecreaseLong()
    {
        // Same pattern downward: counter 1, min 0 and step 2 give -1, which is clamped to 0.
        valueCounter -= valueDecLongPress;
        if (valueCounter < valueCounterMin)
        {
            valueCounter = valueCounterMin;
        }

        ChangeValue(valueCounter);
    }




}
