/*
 * Models one placed circuit element as a WinForms control: a logic gate, a button, an LED, a
 * clock, a four-bit input, a seven-segment display or a nested sub-circuit loaded from a file,
 * chosen by the integer tip. Its pins are Pct child controls held in Pctlist, and gates keep their
 * inputs first and their single output last. Think recomputes outputs and clears Valid on any pin
 * whose value changed, and the ! operator then reports the element as changed. Resetbmps builds
 * the selected and unselected images that the Selected setter swaps in. Clicks reach Toggle and
 * clock ticks reach t_Tick; both change pins and then ask the parent ControlCircuit to Rethink,
 * while a sub-circuit forwards pin values through its own ControlCircuit in cc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Logic_Circuit_Designer
{
    public class Poarta: UserControl
    {
        /// <summary>
        /// Pins of this element. Gates list their inputs first and the output last. INP holds four
        /// outputs for bits 0 to 3 and SSD holds four inputs. BUT, LED and CLK each have a single
        /// pin at index 0. A sub-circuit has one pin per inner button or LED, in the order of
        /// cc.Gatelist.
        /// </summary>
        public List<Pct> Pctlist;
        /// <summary>
        /// Element kind, a Tipuri value cast to int; LoadMod can change it to NUL when no file is
        /// chosen.
        /// </summary>
        public int tip;
        /// <summary>
        /// Backing field of Selected; writing it directly skips the image swap done in the setter.
        /// </summary>
        public bool Sel = false;
        /// <summary>
        /// Buttons and LEDs (BUT, LED) keep ON and OFF images, so the image depends on both
        /// selection and pin 0. Every other type has only the two selection images. The body runs
        /// only when the value really changes.
        /// </summary>
        public bool Selected { get { return Sel; } set { if (Sel != value) { Sel = value; if (tip == (int)Tipuri.BUT || tip == (int)Tipuri.LED) { if (Pctlist[0].Val) { if (Sel) BackgroundImage = bmp_sel_ON; else BackgroundImage = bmp_notsel_ON; } else { if (Sel) BackgroundImage = bmp_sel; else BackgroundImage = bmp_notsel; } } else { if (Sel) BackgroundImage = bmp_sel; else BackgroundImage = bmp_notsel; } } } }
        /// <summary>
        /// Input count that the images are drawn for, as fixed by the constructor; for a clock it
        /// holds the tick period in seconds instead, kept in step by Toggle.
        /// </summary>
        public int intrari;
        public int index;
        /// <summary>
        /// Timer that drives a clock's output; it is created only for CLK, so it stays null for
        /// every other kind.
        /// </summary>
        public Timer t;

        /// <summary>
        /// Inner circuit of a sub-circuit, created by LoadMod; Think drives its buttons from this
        /// element's pins and reads its LEDs back.
        /// </summary>
        public ControlCircuit cc;

        /// <summary>
        /// A gate writes and invalidates its last pin only when the new result differs from what
        /// that pin holds, so an unchanged output stays Valid and does not count as a change under
        /// the ! operator.
        /// </summary>
        public void Think()
        {
            switch (tip)
            {
                // AND
                case (int)Tipuri.AND:
                    {
                        // AND starts from true and folds every pin except the last; for example,
                        // inputs true, true, false fold to false.
                        bool b = true;
                        for (int i = 0; i < Pctlist.Count - 1; i++)
                            b &= Pctlist[i].Val;
                        if (b != Pctlist[Pctlist.Count - 1].Val)
                        {
                            // The output is marked invalid together with its new value; that flag
                            // is what the ! operator later detects.
                            Pctlist[Pctlist.Count - 1].Valid = false;
                            Pctlist[Pctlist.Count - 1].Val = b;
                        }
                        break;
                    }
                // OR
                case (int)Tipuri.OR:
                    {
                        // OR starts from false, so any true input makes the result true; for
                        // example, false, false, true gives true.
                        bool b = false;
                        for (int i = 0; i < Pctlist.Count - 1; i++)
                            b |= Pctlist[i].Val;
                        if (b != Pctlist[Pctlist.Count - 1].Val)
                        {
                            Pctlist[Pctlist.Count - 1].Valid = false;
                            Pctlist[Pctlist.Count - 1].Val = b;
                        }
                        break;
                    }
                // NAND
                case (int)Tipuri.NAND:
                    {
                        bool b = true;
                        for (int i = 0; i < Pctlist.Count - 1; i++)
                            b &= Pctlist[i].Val;
                        // NAND negates the AND fold, so inputs true, true give false.
                        b = !b;

                        if (b != Pctlist[Pctlist.Count - 1].Val)
                        {
                            Pctlist[Pctlist.Count - 1].Valid = false;
                            Pctlist[Pctlist.Count - 1].Val = b;
                        }
                        break;
                    }
                // NOR
                case (int)Tipuri.NOR:
                    {
                        bool b = false;
                        for (int i = 0; i < Pctlist.Count - 1; i++)
                            b |= Pctlist[i].Val;
                        // NOR negates the OR fold, so it is true only when every input is false.
                        b = !b;

                        if (b != Pctlist[Pctlist.Count - 1].Val)
                        {
                            Pctlist[Pctlist.Count - 1].Valid = false;
                            Pctlist[Pctlist.Count - 1].Val = b;
                        }
                        break;
                    }
                // NOT
                case (int)Tipuri.NOT:
                    {
                        bool b;
                        // NOT has exactly one input at index 0 and its output at index 1, because
                        // the constructor forces n = 1 for NOT.
                        b = !Pctlist[0].Val;

                        if (b != Pctlist[1].Val)
                        {
                            Pctlist[1].Valid = false;
                            Pctlist[1].Val = b;
                        }
                        break;
                    }
                // XOR
                case (int)Tipuri.XOR:
                    {
                        // XOR folds with ^, so the result is true when an odd number of inputs are
                        // true; for example, true, true, true gives true.
                        bool b = false;
                        for (int i = 0; i < Pctlist.Count - 1; i++)
                            b ^= Pctlist[i].Val;
                        
                        if (b != Pctlist[Pctlist.Count - 1].Val)
                        {
                            Pctlist[Pctlist.Count - 1].Valid = false;
                            Pctlist[Pctlist.Count - 1].Val = b;
                        }
                        break;
                    }
                // NXOR
                case (int)Tipuri.NXOR:
                    {
                        bool b = false;
                        for (int i = 0; i < Pctlist.Count - 1; i++)
                            b ^= Pctlist[i].Val;
                        // NXOR negates the XOR fold, so it is true for an even count of true
                        // inputs, including all false.
                        b = !b;

                        if (b != Pctlist[Pctlist.Count - 1].Val)
                        {
                            Pctlist[Pctlist.Count - 1].Valid = false;
                            Pctlist[Pctlist.Count - 1].Val = b;
                        }
                        break;
                    }
                case (int)Tipuri.BUT: // Button - no input!!!
                    break;
                case (int)Tipuri.LED: // LED
                    // An LED only mirrors its single pin in its image, and here it picks between
                    // the two unselected images.
                    if (Pctlist[0].Val)
                        BackgroundImage = bmp_notsel_ON;
                    else
                        BackgroundImage = bmp_notsel;
                    break;
                case (int)Tipuri.MOD: // Circuit
                    // z walks the sub-circuit's pins in the order of cc.Gatelist: every button
                    // and every LED takes one slot, so buttons and LEDs share one
                    // index space. This must match the order LoadMod used when it added the pins.
                    int z = 0;
                    foreach (Poarta i in cc.Gatelist)
                    {
                        if (i.tip == (int)Tipuri.BUT)
                        {
                            // A changed value clears Valid on the inner button before the value is
                            // copied, so that button counts as changed under the ! operator.
                            if (i.Pctlist[0].Val != Pctlist[z].Val)
                                i.Pctlist[0].Valid = false;
                            i.Pctlist[0].Val = Pctlist[z].Val;
                            z++;
                        }
                        if (i.tip == (int)Tipuri.LED)
                            z++;
                    }
                    // Evaluates the inner circuit with the new button values before its LEDs are
                    // read back below.
                    cc.Rethink(false);
                    // The counter restarts so that LED slots line up again with the output pins
                    // that LoadMod appended.
                    z = 0;
                    foreach (Poarta i in cc.Gatelist)
                    {
                        if (i.tip == (int)Tipuri.BUT)
                            z++;
                        if (i.tip == (int)Tipuri.LED)
                        {
                            if (i.Pctlist[0].Val != Pctlist[z].Val)
                            {
                                Pctlist[z].Valid = false;
                                Pctlist[z].Val = i.Pctlist[0].Val;
                            }
                            z++;
                        }
                    }
                    break;
                // Resetbmps reads the four input pins and returns early when the shown value has
                // not changed; the unselected image is shown either way.
                case (int)Tipuri.SSD:
                    Resetbmps(true);
                    BackgroundImage = bmp_notsel;
                    break;
                // INP, CLK and any other kind get their values elsewhere and have nothing to
                // compute here.
                default:
                    return;
            }
        }

        /// <summary>
        /// x and y are click coordinates inside the control; the plus and minus rectangles below
        /// are hit-tested against them. The values -1, -1 for a sub-circuit (MOD) ask the parent
        /// to re-evaluate.
        /// </summary>
        public void Toggle(int x, int y)
        {
            if (tip == (int)Tipuri.MOD && x == -1 && y == -1)
                ((ControlCircuit)Parent).Rethink(true);
            if (tip == (int)Tipuri.BUT)
            {
                // A button flips its only pin and marks it changed. It then picks among its four
                // images by the new value and the selection, the same way the Selected setter
                // does.
                Pctlist[0].Val = !Pctlist[0].Val;
                Pctlist[0].Valid = false;
                if (Pctlist[0].Val)
                {
                    if (Sel)
                        BackgroundImage = bmp_sel_ON;
                    else
                        BackgroundImage = bmp_notsel_ON;
                }
                else
                {
                    if (Sel)
                        BackgroundImage = bmp_sel;
                    else
                        BackgroundImage = bmp_notsel;

                }
                ((ControlCircuit)Parent).Rethink(false);
            }
            if (tip == (int)Tipuri.INP)
            {
                // Rectangle.Contains includes the left and top edges but not the right and bottom,
                // so plus covers x 2 to 7 and y 18 to 23. The two areas do not overlap, so one
                // click runs at most one branch, and n starts at 0 in either.
                Rectangle plus = new Rectangle(2, 18, 6, 6);
                Rectangle minus = new Rectangle(2, 30, 6, 6);


                int n = 0;

                if (plus.Contains(x, y))
                {
                    // Pins 0 to 3 carry the bits of weight 1, 2, 4 and 8; for example, pins true,
                    // false, true, false give 5, and plus turns it into 6.
                    for (int i = 0; i < 4; i++)
                        n += (Pctlist[i].Val ? 1 : 0) * (1 << i);
                    n++;

                    // Wraps past the top, so 15 plus one gives 16, which becomes 0.
                    while (n >= 16)
                        n = n % 16;

                    for (int i = 0; i < 4; i++)
                    {
                        // Writes the bits back and invalidates every pin, including unchanged
                        // ones; Resetbmps then redraws the digit from the pins before the parent
                        // re-evaluates.
                        Pctlist[i].Val = (n & (1 << i)) > 0;
                        Pctlist[i].Valid = false;
                    }
                    Resetbmps(true);
                    ((ControlCircuit)Parent).Rethink(false);
                }
                if (minus.Contains(x, y))
                {
                    for (int i = 0; i < 4; i++)
                        n += (Pctlist[i].Val ? 1 : 0) * (1 << i);
                    n--;

                    // Wraps below zero, so 0 minus one gives -1, which becomes 15.
                    while (n < 0)
                        n += 16;

                    for (int i = 0; i < 4; i++)
                    {
                        Pctlist[i].Val = (n & (1 << i)) > 0;
                        Pctlist[i].Valid = false;
                    }
                    Resetbmps(true);
                    ((ControlCircuit)Parent).Rethink(false);
                }
            }

            if (tip == (int)Tipuri.CLK)
            {
                // Hit areas on a clock for lengthening and shortening the period by one second.
                Rectangle plus = new Rectangle(22, 6, 6, 6);
                Rectangle minus = new Rectangle(22, 18, 6, 6);

                if (plus.Contains(x, y))
                {
                    // intrari tracks the period in whole seconds; for example, 2000 ms becomes
                    // 3000 and intrari becomes 3 before the redraw.
                    t.Interval += 1000;
                    intrari = t.Interval / 1000;
                    Resetbmps(true);
                }
                if (minus.Contains(x, y))
                {
                    // The period never drops below one second: at 1000 ms the check 0 > 0 fails,
                    // so the interval stays as it is.
                    if (t.Interval - 1000 > 0)
                        t.Interval -= 1000;
                    intrari = t.Interval / 1000;
                    Resetbmps(true);
                }
            }


        }

        /// <summary>
        /// Images for the two selection states. The _ON pair is filled only for buttons and LEDs,
        /// and Resetbmps assigns new bitmaps to all of them.
        /// </summary>
        public Bitmap bmp_sel;
        public Bitmap bmp_notsel;
        public Bitmap bmp_sel_ON;
        public Bitmap bmp_notsel_ON;

        /// <summary>
        /// Label drawn on buttons and LEDs; for a sub-circuit it holds the file path, and the bare
        /// file name becomes the caption.
        /// </summary>
        public string Nume="";
        /// <summary>
        /// Last value drawn by an SSD or INP, which Resetbmps uses to skip redrawing the same
        /// digit; the value -3 makes the first draw always go ahead.
        /// </summary>
        public int ssdv;

        /// <summary>
        /// Tip selects the kind and n is the requested input count, which the kind may override:
        /// NOT forces 1, BUT and LED force 0, and SSD and INP force 4. A clock keeps n in intrari
        /// as its period in seconds but gets no input pins.
        /// </summary>
        public Poarta(int Tip, int n)
        {
            Pctlist = new List<Pct>();
            if (Tip == (int)Tipuri.NOT)
                n = 1;
            if (Tip == (int)Tipuri.BUT || Tip == (int)Tipuri.LED)
                n = 0;
            if (Tip == (int)Tipuri.SSD || Tip == (int)Tipuri.INP)
                n = 4;
            tip = Tip;
            intrari = n;
            if (tip == (int)Tipuri.CLK)
                n = 0;

            // Set before the first Resetbmps call so that the first SSD or INP draw is not
            // skipped.
            ssdv = -3;

            // Not live, because no pins exist yet to read; the control then takes the size of the
            // image.
            Resetbmps(false);

            // For a sub-circuit, Resetbmps drew at the control's current size, and LoadMod resizes
            // the control later.
            Size = bmp_sel.Size;

            if (tip != (int)Tipuri.MOD)
            {
                if (tip != (int)Tipuri.INP)
                {
                    // Input pins go on the left edge, 12 pixels apart, so pins 0, 1 and 2 sit at y
                    // 6, 18 and 30. A NOT's single input is centered vertically instead, and SSD
                    // also gets its four inputs here.
                    for (int i = 0; i < n; i++)
                    {
                        Pct p = new Pct(0, (Tip == (int)Tipuri.NOT) ? (Height / 2 - 3) : 6 * (2 * i + 1));
                        p.leftexit = true;
                        Pctlist.Add(p);
                        Controls.Add(p);
                    }
                }
                // An INP's four pins are outputs on the right edge, with the same 12-pixel
                // spacing.
                for (int i = 0; i < n; i++)
                {
                    if (tip == (int)Tipuri.INP)
                    {
                        Pct p = new Pct(Width - 6, 6 * (2 * i + 1));
                        p.leftexit = false;            
                        Pctlist.Add(p);
                        Controls.Add(p);
                    }
                }

                if (Tip == (int)Tipuri.CLK)
                {
                    t = new Timer();
                    // Converts the seconds in intrari to milliseconds; zero or a negative value
                    // falls back to one second.
                    t.Interval = (intrari > 0 ? intrari : 1) * 1000;
                    t.Tick += new EventHandler(t_Tick);
                    t.Enabled = true;
                }

                // Each branch adds its pin before setting Selected, because the setter reads
                // Pctlist[0] for buttons and LEDs. Sel starts false, so setting it to true always
                // runs the setter and assigns the first BackgroundImage.
                if (Tip == (int)Tipuri.BUT)
                {
                    Pct p = new Pct(Width - 6, Height / 2 + 5);
                    p.leftexit = false;
                    Pctlist.Add(p);
                    Controls.Add(p);

                    Selected = true;
                }
                else if (Tip == (int)Tipuri.LED)
                {
                    // An LED's only pin is its input on the left edge, although leftexit is false.
                    Pct p = new Pct(0, Height / 2 - 3);
                    p.leftexit = false;
                    Pctlist.Add(p);
                    Controls.Add(p);

                    Selected = true;
                }
                else if (Tip != (int)Tipuri.BUT && Tip != (int)Tipuri.LED && Tip != (int)Tipuri.SSD && Tip != (int)Tipuri.INP)
                {
                    Pct p = new Pct(Width - 6, Height / 2 - 3);
                    p.leftexit = false;
                    Pctlist.Add(p);
                    Controls.Add(p);

                    Selected = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the selected and unselected images. When live is true, it also reads the pin
        /// values and ends by flipping Selected twice, so the BackgroundImage is reassigned and the
        /// selection is kept.
        /// </summary>
        public void Resetbmps(bool live)
        {
            DrawGates d = new DrawGates();

            switch (tip)
            {
                case (int)Tipuri.AND:
                    // Two separate bitmaps are drawn so that the blue one-pixel border goes on the
                    // selected copy only.
                    bmp_sel = d.Draw_AND(intrari);
                    bmp_notsel = d.Draw_AND(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.OR:
                    bmp_sel = d.Draw_OR(intrari);
                    bmp_notsel = d.Draw_OR(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.NAND:
                    bmp_sel = d.Draw_NAND(intrari);
                    bmp_notsel = d.Draw_NAND(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.NOR:
                    bmp_sel = d.Draw_NOR(intrari);
                    bmp_notsel = d.Draw_NOR(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.NOT:
                    bmp_sel = d.Draw_NOT(intrari);
                    bmp_notsel = d.Draw_NOT(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.XOR:
                    bmp_sel = d.Draw_XOR(intrari);
                    bmp_notsel = d.Draw_XOR(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.NXOR:
                    bmp_sel = d.Draw_NXOR(intrari);
                    bmp_notsel = d.Draw_NXOR(intrari);
                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
                case (int)Tipuri.BUT:
                    // Buttons get an OFF and an ON image for each selection state, and Nume is
                    // drawn in white on all four.
                    bmp_sel = d.Draw_BUT_OFF();
                    bmp_notsel = d.Draw_BUT_OFF();
                    bmp_sel_ON = d.Draw_BUT_ON();
                    bmp_notsel_ON = d.Draw_BUT_ON();

                    Graphics.FromImage(bmp_sel_ON).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel_ON.Width - 1, bmp_sel_ON.Height - 1));

                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    Graphics.FromImage(bmp_sel).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(5, 25));

                    Graphics.FromImage(bmp_notsel).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(5, 25));
                    Graphics.FromImage(bmp_sel_ON).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(5, 25));
                    Graphics.FromImage(bmp_notsel_ON).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(5, 25));
                    break;
                case (int)Tipuri.LED:
                    bmp_sel = d.Draw_LED_OFF();
                    bmp_notsel = d.Draw_LED_OFF();
                    bmp_sel_ON = d.Draw_LED_ON();
                    bmp_notsel_ON =d.Draw_LED_ON();

                    Graphics.FromImage(bmp_sel_ON).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel_ON.Width - 1, bmp_sel_ON.Height - 1));

                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    Graphics.FromImage(bmp_sel).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(15,3));
                    Graphics.FromImage(bmp_notsel).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(15, 3));
                    Graphics.FromImage(bmp_sel_ON).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(15, 3));
                    Graphics.FromImage(bmp_notsel_ON).DrawString(Nume, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF(15, 3));
                    break;
                case (int)Tipuri.MOD:
                    {
                        // A sub-circuit is drawn here, not by DrawGates, at the control's current
                        // Width and Height, so this must run again after LoadMod resizes the
                        // control.
                        bmp_sel = new Bitmap(Width, Height);

                        Pen p = new Pen(Color.Blue, 2);
                        Pen p2 = new Pen(Color.Black, 2);
                        Rectangle r = new Rectangle(1, 1, Width - 2, Height - 2);

                        Graphics g = Graphics.FromImage(bmp_sel);
                        g.Clear(Color.Gray);
                        g.DrawRectangle(p, r);
                        if (Nume != "")
                        {                                
                            // The caption is the file name without its folder or extension; for
                            // example, a Nume ending in \adder.circuit yields adder. The x offset
                            // allows about 8 pixels per character, so at Width 100 five characters
                            // start at 30.
                            int i = Nume.LastIndexOf('\\');
                            string t = Nume.Remove(0, i + 1);
                            i = t.LastIndexOf('.');
                            t = t.Remove(i);

                            g.DrawString(t, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF((Width - t.Length * 8) / 2, Height / 2 - 8));
                        }

                        bmp_notsel = new Bitmap(Width, Height);
                        g = Graphics.FromImage(bmp_notsel);
                        g.Clear(Color.Gray);
                        if (Nume != "")
                        {
                            int i = Nume.LastIndexOf('\\');
                            string t = Nume.Remove(0, i + 1);
                            i = t.LastIndexOf('.');
                            t = t.Remove(i);

                            g.DrawString(t, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.White), new PointF((Width - t.Length * 8) / 2, Height / 2 - 8));
                        }
                        // The unselected border is black and is drawn after the caption.
                        g.DrawRectangle(p2, r);
                        break;
                    }
                case (int)Tipuri.SSD:
                    {
                        // n is the four-bit value on the pins, or 0 when not live; for example,
                        // pins true, true, false, false give 3.
                        int n=0;
                        if (live)
                        {
                            for (int i = 0; i < 4; i++)
                                n += (Pctlist[i].Val ? 1 : 0) * (1 << i);
                        }
                        // An unchanged value returns here, before the Selected double toggle at
                        // the end, so nothing is reassigned.
                        if (ssdv != -3)
                            if (ssdv == n)
                                return;

                        ssdv = n;

                        bmp_sel = d.Draw_SSD(live ? n : 0);
                        bmp_notsel = d.Draw_SSD(live ? n : 0);
                        using (Graphics gs = Graphics.FromImage(bmp_sel))
                        using (Pen blue = new Pen(Color.Blue, 2))
                            gs.DrawRectangle(blue, new Rectangle(1, 1, bmp_sel.Width - 2, bmp_sel.Height - 2));

                        // Shown directly because SSD never sets Selected in the constructor, and a
                        // non-live call skips the toggle at the end.
                        BackgroundImage = bmp_notsel;

                        break;
                    }
                case (int)Tipuri.INP:
                    {
                        // Same steps as SSD with the input drawing; ssdv is shared between them
                        // because one element has only one kind.
                        int n = 0;
                        if (live)
                        {
                            for (int i = 0; i < 4; i++)
                                n += (Pctlist[i].Val ? 1 : 0) * (1 << i);
                        }
                        if (ssdv != -3)
                            if (ssdv == n)
                                return;

                        ssdv = n;

                        bmp_sel = d.Draw_INP(live ? n : 0);
                        bmp_notsel = d.Draw_INP(live ? n : 0);
                        Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue, 2), new Rectangle(1, 1, bmp_sel.Width - 2, bmp_sel.Height - 2));

                        BackgroundImage = bmp_notsel;

                        break;
                    }
                case (int)Tipuri.CLK:
                    // The constructor's call is not live and runs before t is created, so only
                    // live calls read the timer.
                    if (live)
                    {
                        bmp_sel = d.Draw_CLK(t.Interval/1000);
                        bmp_notsel = d.Draw_CLK(t.Interval/1000);
                    }
                    else
                    {
                        bmp_sel = d.Draw_CLK(0);
                        bmp_notsel = d.Draw_CLK(0);
                    }

                    Graphics.FromImage(bmp_sel).DrawRectangle(new Pen(Color.Blue), new Rectangle(0, 0, bmp_sel.Width - 1, bmp_sel.Height - 1));
                    break;
            }

            // Toggled twice because the Selected setter assigns BackgroundImage only on a
            // change: the new images are shown and the selection stays as it was.
            if (live)
            {
                Selected = !Selected;
                Selected = !Selected;
            }


        }

        private void t_Tick(object sender, EventArgs e)
        {
            // Ticks are ignored unless the parent is simulating; this handler leaves the timer
            // running either way.
            if (((ControlCircuit)Parent).simulating)
            {
                // Flips the clock's only pin, its output, and marks it changed before the parent
                // re-evaluates.
                Pctlist[0].Val = !Pctlist[0].Val;
                Pctlist[0].Valid = false;
                ((ControlCircuit)Parent).Rethink(true);
            }
        }

        /// <summary>
        /// Only a sub-circuit (MOD) loads a file. If the file is missing, it tries the Circuits
        /// folder under Personal and then lets the user pick a file. If the user declines or
        /// cancels, tip becomes NUL, which the switch statements in Think and Resetbmps ignore.
        /// </summary>
        public void LoadMod(string FileName)
        {
            if (tip == (int)Tipuri.MOD)
            {
                if (!File.Exists(FileName))
                {
                    // Falls back to the same file name inside the Circuits folder under Personal.
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Circuits\" + Path.GetFileName(FileName)))
                        FileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Circuits\" + Path.GetFileName(FileName);
                    else
                        if (MessageBox.Show("The module " + FileName + " cannot be found. Do you want to locate it yourself?", "Error", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            OpenFileDialog od = new OpenFileDialog();

                            od.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Circuits";
                            od.Filter = "Circuit files(*.circuit)|*.circuit";
                            od.FilterIndex = 1;
                            od.RestoreDirectory = true;

                            if (od.ShowDialog() == DialogResult.OK)
                            {
                                FileName = od.FileName;
                                od.Dispose();
                            }
                            else
                            {
                                tip = (int)Tipuri.NUL;
                                od.Dispose();
                                return;
                            }
                        }
                        else
                        {
                            tip = (int)Tipuri.NUL;
                            return;
                        }
                }
                // Width is fixed at 100 before pins are placed, because output pins sit at Width -
                // 6 and their labels at Width - 20.
                Width = 100;
                Nume = FileName;
                // The inner circuit is flagged with inmod and linked back through parinte before
                // it is reset and loaded.
                cc = new ControlCircuit();
                cc.inmod = true;
                cc.parinte = this;
                cc.Reset();
                cc.LoadFromDisk(FileName);
                int z=0;
                int w=0;
                Graphics gsel = Graphics.FromImage(bmp_sel);
                Graphics gnotsel = Graphics.FromImage(bmp_notsel);
                // Each inner button becomes a left input pin and each inner LED a right output
                // pin, appended in cc.Gatelist order, which Think relies on. z and w count the two
                // sides separately, so the third button and the third LED share y 30.
                foreach (Poarta p in cc.Gatelist)
                {
                    if (p.tip == (int)Tipuri.BUT)
                    {
                        Pct q = new Pct(0, 6 * (2 * z + 1));
                        q.leftexit = true;
                        z++;
                        Pctlist.Add(q);
                        Controls.Add(q);

                        // The label sits 2 pixels above its pin: after z++ gives 1, 6 * (2 * 1 -
                        // 1) - 2 gives 4 for the pin at y 6.
                        gsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(6, 6 * (2 * z - 1) - 2));
                        gnotsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(6, 6 * (2 * z - 1) - 2));
                    }
                    else if (p.tip == (int)Tipuri.LED)
                    {
                        Pct q = new Pct(Width - 6, 6 * (2 * w + 1));
                        q.leftexit = false;
                        w++;
                        Pctlist.Add(q);
                        Controls.Add(q);

                        gsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(Width - 20, 6 * (2 * w - 1) - 2));
                        gnotsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(Width - 20, 6 * (2 * w - 1) - 2));

                    }
                }
                // Height fits the longer column; for example, 3 buttons and 2 LEDs give 6 + 12 * 3
                // = 42.
                Height = 6 + 12 * ((z > w) ? z : w);
                // Rebuilds the images at the new size; this replaces bmp_sel and bmp_notsel, so
                // the labels are drawn again below on the new bitmaps.
                Resetbmps(true);

                z = 0;
                w = 0;
                gsel = Graphics.FromImage(bmp_sel);
                gnotsel = Graphics.FromImage(bmp_notsel);

                foreach (Poarta p in cc.Gatelist)
                {
                    if (p.tip == (int)Tipuri.BUT)
                    {
                        z++;

                        gsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(6, 6 * (2 * z - 1) - 2));
                        gnotsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(6, 6 * (2 * z - 1) - 2));
                    }
                    else if (p.tip == (int)Tipuri.LED)
                    {
                        w++;

                        gsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(Width - 20, 6 * (2 * w - 1) - 2));
                        gnotsel.DrawString(p.Nume, new Font("Arial", 6, FontStyle.Regular), new SolidBrush(Color.White), new PointF(Width - 20, 6 * (2 * w - 1) - 2));
                    }
                }

            }
        }

        /// <summary>
        /// Returns true when any pin has Valid cleared, meaning a value changed and has not been
        /// marked valid since; an element with no pins gives false. It signals "has changes" and is
        /// not a logical negation.
        /// </summary>
        public static bool operator !(Poarta p)
        {
            foreach (Pct t in p.Pctlist)
            {
                if (!t.Valid)
                    return true;
            }

            return false;
        }
    }
}
