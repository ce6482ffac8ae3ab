/*
 * Tests running behavior: pin values after clicks and Think, the exported bitmap and the 4-bit
 * input's counting.
 */
using System.Drawing;
using Logic_Circuit_Designer;
using Xunit;

public class SimulationTests
{
    [Fact]
    public void ClickedButtonLightsItsLedOnlyWhileSimulating()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        Window.Click(w, "Button");
        Window.Click(w, "LED");
        Poarta button = c.Gatelist[0], led = c.Gatelist[1];
        Window.Wire(button.Pctlist[0], led.Pctlist[0]);

        Window.Release(button, 5, 5);
        // Outside a simulation the button's release must leave its pin off.
        Assert.False(button.Pctlist[0].Val);

        Window.Click(w, "Simulate");
        try
        {
            Assert.True(c.simulating);
            Window.Release(button, 5, 5);
            Assert.True(led.Pctlist[0].Val);
            // The LED also shows its unselected ON bitmap.
            Assert.Same(led.bmp_notsel_ON, led.BackgroundImage);
        }
        finally
        {
            // Simulate toggles, so this click stops it; its loop's foreground thread would keep
            // the test process alive.
            Window.Click(w, "Simulate");
        }
        Assert.False(c.simulating);
    }

    [Fact]
    public void ExportedPictureShowsTheCircuit()
    {
        LCD w = new LCD();
        Window.Click(w, "AND");
        Bitmap picture = LCD.Picture(w.Current);

        bool drawn = false;
        for (int x = 20; x < 70; x++)
            drawn |= picture.GetPixel(x, 35).ToArgb() != Color.White.ToArgb();
        Assert.True(drawn);
    }

    [Fact]
    public void ModuleMapsItsInputsThroughItsCircuit()
    {
        LCD w = new LCD();
        w.Place(w.Current, Tipuri.MOD, Window.AndModule());
        Poarta module = w.Current.Gatelist[0];

        // Pins 0 and 1 feed the saved AND and pin 2 gives its result: 1 and 1 give 1, 1 and 0 give
        // 0.
        module.Pctlist[0].Val = module.Pctlist[1].Val = true;
        module.Think();
        Assert.True(module.Pctlist[2].Val);
        module.Pctlist[1].Val = false;
        module.Think();
        Assert.False(module.Pctlist[2].Val);
    }

    [Fact]
    public void FourBitInputWrapsBothWays()
    {
        ControlCircuit c = new LCD().Current;
        c.Createprt(10, 10, (int)Tipuri.INP, 4, "");
        Poarta input = c.Gatelist[0];

        // From all pins off, Toggle(4, 32) is expected to wrap to all on, and Toggle(4, 20) back
        // to all off.
        input.Toggle(4, 32);
        Assert.True(input.Pctlist.TrueForAll(p => p.Val));
        input.Toggle(4, 20);
        Assert.True(input.Pctlist.TrueForAll(p => !p.Val));
    }
}
