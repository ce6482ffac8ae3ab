/*
 * Tests saving and reloading a circuit through LCD.Open, and the refusal of a file holding another
 * serialized type. Tests run one at a time, as several write fixed names in the temp folder.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Logic_Circuit_Designer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FileTests
{
    [Fact]
    public void SavedCircuitOpensInNewTabWithItsGatesAndWires()
    {
        LCD window = new LCD();
        ControlCircuit c = window.Current;
        c.Createprt(10, 20, (int)Tipuri.NOR, 3, "");
        c.Createprt(200, 40, (int)Tipuri.LED, 2, "out");
        legatura wire = new legatura();
        // The NOR has three inputs, so index 3 is its output, wired to the LED's only pin.
        wire.s = c.GetPctbyindex(0, 3);
        wire.e = c.GetPctbyindex(1, 0);
        c.leglist.Add(wire);
        string file = Path.Combine(Path.GetTempPath(), "roundtrip.circuit");
        c.SaveAs(file);

        ControlCircuit d = window.Open(file);

        Assert.NotSame(c, d);
        // Loading sets the file name, which renames the tab without the extension.
        Assert.Equal("roundtrip", ((TabPage)d.Parent).Text);
        Assert.Equal(new[] { 4, 9 }, d.Gatelist.ConvertAll(p => p.tip));
        Assert.Equal(4, d.Gatelist[0].Pctlist.Count);
        Assert.Equal(200, d.Gatelist[1].Left);
        Assert.Equal("out", d.Gatelist[1].Nume);
        Assert.Single(d.leglist);
        // The loaded wire must point at the loaded gates' own pins.
        Assert.Same(d.GetPctbyindex(0, 3), d.leglist[0].s);
        Assert.Same(d.GetPctbyindex(1, 0), d.leglist[0].e);
        Assert.False(d.modified);
    }

    [Fact]
    public void FileHoldingAForeignTypeIsRefused()
    {
        ControlCircuit c = new LCD().Current;
        c.Createprt(10, 20, (int)Tipuri.AND, 2, "");
        string file = Path.Combine(Path.GetTempPath(), "foreign.circuit");
        using (FileStream f = new FileStream(file, FileMode.Create))
            new BinaryFormatter().Serialize(f, new ArrayList());

        Assert.Throws<SerializationException>(() => c.LoadFromDisk(file));
        // The refused load keeps the existing gate.
        Assert.Single(c.Gatelist);
    }
}
