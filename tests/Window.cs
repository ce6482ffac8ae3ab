using System.Reflection;
using System.Windows.Forms;
using Logic_Circuit_Designer;

/// <summary>
/// Drives the main window as a user would: its menu and toolbar items by their text, and mouse
/// releases on a gate.
/// </summary>
static class Window
{
    public static void Click(LCD w, string text)
    {
        foreach (Control c in w.Controls)
        {
            ToolStripItem item = c is ToolStrip ? Find(((ToolStrip)c).Items, text) : null;
            if (item != null)
            {
                item.PerformClick();
                return;
            }
        }
        throw new System.ArgumentException("no command " + text);
    }

    static ToolStripItem Find(ToolStripItemCollection items, string text)
    {
        foreach (ToolStripItem i in items)
        {
            if (i.Text.Replace("&", "") == text) return i;
            ToolStripItem inner = i is ToolStripMenuItem ? Find(((ToolStripMenuItem)i).DropDownItems, text) : null;
            if (inner != null) return inner;
        }
        return null;
    }

    public static void NameBox(LCD w, string text)
    {
        foreach (Control c in w.Controls)
            if (c is ToolStrip)
                foreach (ToolStripItem i in ((ToolStrip)c).Items)
                    if (i is ToolStripTextBox) i.Text = text;
    }

    public static void Release(Control gate, int x, int y)
    {
        Raise(gate, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    /// <summary>
    /// Presses on one pin and moves straight into another.
    /// </summary>
    public static void Wire(Pct from, Pct to)
    {
        Raise(from, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0));
        Raise(to, "OnMouseEnter", System.EventArgs.Empty);
    }

    static void Raise(Control c, string method, System.EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
    }

    /// <summary>
    /// Saves a circuit of two push buttons through an AND gate into an LED, for use as a module.
    /// </summary>
    public static string AndModule()
    {
        ControlCircuit c = new LCD().Current;
        c.Createprt(0, 0, (int)Tipuri.BUT, 0, "a");
        c.Createprt(0, 60, (int)Tipuri.BUT, 0, "b");
        c.Createprt(100, 0, (int)Tipuri.AND, 2, "");
        c.Createprt(200, 0, (int)Tipuri.LED, 0, "y");
        Wire(c.GetPctbyindex(0, 0), c.GetPctbyindex(2, 0));
        Wire(c.GetPctbyindex(1, 0), c.GetPctbyindex(2, 1));
        Wire(c.GetPctbyindex(2, 2), c.GetPctbyindex(3, 0));
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "and.circuit");
        c.SaveAs(file);
        return file;
    }
}
