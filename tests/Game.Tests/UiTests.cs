using Xunit;

public class UiTests
{
    // The shop's "how many" picker as IncDecWindow wires it: the counter's value goes to the
    // display part, which reports count x price.
    private static IncDecButton Picker(int price, int[] total)
    {
        IncDecButton counter = new IncDecButton();
        IncDecDisplayValue display = new IncDecDisplayValue();
        display.SetValueParam(31, 1, price);
        display.SetDisplayIncDecValueDelegate(p => total[0] = p.totalValue);
        counter.AddChangeIncDecValueDelegate(display.ChangeIncDecDisplayValue);
        counter.SetMinMaxInsideCounter(1, 9);
        return counter;
    }

    [Fact]
    public void ShopCountPickerShowsCountTimesPrice()
    {
        int[] total = { -1 };
        IncDecButton counter = Picker(150, total);
        counter.ResetIncDecWindowCouner(2);
        counter.PressIncrease();
        Assert.Equal(3 * 150, total[0]);
    }

    [Fact]
    public void ShopCountPickerStaysWithinItsLimits()
    {
        int[] total = { -1 };
        IncDecButton counter = Picker(150, total);
        counter.ResetIncDecWindowCouner(8);
        counter.PressIncreaseLong();
        Assert.Equal(9, counter.valueCounter);
        Assert.Equal(9 * 150, total[0]);
        counter.ResetIncDecWindowCouner(1);
        counter.PressDecrease();
        Assert.Equal(1, counter.valueCounter);
        Assert.Equal(150, total[0]);
    }
}
