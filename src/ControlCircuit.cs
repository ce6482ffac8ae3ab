/*
 * Hosts an editable logic circuit on a picture box: gates are child controls kept in Gatelist, and
 * wires are legatura objects kept in leglist and painted onto a bitmap behind the gates. Mouse
 * handlers attached in Createprt drive selection, dragging and wiring. Each assignment to the
 * modified setter snapshots both lists into UList for Undo and Redo. Saving, loading and snapshots
 * share one encoding that stores wires as gate and pct indices, so Gatelist order must match
 * between writing and rebuilding. Reset must run before any drawing, and Rethink and tabel
 * evaluate the circuit by repeated Think calls and value propagation along wires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace Logic_Circuit_Designer
{
    public class ControlCircuit : PictureBox
    {
        /// <summary>
        /// When true, setting Filename leaves the parent's title alone, so the control can then be
        /// used without a TabPage parent.
        /// </summary>
        public bool inmod;
        public Poarta parinte;

        /// <summary>
        /// Setting it also retitles the hosting TabPage with the file name without its extension,
        /// so a value ending in adder.circuit titles the tab adder. The cast requires a TabPage
        /// parent unless inmod is set.
        /// </summary>
        public string Filename
        {
            get
            {
                return Filenam;
            }
            set
            {
                Filenam = value;
                if (!inmod)
                    ((TabPage)this.Parent).Text = Path.GetFileNameWithoutExtension(value);
            }
        }

        /// <summary>
        /// Every assignment, true or false, records a snapshot of all gates and wires in UList, so
        /// a save or a load also creates an undo point. Each wire is stored as four indices: for
        /// each end, the gate's index in Gatelist and the pct's index within that gate.
        /// </summary>
        public bool modified
        {
            get
            {
                return mod;
            }
            set
            {
                mod = value;
                Circuit_sav nouc = new Circuit_sav();
                int p, p1, p2, p3;
                foreach (Poarta prt in Gatelist)
                    nouc.add_prt(prt);
                foreach (legatura leg in leglist)
                {
                    p = Gatelist.IndexOf((Poarta)leg.s.Parent);
                    p1 = ((Poarta)leg.s.Parent).Pctlist.IndexOf(leg.s);
                    p2 = Gatelist.IndexOf((Poarta)leg.e.Parent);
                    p3 = ((Poarta)leg.e.Parent).Pctlist.IndexOf(leg.e);
                    nouc.add_leg(p, p1, p2, p3);
                }
                // After an undo, a new edit drops the snapshots after the current one. With
                // four entries and ULIndex 1, entries 2 and 3 are removed and the new one lands
                // at index 2, so Undo returns to the state the edit started from.
                if (ULIndex < UList.Count - 1)
                    UList.RemoveRange(ULIndex + 1, UList.Count - ULIndex - 1);
                UList.Add(nouc);
                ULIndex = UList.Count - 1;
            }
        }

        /// <summary>
        /// The wire the user is drawing: pct_MouseDown fills s, and pct_MouseEnter fills e and
        /// hands the wire to leglist when it is accepted.
        /// </summary>
        legatura tmp_leg = new legatura();
        /// <summary>
        /// Backing value for Filename; assigning this field directly skips the tab title update.
        /// Close treats an empty string as a circuit that has never been saved.
        /// </summary>
        public string Filenam = "";

        /// <summary>
        /// Pointer position inside the gate at the moment it was pressed, used as the drag anchor.
        /// </summary>
        private Point mpct;
        /// <summary>
        /// prtsel is true between a gate's MouseDown and MouseUp and enables dragging; pctsel is
        /// true while a wire started on a pct waits for another pct to be entered.
        /// </summary>
        private bool prtsel, pctsel;
        /// <summary>
        /// bmpback holds the wire drawing shown as this control's Image; g draws into it and is
        /// assigned only in Reset.
        /// </summary>
        Bitmap bmpback;
        Graphics g;

        /// <summary>
        /// Saved files and undo snapshots refer to each gate by its index in this list.
        /// </summary>
        public List<Poarta> Gatelist;
        public List<legatura> leglist;

        /// <summary>
        /// While simulating is set, gate presses toggle gates instead of selecting or moving them.
        /// mod backs modified; Createprt writes it directly, so rebuilding gates marks the circuit
        /// changed without adding an undo snapshot.
        /// </summary>
        public bool simulating, mod;

        /// <summary>
        /// Undo history. ULIndex is the entry matching the current circuit, and the entries after
        /// it are redo states.
        /// </summary>
        List<Circuit_sav> UList;
        public int ULIndex;

        public ControlCircuit()
        {
            Gatelist = new List<Poarta>();
            leglist = new List<legatura>();
            this.BackColor = Color.White;
            this.MouseClick += new MouseEventHandler(ControlCircuit_MouseClick);
            this.MouseMove += new MouseEventHandler(ControlCircuit_MouseMove);
            UList = new List<Circuit_sav>();
            // Goes through the setter so that UList starts with one empty snapshot; Undo returns
            // at index 0, so this empty state is the oldest one reachable.
            modified = false;

        }

        /// <summary>
        /// Any movement over the circuit's own surface cancels a pending wire, so pct_MouseEnter
        /// completes a wire only if no such move happened since the pct was pressed.
        /// </summary>
        void ControlCircuit_MouseMove(object sender, MouseEventArgs e)
        //move mouse
        {
            if (pctsel)
            {
                pctsel = false;
            }
        }
        void ControlCircuit_MouseClick(object sender, MouseEventArgs e)
        //user clicked on an empty area
        {
            // Without Ctrl, a click on empty space clears the gate selection; with Ctrl held, the
            // selection is kept and the click adds to it.
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            //user doesn't want to select multiple gates
            {
                Prt_ModSel(false);
            }
            // b records whether any wire's selection changed, so the bitmap is redrawn only when
            // needed.
            bool b = false;
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                foreach (legatura l in leglist)
                {
                    if (l.selected)
                    {
                        l.selected = false;
                        b = true;
                    }
                }
            }
            // Only the first wire under the click point is selected, because the loop stops there;
            // with Ctrl held, wires selected earlier stay selected.
            foreach (legatura l in leglist)
            {
                if (l.Touches(e.X, e.Y))
                {

                    l.selected = true;
                    b = true;
                    break;
                }
            }
            if (b)
            {
                ReDrawlines();
            }
        }

        /// <summary>
        /// The bitmap is sized from Width and Height at the moment of this call, and every later
        /// redraw depends on the g created here.
        /// </summary>
        public void Reset()
        //create an empty circuit
        {
            bmpback = new Bitmap(this.Width, this.Height);
            this.Image = bmpback;
            g = Graphics.FromImage(bmpback);
            Clear();
        }

        public void Clear()
        //clear background
        {

            g.Clear(Color.White);
        }


        /// <summary>
        /// Wires are the only thing painted into the bitmap; the gates are child controls placed on
        /// top of it.
        /// </summary>
        public void ReDrawlines()
        //redraw lines list
        {
            Clear();
            foreach (legatura l in leglist)
            {
                l.Draw(g);
            }
            
            this.Image = bmpback;
        }

        private void poarta_MouseUp(object sender, MouseEventArgs e)
        //mouse up over a gate (check if it's still on background)
        {
            // In simulation mode a release toggles the gate at the release point, and nothing is
            // moved or recorded.
            if (simulating)
            {
                if (((ControlCircuit)((Poarta)sender).Parent).simulating)
                    ((Poarta)sender).Toggle(e.X, e.Y);
                return;
            }
            prtsel = false;
            // Records the post-drag state. The press already recorded the pre-drag state, so one
            // Undo returns the gate to where it was picked up.
            modified = true;
            ((Poarta)sender).Selected = true;

            bool ok = false;
            // A gate dropped past the left or top edge is pulled back to 0 on that axis, and the
            // wires are redrawn because their ends moved.
            if (((Poarta)sender).Left < 0) { ((Poarta)sender).Left = 0; ok = true; }
            if (((Poarta)sender).Top < 0) { ((Poarta)sender).Top = 0; ok = true; }
            if (ok) { ReDrawlines(); }

        }
        private void poarta_MouseDown(object sender, MouseEventArgs e)
        //mouse down over a gate
        {
            if (simulating) return;
            // Ctrl toggles this gate's selection. Without Ctrl, pressing an unselected gate makes
            // it the only selection, while pressing an already selected gate keeps the group so it
            // can be dragged together.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                ((Poarta)sender).Selected = !((Poarta)sender).Selected;
            }
            else
            {
                if (!((Poarta)sender).Selected)
                {
                    Prt_ModSel(false);
                }
                ((Poarta)sender).Selected = true;
            }
            // In every branch the pressed gate ends up selected, so it always moves with the drag.
            if (!((Poarta)sender).Selected)
                ((Poarta)sender).Selected = true;
            prtsel = true;
            // e.Location is relative to the gate, so this is the grab point inside it.
            mpct = e.Location;
            // Snapshot of the state before the drag begins.
            modified = true;
        }
        private void poarta_MouseMove(object sender, MouseEventArgs e)
        //mouse move over a gate (check if it's still on the background)
        {
            if (simulating) return;
            if (prtsel)
            {

                bool b = false;
                foreach (Poarta p in Gatelist)
                {
                    if (p.Selected)
                    {
                        // Because the gate under the pointer moves with it, e stays measured from
                        // the grab point. Grabbed at (10,5), a move event at (13,5) shifts every
                        // selected gate 3 pixels right and puts the grab point back under the
                        // pointer.
                        p.Top += e.Y - mpct.Y;
                        p.Left += e.X - mpct.X;
                        // Wires are redrawn only if a moved gate has at least one wire on its
                        // pcts; once one is found, the remaining gates skip the lookup.
                        if (b == false)
                            foreach (Pct i in p.Pctlist)
                            {
                                if (GetLegList(i).Count > 0)
                                {
                                    b = true;
                                }
                            }
                    }
                }
                if (b)
                {
                    ReDrawlines();
                }
            }
        }


        private void pct_MouseDown(object sender, MouseEventArgs e)
        //mouse down over a pct
        {
            // A right press only reports how many wires exist and does not start a wire.
            if (e.Button == MouseButtons.Right)
            {
                MessageBox.Show(leglist.Count.ToString());
                return;
            }
            pctsel = true;
            Pct p = (Pct)sender;
            // Any other button starts a wire at this pct, which stays pending while pctsel is set.
            tmp_leg.s = p;
        }
        private void pct_MouseEnter(object sender, EventArgs e)
        //mouse enter a pct
        {
            if (pctsel)
            {
                Pct p = (Pct)sender;
                tmp_leg.e = p;
                pctsel = false;

                //daca mai exista leg intre cele doua pcte nu se mai ia in cosiderare
                bool ok = true;
                // A wire matching an existing one in either direction is rejected, so each pair of
                // pcts is joined at most once.
                foreach (legatura l in leglist)
                {
                    if (l.s == tmp_leg.s && l.e == tmp_leg.e)
                        ok = false;
                    if (l.e == tmp_leg.s && l.s == tmp_leg.e)
                        ok = false;
                }
                //inversez start/end
                if (tmp_leg.s.Left < tmp_leg.e.Left)
                {
                    // Swapped so that s is the pct with the larger Left within its gate: s at Left
                    // 0 and e at Left 40 become s at 40 and e at 0.
                    Pct tmp = tmp_leg.e;
                    tmp_leg.e = tmp_leg.s;
                    tmp_leg.s = tmp;
                }
                // A pct wired to itself is also rejected.
                if (ok && tmp_leg.s != tmp_leg.e)
                {
                    leglist.Add(tmp_leg);
                    modified = true;
                    // The accepted object now belongs to leglist, so a fresh one is needed; after
                    // a rejection, the same object is reused for the next attempt.
                    tmp_leg = new legatura();
                }
                // Redrawn even after a rejection.
                ReDrawlines();
            }
        }

        /// <summary>
        /// Clears the selection of every other gate first. The new gate goes to the end of
        /// Gatelist, which lets LoadFromDisk, Undo and Redo rebuild gates in saved order so that
        /// wire indices resolve.
        /// </summary>
        public bool Createprt(int x, int y, int tip, int intrari, string name)
        //create gate
        {
            bool good = true;
            Prt_ModSel(false);
            Poarta prt1 = new Poarta(tip, intrari);
            prt1.Left = x;
            prt1.Top = y;
            prt1.Nume = name;
            prt1.Resetbmps(true);
            // MOD gates load their contents from the file named by name; if that leaves the
            // type at NUL, the call returns false, but the gate is still added.
            if (tip == (int)Tipuri.MOD)
            {
                prt1.LoadMod(name);
                if (prt1.tip == (int)Tipuri.NUL)
                { good = false; }
            }


            // Each gate and each of its pcts get the editing handlers here; a gate added any other
            // way would not respond to dragging or wiring.
            prt1.MouseDown += new MouseEventHandler(poarta_MouseDown);
            prt1.MouseMove += new MouseEventHandler(poarta_MouseMove);
            prt1.MouseUp += new MouseEventHandler(poarta_MouseUp);
            foreach (Pct p in prt1.Pctlist)
            {
                p.MouseEnter += new EventHandler(pct_MouseEnter);
                p.MouseDown += new MouseEventHandler(pct_MouseDown);
            }

            Gatelist.Add(prt1);
            this.Controls.Add(prt1);
            // Sets the field rather than modified, so no undo snapshot is taken per gate;
            // LoadFromDisk sets modified once, after all gates exist.
            mod = true;
            return good;
        }

        /// <summary>
        /// Removes the gates whose Selected equals val, so false removes the unselected ones,
        /// together with every wire touching any of their pcts.
        /// </summary>
        public void Prt_DeleteSelected(bool val)
        //delete selected gates
        {
            // Gates are gathered first and removed afterwards, since Gatelist cannot change while
            // the foreach over it runs; wires are collected per gate into deletelegs for the same
            // reason.
            List<Poarta> selectedgates = new List<Poarta>();
            List<legatura> deletelegs;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected == val)
                {
                    deletelegs = new List<legatura>();
                    foreach (Pct pct in p.Pctlist)
                    {
                        foreach (legatura l in leglist)
                        {
                            if (l.s == pct || l.e == pct)
                            {
                                deletelegs.Add(l);
                            }
                        }
                    }
                    foreach (legatura l in deletelegs)
                    {
                        leglist.Remove(l);
                    }
                    selectedgates.Add(p);
                }
            }
            foreach (Poarta p in selectedgates)
            {
                // CLK gates own a timer in t that is released on removal.
                if (p.tip == (int)Tipuri.CLK) p.t.Dispose();
                Gatelist.Remove(p);
                this.Controls.Remove(p);
            }
            ReDrawlines();
        }
        /// <summary>
        /// Disposes every gate, and Controls.Clear removes any other child control as well. No undo
        /// snapshot is taken.
        /// </summary>
        public void Prt_DeleteAll()
        //delete all gates
        {
            foreach (Poarta p in Gatelist)
            {
                if (p.tip == (int)Tipuri.CLK) p.t.Dispose();
                p.Dispose();
            }
            Gatelist.Clear();
            this.Controls.Clear();
            leglist.Clear();
            ReDrawlines();
        }
        /// <summary>
        /// Only gates are changed; wires keep their selection and the bitmap is not redrawn.
        /// </summary>
        public void Prt_ModSel(bool val)
        //change "selected" property of the gates
        {
            foreach (Poarta p in Gatelist)
            {
                p.Selected = val;
            }
        }
        public void Prt_InvertSel()
        //also change "selected" property of the gate
        //but simply invert it: true=>false		false=>true
        {
            foreach (Poarta p in Gatelist)
            {
                p.Selected = !p.Selected;
            }
        }


        /// <summary>
        /// Same val rule as Prt_DeleteSelected: false deletes the unselected wires. Wires are
        /// gathered first because leglist cannot change during its foreach.
        /// </summary>
        public void Leg_DeleteSelected(bool val)
        {
            List<legatura> deletelist = new List<legatura>();
            foreach (legatura l in leglist)
            {
                if (l.selected == val)
                {
                    deletelist.Add(l);
                }
            }
            foreach (legatura l in deletelist)
            {
                leglist.Remove(l);
            }
            ReDrawlines();
        }
        public void Leg_DeleteAll()
        {
            leglist.Clear();
            ReDrawlines();
        }
        public void Leg_ModSel(bool val)
        {
            foreach (legatura l in leglist)
            {
                l.selected = val;
            }
            ReDrawlines();
        }
        public void Leg_InvertSel()
        {
            foreach (legatura l in leglist)
            {
                l.selected = !l.selected;
            }
            ReDrawlines();
        }


        /// <summary>
        /// Runs exactly ten passes. In each pass, every gate in Gatelist order computes with Think
        /// and then pushes its changed pct values along its wires. A value pushed to a gate that
        /// comes earlier in Gatelist is only acted on by that gate's Think in the next pass.
        /// </summary>
        public void Rethink(bool v)
        {
            for (int i = 1; i <= 10; i++)
            {
                foreach (Poarta p in Gatelist)
                {
                    p.Think();
                    dulegaturamaideparte(p);
                }
            }
        }
        /// <summary>
        /// Copies the value of each invalid pct to every pct it is wired to, marks those targets
        /// invalid so they pass it on in turn, and marks the source valid. BUT targets are never
        /// overwritten.
        /// </summary>
        public bool dulegaturamaideparte(Poarta prt)
        {
            bool didsomething = false;
            foreach (Pct pct in prt.Pctlist)
            {
                if (!pct.Valid)
                {
                    // GetLegList orients every entry so that l1.s is this pct, whichever end it
                    // was stored as.
                    List<legatura> ll = GetLegList(pct);
                    foreach (legatura l1 in ll)
                    {
                        // Only differing values are written, so a target that already holds the
                        // value is not marked invalid, and the spread stops there.
                        if (l1.e.Val != l1.s.Val && ((Poarta)l1.e.Parent).tip != (int)Tipuri.BUT)
                        {
                            l1.e.Val = l1.s.Val;
                            l1.e.Valid = false;
                            // Changes between two MOD gates on pcts with Left above 0 do not
                            // count toward the return value.
                            if (!(prt.tip == (int)Tipuri.MOD && pct.Left > 0 && ((Poarta)l1.e.Parent).tip == (int)Tipuri.MOD && l1.e.Left > 0))
                                didsomething = true;
                        }
                    }
                    // Marked valid only after all its wires are handled, so the same value is not
                    // pushed again until something clears Valid.
                    pct.Valid = true;
                }
            }


            return didsomething;
        }
        /// <summary>
        /// Wires stored with p as e come back as new legatura objects with s and e swapped, so
        /// callers always see p as s. Those copies are not in leglist, so changing them or
        /// searching leglist for them leaves the stored wires as they are.
        /// </summary>
        public List<legatura> GetLegList(Pct p)
        //get the list of legs connected to pct p
        {
            List<legatura> retval = new List<legatura>();
            legatura l2;
            foreach (legatura l in leglist)
            {
                if (l.s == p)
                {
                    retval.Add(l);
                }
                if (l.e == p)
                {
                    l2 = new legatura();
                    l2.s = l.e; l2.e = l.s;
                    retval.Add(l2);
                }
            }
            return retval;
        }


        /// <summary>
        /// Renames only the first selected gate in Gatelist order.
        /// </summary>
        public void ChangeName(string s)
        //change NAME property of a gate
        {
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Nume = s;
                    p.Resetbmps(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Both indices come from a saved encoding; an index outside either list makes the List
        /// indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public Pct GetPctbyindex(int p_i, int pct_i)
        {
            return Gatelist[p_i].Pctlist[pct_i];
        }

        public void LoadFromDisk(string FileName)
        //load a circuit from file
        {
            Circuit_sav sav1;
            FileStream fr = new FileStream(FileName, FileMode.Open);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Binder = new CircuitBinder();
            try
            {
                // CircuitBinder checks each type named in the file. A rejected or unreadable file
                // throws out of here with the current circuit untouched, because clearing happens
                // only after deserializing succeeds.
                sav1 = (Circuit_sav)bf.Deserialize(fr);
            }
            finally
            {
                // The stream is closed whether or not deserializing throws.
                fr.Close(); fr.Dispose();
            }
            Prt_DeleteAll();
            Leg_DeleteAll();
            this.Controls.Clear();
            foreach (p_sav p in sav1.psavlist)
            {
                // If a MOD gate fails to load, the partly built circuit is dropped, no wires are
                // added, and Filename keeps its old value.
                if (Createprt(p.x, p.y, p.tip, p.intrari, p.nume) == false)
                {
                    Gatelist.Clear(); this.Controls.Clear();
                    MessageBox.Show("Cannot load from disk", "Error", MessageBoxButtons.OK);
                    return;
                }
            }
            legatura l1;
            foreach (l_sav l in sav1.lsavlist)
            {
                l1 = new legatura();
                // Resolves correctly because the gates were just recreated in saved order, so the
                // stored gate indices point at the matching gates.
                l1.s = GetPctbyindex(l.prtis, l.pctis);
                l1.e = GetPctbyindex(l.prtie, l.pctie);
                leglist.Add(l1);
            }
            ReDrawlines();
            this.Refresh();
            Filename = FileName;
            // Records the loaded state as an undo entry and clears the changed flag that Createprt
            // set.
            modified = false;

        }

        /// <summary>
        /// Uses the same index encoding as the modified setter: a wire from pct 2 of the first gate
        /// to pct 0 of the fourth gate is stored as 0, 2, 3, 0.
        /// </summary>
        public void DumpToDisk(string FileName)
        //dump a circuit to file
        {
            Circuit_sav sav1 = new Circuit_sav();
            foreach (Poarta prt in Gatelist)
                sav1.add_prt(prt);
            int p, p1, p2, p3;
            foreach (legatura leg in leglist)
            {
                p = Gatelist.IndexOf((Poarta)leg.s.Parent);
                p1 = ((Poarta)leg.s.Parent).Pctlist.IndexOf(leg.s);
                p2 = Gatelist.IndexOf((Poarta)leg.e.Parent);
                p3 = ((Poarta)leg.e.Parent).Pctlist.IndexOf(leg.e);
                sav1.add_leg(p, p1, p2, p3);
            }
            // FileMode.Create overwrites an existing file of that name.
            FileStream fw = new FileStream(FileName, FileMode.Create);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bw = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bw.Serialize(fw, sav1);
            fw.Close(); fw.Dispose();
        }

        /// <summary>
        /// Expects Filename to be set; Close calls it only when Filename is not empty and otherwise
        /// asks for a name through SaveAs.
        /// </summary>
        public void Save()
        //save
        {
            DumpToDisk(Filename);
            modified = false;
        }
        public void SaveAs(string FileName)
        //save as
        {
            DumpToDisk(FileName);
            this.Filename = FileName;
            modified = false;
        }
        /// <summary>
        /// Returns true when the caller may go on closing: after Yes or No, or when nothing
        /// changed. Cancel returns false.
        /// </summary>
        public bool Close()
        //close
        {
            if (modified)
            {
                DialogResult r = MessageBox.Show("The circuit has been modified. Do you want to save it?", "Question", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (r == DialogResult.Yes)
                {
                    if (Filename != "") Save();
                    else
                    {
                        SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                        // The dialog starts in a Circuits folder under the user's documents
                        // folder.
                        saveFileDialog1.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Circuits";
                        saveFileDialog1.Filter = "Circuit files(*.circuit)|*.circuit";
                        saveFileDialog1.FilterIndex = 1;
                        saveFileDialog1.RestoreDirectory = true;
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            SaveAs(saveFileDialog1.FileName);
                        }
                        saveFileDialog1.Dispose();
                    }
                    return true;
                }
                if (r == DialogResult.No)
                {
                    return true;
                }
                if (r == DialogResult.Cancel)
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Steps back one snapshot and rebuilds gates and wires from it without going through
        /// modified, so UList is not extended. From ULIndex 2, Undo shows entry 1, and a later Redo
        /// brings back entry 2.
        /// </summary>
        public void Undo()
        //undo last move
        {
            if (ULIndex == 0) return;
            ULIndex--;
            Circuit_sav sav1 = UList[ULIndex];
            Prt_DeleteAll();
            Leg_DeleteAll();
            this.Controls.Clear();
            foreach (p_sav p in sav1.psavlist)
                Createprt(p.x, p.y, p.tip, p.intrari, p.nume);
            legatura l1;
            foreach (l_sav l in sav1.lsavlist)
            {
                l1 = new legatura();
                l1.s = GetPctbyindex(l.prtis, l.pctis);
                l1.e = GetPctbyindex(l.prtie, l.pctie);
                leglist.Add(l1);
            }
            ReDrawlines();
            this.Refresh();
        }
        public void Redo()
        //redo last move
        {
            // Does nothing when ULIndex is already the newest entry. A new edit after Undo drops
            // the redo entries, so Redo only moves forward through states left by Undo.
            if (ULIndex == UList.Count - 1) return;
            ULIndex++;
            Circuit_sav sav1 = UList[ULIndex];
            Prt_DeleteAll();
            Leg_DeleteAll();
            this.Controls.Clear();
            foreach (p_sav p in sav1.psavlist)
                Createprt(p.x, p.y, p.tip, p.intrari, p.nume);
            legatura l1;
            foreach (l_sav l in sav1.lsavlist)
            {
                l1 = new legatura();
                l1.s = GetPctbyindex(l.prtis, l.pctis);
                l1.e = GetPctbyindex(l.prtie, l.pctie);
                leglist.Add(l1);
            }
            ReDrawlines();
            this.Refresh();

        }

        /// <summary>
        /// Paints the whole circuit onto a caller's Graphics rather than this control's bitmap:
        /// wires first, then each gate's image with a red square per pct, giving one flat picture.
        /// </summary>
        public void Draweverything(Graphics g)
        {
            foreach (legatura l in leglist)
            {
                l.Draw(g);
            }
            foreach (Poarta p in Gatelist)
            {
                g.DrawImageUnscaled(p.BackgroundImage, p.Left - 2, p.Top - 2);
                foreach (Pct pct in p.Pctlist)
                {
                    g.FillRectangle(Brushes.Red, new Rectangle(p.Left + pct.Left, p.Top + pct.Top, pct.Height, pct.Width));
                }
            }
        }
        /// <summary>
        /// Moves every selected gate to the smallest Left among them. min starts at the bitmap
        /// width, so Reset must have run first.
        /// </summary>
        public void AllignLefts()
        {
            int min = bmpback.Width;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected && p.Left < min)
                    min = p.Left;
            }
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Left = min;
                }
            }
            ReDrawlines();
        }
        public void AllignTops()
        {
            int min = bmpback.Height;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected && p.Top < min)
                    min = p.Top;
            }
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Top = min;
                }
            }
            ReDrawlines();
        }
        /// <summary>
        /// Right edges meet at the largest Left plus Width: gates at Left 30 with width 50 and Left
        /// 100 with width 20 give 120, so their Lefts become 70 and 100.
        /// </summary>
        public void AllignRights()
        {
            int max = 0;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected && p.Left + p.Width > max)
                    max = p.Left + p.Width;
            }
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Left = max - p.Width;
                }
            }
            ReDrawlines();
        }
        public void AllignBottoms()
        {
            int max = 0;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected && p.Top + p.Height > max)
                    max = p.Top + p.Height;
            }
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Top = max - p.Height;
                }
            }
            ReDrawlines();
        }
        /// <summary>
        /// Uses the integer average of the selected gates' horizontal centers: centers 40 and 71
        /// average to 55, and a gate 30 wide gets Left 40. Returning when nothing is selected also
        /// avoids dividing by zero.
        /// </summary>
        public void AllignVCenters()
        {
            int cent = 0, nr = 0;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    cent += p.Left + p.Width / 2;
                    ++nr;
                }
            }
            if (nr == 0) return;
            cent /= nr;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Left = cent - p.Width / 2;
                }
            }
            ReDrawlines();
        }
        /// <summary>
        /// Same as AllignVCenters, applied to the vertical axis with Top and Height.
        /// </summary>
        public void AllignHCenters()
        {
            int cent = 0, nr = 0;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    cent += p.Top + p.Height / 2;
                    ++nr;
                }
            }
            if (nr == 0) return;
            cent /= nr;
            foreach (Poarta p in Gatelist)
            {
                if (p.Selected)
                {
                    p.Top = cent - p.Height / 2;
                }
            }
            ReDrawlines();
        }

        /// <summary>
        /// Prints a truth table by forcing every combination of input values and reading the LEDs
        /// after Rethink. It turns simulation off first; inputs are BUT and CLK gates and outputs
        /// are LED gates, each taken in Gatelist order.
        /// </summary>
        public void tabel()
        {
            simulating = false;

            int nrin = 0, nrout = 0;
            List<Poarta> inputs = new List<Poarta>(), outputs = new List<Poarta>();
            string s = "";
            foreach (Poarta p in Gatelist)
            {
                if (p.tip == (int)Tipuri.BUT || p.tip == (int)Tipuri.CLK)
                {
                    nrin++;
                    inputs.Add(p);
                }
                if (p.tip == (int)Tipuri.LED)
                {
                    nrout++;
                    outputs.Add(p);
                }
            }
            if (nrin == 0 || nrout == 0)
            {
                MessageBox.Show("The circuit must have at least one input and one output", "Logic Circuit Designer", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            s += "Intrari:\n";
            for (int i = 0; i < nrin; i++)
            {
                s += (i + 1).ToString() + ") ";
                string tmp;
                if (inputs[i].tip == (int)Tipuri.CLK) tmp = "(Clock)";
                else
                    if (inputs[i].Nume == "") tmp = "(Unnamed)";
                    else tmp = inputs[i].Nume;
                s += tmp + "\n";
            }
            s += "Iesiri:\n";
            for (int i = 0; i < nrout; i++)
            {
                s += (i + 1).ToString() + ") ";
                string tmp;
                if (outputs[i].Nume == "") tmp = "(Unnamed)";
                else tmp = outputs[i].Nume;

                s += tmp + "\n";
            }
            s += "--------------------------------\n";
            // One row per input combination, so n inputs give 2 to the power n rows; the columns
            // hold the inputs and then the outputs.
            int[,] tabel = new int[1 << nrin, nrin + nrout];
            for (int i = 0; i < 1 << nrin; i++)
            {
                for (int j = 0; j < nrin; j++)
                {
                    // Input j takes bit j of the row number, so input 0 changes fastest: with two
                    // inputs, row 2 sets input 0 to 0 and input 1 to 1 and prints 0 1 |.
                    tabel[i, j] = (i & (1 << j)) > 0 ? 1 : 0;
                    inputs[j].Pctlist[0].Val = (i & (1 << j)) > 0;
                    // Marking the input pct invalid makes dulegaturamaideparte push the new value
                    // along its wires during Rethink.
                    inputs[j].Pctlist[0].Valid = false;
                }
                Rethink(false);
                // Each LED's result is read from its first pct after Rethink's ten passes finish.
                for (int j = 0; j < nrout; j++)
                    tabel[i, nrin + j] = outputs[j].Pctlist[0].Val ? 1 : 0;
                for (int j = 0; j < nrin + nrout; j++)
                {
                    s += tabel[i, j].ToString() + " ";
                    // The bar separates the last input column from the outputs.
                    if (j == nrin - 1) s += "| ";
                }
                s += "\n";
            }
            MessageBox.Show(s, "Logic Circuit Designer", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private sealed class CircuitBinder : SerializationBinder
        //only allow the circuit's own types, primitives, strings, arrays and lists of them
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The type is looked up from the names stored in the file. A name that does not
                // resolve is rejected like a disallowed type, and the SerializationException ends
                // LoadFromDisk's load.
                Type t = Type.GetType(typeName + ", " + assemblyName);
                if (t == null || !Allowed(t))
                    throw new SerializationException("Type not allowed in a circuit file: " + typeName);
                return t;
            }

            /// <summary>
            /// Checks nested types recursively: int[] passes through its primitive element and
            /// List&lt;string&gt; through its argument, while any other generic, such as
            /// Dictionary&lt;string,int&gt;, fails at once.
            /// </summary>
            private static bool Allowed(Type t)
            {
                if (t.IsArray)
                    return Allowed(t.GetElementType());
                if (t.IsGenericType)
                {
                    if (t.GetGenericTypeDefinition() != typeof(List<>))
                        return false;
                    foreach (Type a in t.GetGenericArguments())
                        if (!Allowed(a)) return false;
                    return true;
                }
                return t.Assembly == typeof(ControlCircuit).Assembly || t.IsPrimitive || t == typeof(string);
            }
        }

    }
}
