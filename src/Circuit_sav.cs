/*
 * Builds a serializable snapshot of a circuit. add_prt copies a gate's position, type, input count
 * and name into a p_sav, and add_leg stores a link as four integers in an l_sav. Both append to
 * public lists in call order, and clear empties both lists so the object can be refilled.
 */
using System;
using System.Collections.Generic;
namespace Logic_Circuit_Designer {
    [Serializable]
    public class p_sav {
        public int x, y;
        public int tip;
        public int intrari;
        public String nume;
    }
    [Serializable]
    public class l_sav {
        public int prtis;
        public int pctis;
        public int prtie;
        public int pctie;
    }
    [Serializable]
    public class Circuit_sav {
        public List<p_sav> psavlist = new List<p_sav>();
        public List<l_sav> lsavlist = new List<l_sav>();
        public void add_prt(Poarta p) {
            p_sav a = new p_sav();
            a.x = p.Left;
            a.y = p.Top;
            a.tip = p.tip;
            // CLK keeps its own intrari value; other types derive it from their point list,
            // minus one (a gate with 3 points stores 2).
            if (p.tip == (int)Tipuri.CLK)
                a.intrari = p.intrari;
            else
                a.intrari = p.Pctlist.Count - 1;
            a.nume = p.Nume;
            psavlist.Add(a);
        }
        /// <summary>
        /// The four values are stored as passed, with no range checks; the caller decides what they
        /// index.
        /// </summary>
        public void add_leg(int pr_s, int pc_s, int pr_e, int pc_e) {
            l_sav a = new l_sav();
            a.prtis = pr_s;
            a.pctis = pc_s;
            a.prtie = pr_e;
            a.pctie = pc_e;
            lsavlist.Add(a);
        }
        public void clear() {
            psavlist.Clear();
            lsavlist.Clear();
        }
    }
}
