using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Logic_Circuit_Designer
{
    /// <summary>
    /// Main window: one tab per open circuit, each tab holding one ControlCircuit, with the
    /// commands that act on the current tab's circuit.
    /// </summary>
    public class LCD : Form
    {
        const string Filter = "Circuit files(*.circuit)|*.circuit";

        TabControl tabs;
        ToolStripComboBox inputs;
        ToolStripTextBox name;
        ToolStripMenuItem simulate;
        Simulate sim;

        public LCD()
        {
            Text = "Logic Circuit Designer";
            Size = new Size(1000, 700);
            tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&New", null, delegate { NewCircuit(); });
            file.DropDownItems.Add("&Open...", null, delegate { Open(); });
            Command(file.DropDownItems, "&Save", null, Save);
            Command(file.DropDownItems, "Save &As...", null, SaveAs);
            Command(file.DropDownItems, "&Close", null, CloseCircuit);
            Command(file.DropDownItems, "&Export image...", null, ExportImage);
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            menu.Items.Add(file);

            ToolStripMenuItem edit = new ToolStripMenuItem("&Edit");
            Command(edit.DropDownItems, "Select &all", null, c => { c.Prt_ModSel(true); c.Leg_ModSel(true); });
            Change(edit.DropDownItems, "&Rename", null, c => c.ChangeName(name.Text));
            menu.Items.Add(edit);

            ToolStripMenuItem simulation = new ToolStripMenuItem("&Simulation");
            simulate = (ToolStripMenuItem)simulation.DropDownItems.Add("&Simulate", null, delegate { Simulation(sim == null); });
            Command(simulation.DropDownItems, "&Truth table", null, c => c.tabel());
            menu.Items.Add(simulation);

            // The gate palette: each button places one gate of its type near the top left.
            ToolStrip palette = new ToolStrip();
            palette.Dock = DockStyle.Left;
            Place(palette, "AND", Properties.Resources.and, Tipuri.AND);
            Place(palette, "OR", Properties.Resources.or, Tipuri.OR);
            Place(palette, "NAND", Properties.Resources.NAND, Tipuri.NAND);
            Place(palette, "NOR", Properties.Resources.NOR, Tipuri.NOR);
            Place(palette, "NOT", Properties.Resources.NOT, Tipuri.NOT);
            Place(palette, "XOR", Properties.Resources.xor, Tipuri.XOR);
            Place(palette, "NXOR", Properties.Resources.nxor, Tipuri.NXOR);
            Place(palette, "Button", Properties.Resources.btn, Tipuri.BUT);
            Place(palette, "LED", Properties.Resources.btn1, Tipuri.LED);
            Place(palette, "Display", Properties.Resources.ssd, Tipuri.SSD);
            Place(palette, "4-bit input", Properties.Resources.input, Tipuri.INP);
            Place(palette, "Clock", Properties.Resources.clk, Tipuri.CLK);
            Command(palette.Items, "Module", Properties.Resources.mod, PlaceModule);
            // Input count of the gates, or the clock's period in seconds.
            inputs = new ToolStripComboBox();
            inputs.DropDownStyle = ComboBoxStyle.DropDownList;
            for (int i = 2; i <= 8; i++)
                inputs.Items.Add(i);
            inputs.SelectedIndex = 0;
            inputs.ToolTipText = "Inputs";
            palette.Items.Add(inputs);
            name = new ToolStripTextBox();
            name.ToolTipText = "Name";
            palette.Items.Add(name);

            ToolStrip tools = new ToolStrip();
            Command(tools.Items, "Undo", Properties.Resources.Undo, c => c.Undo());
            Command(tools.Items, "Redo", Properties.Resources.redo, c => c.Redo());
            Change(tools.Items, "Delete", Properties.Resources.delete, c => { c.Prt_DeleteSelected(true); c.Leg_DeleteSelected(true); });
            Change(tools.Items, "Crop", Properties.Resources.crop, c => c.Prt_DeleteSelected(false));
            Command(tools.Items, "Invert", Properties.Resources.inv, c => { c.Prt_InvertSel(); c.Leg_InvertSel(); });
            Change(tools.Items, "Left", Properties.Resources.left, c => c.AllignLefts());
            Change(tools.Items, "Right", Properties.Resources.right, c => c.AllignRights());
            Change(tools.Items, "Top", Properties.Resources.top, c => c.AllignTops());
            Change(tools.Items, "Bottom", Properties.Resources.bottom, c => c.AllignBottoms());
            Change(tools.Items, "V. centers", Properties.Resources.vcer, c => c.AllignVCenters());
            Change(tools.Items, "H. centers", Properties.Resources.hcer, c => c.AllignHCenters());

            Controls.Add(tabs);
            Controls.Add(tools);
            Controls.Add(palette);
            Controls.Add(menu);
            MainMenuStrip = menu;
            FormClosing += new FormClosingEventHandler(LCD_FormClosing);
            NewCircuit();
        }

        /// <summary>
        /// The current tab's circuit, or null when no tab is open.
        /// </summary>
        internal ControlCircuit Current
        {
            get
            {
                return tabs.SelectedTab == null ? null : (ControlCircuit)tabs.SelectedTab.Controls[0];
            }
        }

        /// <summary>
        /// Adds an item that runs act on the current circuit; it does nothing while no tab is open.
        /// </summary>
        void Command(ToolStripItemCollection items, string text, Image image, Action<ControlCircuit> act)
        {
            items.Add(text, image, delegate
            {
                ControlCircuit c = Current;
                if (c != null) act(c);
            });
        }

        /// <summary>
        /// A command that changes the circuit: setting modified after it makes it an undo step.
        /// </summary>
        void Change(ToolStripItemCollection items, string text, Image image, Action<ControlCircuit> act)
        {
            Command(items, text, image, c =>
            {
                act(c);
                c.modified = true;
            });
        }

        void Place(ToolStrip palette, string text, Image image, Tipuri tip)
        {
            Command(palette.Items, text, image, c => Place(c, tip, name.Text));
        }

        internal void Place(ControlCircuit c, Tipuri tip, string Nume)
        //add a gate; setting modified makes the addition an undo step
        {
            c.Createprt(20, 20, (int)tip, (int)inputs.SelectedItem, Nume);
            c.modified = true;
        }

        void PlaceModule(ControlCircuit c)
        {
            string file = Ask(new OpenFileDialog(), Filter);
            if (file != null) Place(c, Tipuri.MOD, file);
        }

        static string Ask(FileDialog d, string filter)
        //the file the user picks, or null
        {
            d.Filter = filter;
            string file = d.ShowDialog() == DialogResult.OK ? d.FileName : null;
            d.Dispose();
            return file;
        }

        internal ControlCircuit NewCircuit()
        //open a new, empty circuit tab
        {
            TabPage page = new TabPage("New circuit");
            page.AutoScroll = true;
            ControlCircuit c = new ControlCircuit();
            c.Size = new Size(2000, 1500);
            // The circuit must sit directly on the TabPage: its Filename setter renames the tab.
            page.Controls.Add(c);
            tabs.TabPages.Add(page);
            tabs.SelectedTab = page;
            c.Reset();
            return c;
        }

        void Open()
        {
            string file = Ask(new OpenFileDialog(), Filter);
            if (file != null) Open(file);
        }

        internal ControlCircuit Open(string FileName)
        //load a circuit into a new tab; a file the circuit refuses leaves no tab
        {
            ControlCircuit c = NewCircuit();
            try
            {
                c.LoadFromDisk(FileName);
                return c;
            }
            catch (SerializationException)
            {
                tabs.TabPages.Remove(tabs.SelectedTab);
                MessageBox.Show("Cannot load from disk", "Error", MessageBoxButtons.OK);
                return null;
            }
        }

        void Save(ControlCircuit c)
        {
            if (c.Filename == "") SaveAs(c);
            else c.Save();
        }

        void SaveAs(ControlCircuit c)
        {
            string file = Ask(new SaveFileDialog(), Filter);
            if (file != null) c.SaveAs(file);
        }

        void CloseCircuit(ControlCircuit c)
        {
            if (c.Close())
            {
                if (sim != null && sim.c == c) Simulation(false);
                tabs.TabPages.Remove((TabPage)c.Parent);
            }
        }

        internal void Simulation(bool on)
        //stop any running simulation, then start one on the current circuit when on
        {
            if (sim != null)
            {
                sim.stop();
                sim.c.simulating = false;
                sim = null;
            }
            if (on && Current != null)
            {
                sim = new Simulate();
                sim.c = Current;
                sim.c.simulating = true;
                sim.start();
            }
            simulate.Checked = sim != null;
        }

        void ExportImage(ControlCircuit c)
        {
            string file = Ask(new SaveFileDialog(), "PNG images(*.png)|*.png");
            if (file != null)
                using (Bitmap b = Picture(c))
                    b.Save(file, System.Drawing.Imaging.ImageFormat.Png);
        }

        internal static Bitmap Picture(ControlCircuit c)
        //the whole circuit drawn on white
        {
            Bitmap b = new Bitmap(c.Width, c.Height);
            Graphics g = Graphics.FromImage(b);
            g.Clear(Color.White);
            c.Draweverything(g);
            g.Dispose();
            return b;
        }

        void LCD_FormClosing(object sender, FormClosingEventArgs e)
        //every circuit is asked; one that answers false keeps the window open
        {
            foreach (TabPage page in tabs.TabPages)
            {
                if (!((ControlCircuit)page.Controls[0]).Close())
                {
                    e.Cancel = true;
                    return;
                }
            }
            // The simulation's loop runs on a foreground thread that would keep the process alive.
            Simulation(false);
        }
    }
}
