/*
 * Draws a link between two points as a three-segment right-angled wire and tests whether a pixel
 * lies on that same path. Both methods compute the endpoints the same way, so the wire that is
 * drawn and the hit test stay aligned. Each point's position is offset by its parent's position,
 * then shifted toward its left or right side.
 */
using System.Drawing;
namespace Logic_Circuit_Designer {
    public class legatura {
        public Pct s, e;//start, end
        public bool selected;
        public void Draw(Graphics g) {
            int x0, x1, y0, y1;
            x0 = s.Left + s.Parent.Left;
            y0 = s.Top + s.Parent.Top;
            x1 = e.Left + e.Parent.Left;
            y1 = e.Top + e.Parent.Top;

            // A point that exits left attaches one pixel to its left; any other point attaches six
            // pixels to its right. Both cases attach three pixels down.
            if (s.leftexit) {
                x0--;
                y0 = y0 + 3;
            }
            else {
                x0 = x0 + 6;
                y0 = y0 + 3;
            }
            if (e.leftexit) {
                x1--;
                y1 = y1 + 3;
            }
            else {
                x1 = x1 + 6;
                y1 = y1 + 3;
            }
            // When the start is left of the end, the wire runs horizontal, then vertical at mx,
            // then horizontal. For example, x0=10 and x1=50 give mx=30. Otherwise it runs
            // vertical, then horizontal at my, then vertical.
            int mx = (x0 + x1) / 2;
            int my = (y0 + y1) / 2;
            // The wire is red when the start point's Val is true, and 2 pixels wide when the link
            // is selected.
            Pen p = new Pen(s.Val ? Color.Red: Color.Black, selected?2:1);
            if (x0 < x1) {
                g.DrawLine(p, x0, y0, mx, y0);
                g.DrawLine(p, mx, y0, mx, y1);
                g.DrawLine(p, mx, y1, x1, y1);
            }
            else {
                g.DrawLine(p, x0, y0, x0, my);
                g.DrawLine(p, x0, my, x1, my);
                g.DrawLine(p, x1, my, x1, y1);
            }
            p.Dispose();
        }
        public bool Touches(int x, int y) {
            int x0, x1, y0, y1;
            x0 = s.Left + s.Parent.Left;
            y0 = s.Top + s.Parent.Top;
            x1 = e.Left + e.Parent.Left;
            y1 = e.Top + e.Parent.Top;
            if (s.leftexit) {
                x0--;
                y0 = y0 + 3;
            }
            else {
                x0 = x0 + 6;
                y0 = y0 + 3;
            }
            if (e.leftexit) {
                x1--;
                y1 = y1 + 3;
            }
            else {
                x1 = x1 + 6;
                y1 = y1 + 3;
            }
            int mx = (x0 + x1) / 2;
            int my = (y0 + y1) / 2;
            if (x0 < x1) {
                // Only exact hits count, because each test compares with ==. A click one pixel off
                // the line misses.
                if ((y == y0) && (x0 > mx ? mx : x0) <= x && (x <= (x0 < mx ? mx : x0)))
                    return true;
                if ((x == mx) && (y0 > y1 ? y1 : y0) <= y && (y <= (y0 < y1 ? y1 : y0)))
                    return true;
                if ((y == y1) && (mx < x1 ? mx : x1) <= x && (x <= (mx > x1 ? mx : x1)))
                    return true;
            }
            else
            {
                if ((x == x0) && (y0 > my ? my : y0) <= y && y <= (y0 < my ? my : y0))
                    return true;
                if ((y == my) && (x0 > x1 ? x1 : x0) <= x && (x <= (x0 < x1 ? x1 : x0)))
                    return true;
                if ((x == x1) && (my > y1 ? y1 : my) <= y && y <= (my < y1 ? y1 : my))
                    return true;
            }
            return false;
        }
    }
}
