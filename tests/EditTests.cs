using System;
using System.IO;
using Logic_Circuit_Designer;
using Xunit;

public class EditTests
{
    [Fact]
    public void EditAfterUndoKeepsTheStateItStartedFrom()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        Window.Click(w, "AND");
        Window.Click(w, "OR");
        Window.Click(w, "Undo");
        Window.Click(w, "NOT");
        Window.Click(w, "Undo");

        Assert.Equal(new[] { 1 }, c.Gatelist.ConvertAll(p => p.tip));
        Window.Click(w, "Redo");
        Assert.Equal(new[] { 1, 5 }, c.Gatelist.ConvertAll(p => p.tip));
    }

    [Fact]
    public void RedrawKeepsTheSelection()
    {
        ControlCircuit c = new LCD().Current;
        c.Createprt(10, 10, (int)Tipuri.INP, 4, "");
        Poarta input = c.Gatelist[0];
        c.simulating = true;

        input.Toggle(4, 20);

        Assert.True(input.Pctlist[0].Val);
        Assert.False(input.Selected);
    }
}
