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
        typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(gate, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }
}
