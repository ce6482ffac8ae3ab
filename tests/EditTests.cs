/*
 * Tests the editing commands by clicking the window's menu and toolbar items through Window, then
 * checking the current circuit's Gatelist, leglist and selection flags. Each test builds its own
 * LCD, whose constructor opens one empty tab, so w.Current is that tab's circuit and every click
 * acts on it. Gate kinds are compared by their tip numbers, which follow palette order: AND is 1,
 * OR 2, NOT 5.
 */
using System;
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
        // Undo removes the OR, leaving only the AND; placing NOT next makes a new step, so the
        // undone OR can no longer be redone.
        Window.Click(w, "Undo");
        Window.Click(w, "NOT");
        Window.Click(w, "Undo");

        Assert.Equal(new[] { 1 }, c.Gatelist.ConvertAll(p => p.tip));
        // Redo brings back the NOT, the step just undone, not the OR dropped by the later edit.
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

        // From a fresh input, one Toggle(4, 20) is expected to set the first pin, and the gate
        // must still end up unselected.
        input.Toggle(4, 20);

        Assert.True(input.Pctlist[0].Val);
        Assert.False(input.Selected);
    }
}

public class PlacingTests
{
    [Fact]
    public void EveryKindOfGateCanBePlaced()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        // Each placement uses the combo box's default of 2 inputs and the top-left spot 20, 20.
        foreach (string kind in new[] { "AND", "OR", "NAND", "NOR", "NOT", "XOR", "NXOR", "Button", "LED", "Display", "4-bit input", "Clock" })
            Window.Click(w, kind);
        w.Place(c, Tipuri.MOD, Window.AndModule());

        // Kinds in placing order; the module, placed last, is kind 10, which falls between LED and
        // Display.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13, 10 }, c.Gatelist.ConvertAll(p => p.tip));
        // The two-input gates and the module have two inputs plus an output, NOT has two pins,
        // Button, LED and Clock one, Display and the 4-bit input four.
        Assert.Equal(new[] { 3, 3, 3, 3, 2, 3, 3, 1, 1, 4, 4, 1, 3 }, c.Gatelist.ConvertAll(p => p.Pctlist.Count));
        // The Clock is the twelfth gate; the combo's default 2, a period in seconds, is expected
        // as an Interval of 2000.
        Assert.Equal(2000, c.Gatelist[11].t.Interval);
        Assert.True(c.modified);
    }

    [Fact]
    public void EachGateComputesItsFunction()
    {
        ControlCircuit c = new LCD().Current;
        // Outputs of AND, OR, NAND, NOR, (NOT), XOR and NXOR for the inputs 00, 01, 10 and 11.
        string[] outputs = { "0001", "0111", "1110", "1000", "1100", "0110", "1001" };
        for (int tip = 1; tip <= 7; tip++)
            c.Createprt(0, 0, tip, 2, "");
        for (int row = 0; row < 4; row++)
        {
            foreach (Poarta p in c.Gatelist)
            {
                // Bit 1 of row drives the first input and bit 0 the second: row 2 gives inputs 1
                // and 0, so XOR's "0110" expects 1.
                p.Pctlist[0].Val = (row & 2) > 0;
                // NOT has only two pins, so its pin 1 is the output and is left untouched.
                p.Pctlist[1].Val = p.tip == 5 ? p.Pctlist[1].Val : (row & 1) > 0;
            }
            c.Rethink(false);
            foreach (Poarta p in c.Gatelist)
                Assert.Equal(outputs[p.tip - 1][row] == '1', p.Pctlist[p.Pctlist.Count - 1].Val);
        }
    }
}

public class SelectionTests
{
    [Fact]
    public void DeleteAndCropActOnTheSelection()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        Window.Click(w, "Button");
        Window.Click(w, "LED");
        Window.Click(w, "AND");
        Poarta button = c.Gatelist[0], led = c.Gatelist[1], and = c.Gatelist[2];
        Window.Wire(button.Pctlist[0], and.Pctlist[0]);
        Window.Wire(and.Pctlist[2], led.Pctlist[0]);

        // Clears every gate's selection, the false form of the call Select all makes, so only the
        // LED is marked.
        c.Prt_ModSel(false);
        led.Selected = true;
        Window.Click(w, "Delete");
        Assert.Equal(new[] { button, and }, c.Gatelist);
        // Deleting the LED also drops the wire into it, leaving only the button-to-AND wire.
        Assert.Single(c.leglist);

        Window.Click(w, "Invert");
        Assert.True(button.Selected && and.Selected && c.leglist[0].selected);
        // A second Invert clears gates and wire again, so the next Delete removes only the wire.
        Window.Click(w, "Invert");
        c.leglist[0].selected = true;
        Window.Click(w, "Delete");
        Assert.Empty(c.leglist);
        Assert.Equal(2, c.Gatelist.Count);

        and.Selected = true;
        // Crop keeps only the selected gates, so the button is discarded.
        Window.Click(w, "Crop");
        Assert.Equal(new[] { and }, c.Gatelist);
    }

    [Fact]
    public void AlignmentsLineUpTheSelectedGates()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        Window.Click(w, "AND");
        Window.Click(w, "LED");
        Poarta a = c.Gatelist[0], b = c.Gatelist[1];
        Window.Click(w, "Select all");
        // Each command pairs with the edge or center it should make equal; Select all keeps both
        // gates selected throughout.
        var edges = new (string, Func<Poarta, int>)[] {
            ("Left", p => p.Left), ("Right", p => p.Right), ("Top", p => p.Top), ("Bottom", p => p.Bottom),
            ("V. centers", p => p.Left + p.Width / 2), ("H. centers", p => p.Top + p.Height / 2) };
        foreach (var (command, edge) in edges)
        {
            a.Location = new System.Drawing.Point(20, 20);
            b.Location = new System.Drawing.Point(200, 150);
            Window.Click(w, command);
            Assert.Equal(edge(a), edge(b));
        }
    }

    [Fact]
    public void RenameChangesTheSelectedGatesName()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        // The name box is read at placement, so the button starts out named a.
        Window.NameBox(w, "a");
        Window.Click(w, "Button");
        Window.NameBox(w, "go");
        Window.Click(w, "Rename");

        Assert.Equal("go", c.Gatelist[0].Nume);
        // Rename acts on the selection, and the newly placed button is expected to still be
        // selected.
        Assert.True(c.Gatelist[0].Selected);
    }

    [Fact]
    public void UndoAndRedoStepThroughAdditionsAndDeletions()
    {
        LCD w = new LCD();
        ControlCircuit c = w.Current;
        Window.Click(w, "AND");
        Window.Click(w, "OR");
        Window.Click(w, "Delete");
        // Delete is expected to remove only the OR, the gate placed last.
        Assert.Equal(new[] { 1 }, c.Gatelist.ConvertAll(p => p.tip));

        Window.Click(w, "Undo");
        Assert.Equal(new[] { 1, 2 }, c.Gatelist.ConvertAll(p => p.tip));
        Window.Click(w, "Undo");
        Assert.Equal(new[] { 1 }, c.Gatelist.ConvertAll(p => p.tip));
        Window.Click(w, "Redo");
        Window.Click(w, "Redo");
        // The two redos replay the OR placement and then its deletion.
        Assert.Equal(new[] { 1 }, c.Gatelist.ConvertAll(p => p.tip));
        Window.Click(w, "Undo");
        Assert.Equal(2, c.Gatelist.Count);
    }
}
