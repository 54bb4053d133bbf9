/*
 * Holds an id, a count and a per-unit value. On each counter change it stores the new count,
 * recomputes totalValue and hands the parameter to a single display delegate. The setters only
 * store fields; nothing is recomputed or shown until ChangeIncDecDisplayValue runs.
 */
using UnityEngine;
public delegate void DisplayIncDecValueDelegate(IncDecDisplayValueParam setValue);

public class IncDecDisplayValue : WindowFunctionalPartBase
{
    DisplayIncDecValueDelegate displayIncDecValueDelegate = null;
    IncDecDisplayValueParam incDecValueParam;


    public IncDecDisplayValue()
    {
        incDecValueParam = new IncDecDisplayValueParam();
    }

    public void SetID(int id)
    {
        incDecValueParam.id = id;
        
    }

    public void SetCount(int cnt)
    {
        incDecValueParam.count = cnt;
    }

    public void SetValuePerOne(int value)
    {
        incDecValueParam.valuePerOne = value ;
        
    }

    public void SetValueParam(int id , int cnt , int value)
    {
        incDecValueParam.id = id;
        incDecValueParam.count = cnt;
        incDecValueParam.valuePerOne = value;
    }


    public void SetDisplayIncDecValueDelegate(DisplayIncDecValueDelegate dicDel)
    {
        // A later call replaces the earlier delegate, and null turns display off.
        displayIncDecValueDelegate = dicDel;
    }

    /// <summary>
    /// カウンターの値が変更されたときに呼び出す
    /// </summary>
    /// <param name="value">カウンターの値</param>
    public void ChangeIncDecDisplayValue( int value )
    {
        incDecValueParam.count = value;
        // Example: a count of 3 with valuePerOne 150 gives a totalValue of 450.
        incDecValueParam.totalValue = incDecValueParam.count * incDecValueParam.valuePerOne;

        if (displayIncDecValueDelegate != null)
        {
            displayIncDecValueDelegate(incDecValueParam);
        }
    }
    

    public override void Init()
    {
    }
    
}
