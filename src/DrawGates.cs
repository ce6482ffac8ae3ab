/*
 * Renders each circuit element as a new Bitmap with GDI+, and none of the methods share any state.
 * Each method creates its own Graphics, pens and (for the clock) font, draws, and disposes them
 * before returning; the caller owns the returned bitmap. The gate methods share one layout: 50
 * pixels wide, input stubs on the left, body from x=10 to x=35, and an output line running to the
 * right edge. The negated gates add a small bubble and start the output at x=40. The digit methods
 * map a value to seven segments through the same switch.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Logic_Circuit_Designer
{
	// Clasa pentru desenarea porților logice
    public class DrawGates
	{		
		/// <summary>
		/// Height is split into 2n+1 bands of 6 pixels, so n=2 gives h=30. A negative n gives a
		/// non-positive height, which the Bitmap constructor rejects.
		/// </summary>
		public Bitmap Draw_AND(int n) // porti and cu n intrari
		{
			int w = 50;
			int h = 6 * (2 * n + 1);
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
		
			lm.Clear(Color.White);
		
			// Each stub sits at y=12i-3, the middle of odd band 2i-1. For n=2 the stubs fall at
			// y=9 and y=21, with a gap band between them and one margin band at the top and
			// bottom.
			for (int i = 1; i <= n; i++)
				lm.DrawLine(Pens.Black, new Point(0, 2 * i * 6 - 3), new Point(10, 2 * i * 6 - 3));
				
			// The output starts at x=35, where the arc reaches its rightmost point. Its end point
			// at 60 lies past the 50-pixel width, so the stroke just runs to the right edge.
			lm.DrawLine(Pens.Black, new Point(35, h / 2), new Point(60, h / 2));
			Pen p = new Pen(Color.Black);
			// The ellipse box is centred at x=10 with radius 25. Starting at -90 degrees (the top)
			// and sweeping 180 degrees clockwise keeps only the right half: a D shape from (10,0)
			// to (10,h-1) that bulges to x=35.
			System.Drawing.Rectangle arcRect = new System.Drawing.Rectangle(- 15, 0, 50, h - 1);
			float startAngle = -90;
			float sweepAngle = 180;
			// This vertical at x=10, where the stubs end, is the flat back of the D.
			lm.DrawLine(p,new Point(10,0),new Point(10,h-1));
			lm.DrawArc(p, arcRect, startAngle, sweepAngle);
		
			// Only the Graphics and the pen are released here; the bitmap stays valid for the
			// caller.
			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_AND
		/// <summary>
		/// Uses the same sizing, stubs and output as Draw_AND, but the flat back is replaced by a
		/// curve.
		/// </summary>
		public Bitmap Draw_OR(int n) // porti or cu n intrari
		{
			int w = 50;
			int h = 6 * (2 * n + 1); 
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			for (int i = 1; i <= n; i++)
				lm.DrawLine(Pens.Black, new Point(0, 2 * i * 6 - 3), new Point(10, 2 * i * 6 - 3));
				
			lm.DrawLine(Pens.Black, new Point(35, h / 2), new Point(60, h / 2));
			
			Pen p = new Pen(Color.Black);
			
			
			// This is the right half of a 10-wide ellipse centred at x=10, so the concave back
			// bulges from x=10 to x=15.
			System.Drawing.Rectangle arcRect1 = new System.Drawing.Rectangle(5, 0, 10, h - 1);
			float startAngle = -90;	float sweepAngle = 180;
			lm.DrawArc(p, arcRect1, startAngle, sweepAngle);

			// This is the same outer arc as the AND body, so the output line again starts at its
			// tip at x=35.
			System.Drawing.Rectangle arcRect2 = new System.Drawing.Rectangle(- 15, 0, 50, h - 1);
			startAngle = -90;	sweepAngle = 180;
			lm.DrawArc(p, arcRect2, startAngle, sweepAngle);

			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_OR
		
		/// <summary>
		/// Draws the OR shape plus one more curve behind its back.
		/// </summary>
		public Bitmap Draw_XOR(int n) // porti xor cu n intrari
		{
			int w = 50;
			int h = 6 * (2 * n + 1); 
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			for (int i = 1; i <= n; i++)
				lm.DrawLine(Pens.Black, new Point(0, 2 * i * 6 - 3), new Point(10, 2 * i * 6 - 3));
				
			lm.DrawLine(Pens.Black, new Point(35, h / 2), new Point(60, h / 2));
			
			Pen p = new Pen(Color.Black);
			
			// This extra arc is centred at x=6, 4 pixels left of the back arc, which gives the
			// doubled back line. The stubs run to x=10, so they cross it.
			System.Drawing.Rectangle arcRect1 = new System.Drawing.Rectangle(1, 0, 10, h - 1);
			float startAngle = -90;	float sweepAngle = 180;
			lm.DrawArc(p, arcRect1, startAngle, sweepAngle);
			
			System.Drawing.Rectangle arcRect = new System.Drawing.Rectangle(5, 0, 10, h - 1);
			startAngle = -90;	sweepAngle = 180;
			lm.DrawArc(p, arcRect, startAngle, sweepAngle);

			System.Drawing.Rectangle arcRect2 = new System.Drawing.Rectangle(- 15, 0, 50, h - 1);
			startAngle = -90;	sweepAngle = 180;
			lm.DrawArc(p, arcRect2, startAngle, sweepAngle);
 
			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_XOR
		
		/// <summary>
		/// Uses 3n+1 bands instead of 2n+1, so n=1 gives h=24. Here n only sets the height; there
		/// is one input, drawn at mid-height.
		/// </summary>
		public Bitmap Draw_NOT(int n) // poarta not
		{
			int w = 50;
			int h = 6 * (3 * n + 1);
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
		
			lm.Clear(Color.White);
		
			lm.DrawLine(Pens.Black, new Point(0, h/2), new Point(10, h/2));
				
			lm.DrawLine(Pens.Black, new Point(35, h / 2), new Point(60, h / 2));
			Pen p = new Pen(Color.Black);
			
			// The triangle's flat back is at x=10, inset one pixel from the top and bottom so it
			// stays inside the bitmap. Its tip is at (w-10, h/2), which is (40,12) for n=1.
			Point[] pnc = new Point[3];
			
			pnc[0].X = 10;	pnc[0].Y = 1;
			pnc[1].X = 10;	pnc[1].Y = h-2;
			pnc[2].X = w-10; pnc[2].Y = h/2;
			lm.DrawPolygon(p,pnc);
 
			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_NOT

		/// <summary>
		/// This is the AND body with a bubble, so the output line starts at x=40 instead of x=35.
		/// </summary>
		public Bitmap Draw_NAND(int n) // porti nand cu n intrari
		{
			int w = 50;
			int h = 6 * (2 * n + 1);
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			for (int i = 1; i <= n; i++)
				lm.DrawLine(Pens.Black, new Point(0, 2 * i * 6 - 3), new Point(10, 2 * i * 6 - 3));
				
			lm.DrawLine(Pens.Black, new Point(40, h / 2), new Point(60, h / 2));
			
			Pen p = new Pen(Color.Black);
			lm.DrawLine(p,new Point(10,0),new Point(10,h-1));
			System.Drawing.Rectangle arcRect = new System.Drawing.Rectangle(- 15, 0, 50, h - 1);
			float startAngle = -90;
			float sweepAngle = 180;
			lm.DrawArc(p, arcRect, startAngle, sweepAngle);
			
			// The 4x4 circle spans x=36 to x=40, between the arc tip at 35 and the output start at
			// 40. For n=2 it spans y=13 to y=17 around the mid line at 15.
			lm.DrawEllipse(p,new Rectangle(w-14,h/2-2,4,4));
		
			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_NAND
		
		/// <summary>
		/// This is the OR body with the same bubble and output position as Draw_NAND.
		/// </summary>
		public Bitmap Draw_NOR(int n) // porti nor cu n intrari
		{
			int w = 50;
			int h = 6 * (2 * n + 1);
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			// These stubs reach x=13 instead of x=10, closer to the back arc, which bulges to
			// x=15.
			for (int i = 1; i <= n; i++)
				lm.DrawLine(Pens.Black, new Point(0, 2 * i * 6 - 3), new Point(13, 2 * i * 6 - 3));
				
			lm.DrawLine(Pens.Black, new Point(40, h / 2), new Point(60, h / 2));
			
			Pen p = new Pen(Color.Black);
			
			System.Drawing.Rectangle arcRect1 = new System.Drawing.Rectangle(5, 0, 10, h - 1);
			float startAngle = -90;	float sweepAngle = 180;
			lm.DrawArc(p, arcRect1, startAngle, sweepAngle);
			
			
			System.Drawing.Rectangle arcRect2 = new System.Drawing.Rectangle(- 15, 0, 50, h - 1);
			startAngle = -90; sweepAngle = 180;
			lm.DrawArc(p, arcRect2, startAngle, sweepAngle);
			
			lm.DrawEllipse(p,new Rectangle(w-14,h/2-2,4,4));
 
			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_NOR
		
		/// <summary>
		/// This is the XOR body with the bubble added and the output moved to start at x=40.
		/// </summary>
		public Bitmap Draw_NXOR(int n) // porti nxor cu n intrari
		{
			int w = 50;
			int h = 6 * (2 * n + 1);
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			for (int i = 1; i <= n; i++)
				lm.DrawLine(Pens.Black, new Point(0, 2 * i * 6 - 3), new Point(10, 2 * i * 6 - 3));
				
			lm.DrawLine(Pens.Black, new Point(40, h / 2), new Point(60, h / 2));
			
			Pen p = new Pen(Color.Black);
			
			
			System.Drawing.Rectangle arcRect1 = new System.Drawing.Rectangle(1, 0, 10, h - 1);
			float startAngle = -90;	float sweepAngle = 180;
			lm.DrawArc(p, arcRect1, startAngle, sweepAngle);
			
			System.Drawing.Rectangle arcRect = new System.Drawing.Rectangle(5, 0, 10, h - 1);
			startAngle = -90;	sweepAngle = 180;
			lm.DrawArc(p, arcRect, startAngle, sweepAngle);

			System.Drawing.Rectangle arcRect2 = new System.Drawing.Rectangle(- 15, 0, 50, h - 1);
			startAngle = -90;	sweepAngle = 180;
			lm.DrawArc(p, arcRect2, startAngle, sweepAngle);
			
			lm.DrawEllipse(p,new Rectangle(w-14,h/2-2,4,4));
 
			lm.Dispose(); p.Dispose();
			return bp;
			
		}//end Draw_NXOR
		
		/// <summary>
		/// Draws a 65x50 pushbutton; the offset x=3, y=3 shifts every shape away from the top-left
		/// edge.
		/// </summary>
		public Bitmap Draw_BUT_OFF() 
		{
			int w = 65;
			int h = 50;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			int x=3,y=3;
			// The six points outline a box seen at an angle. The front face runs from (3,23) to
			// (33,43), the top face recedes to y=13, and the right face recedes to x=48.
			Point[] pnc=new Point[6];
			pnc[0] = new Point(x,y+20);
			pnc[1] = new Point(x+15,y+10);
			pnc[2] = new Point(x+45,y+10);
			pnc[3] = new Point(x+45,y+30);
			pnc[4] = new Point(x+30,y+40);
			pnc[5] = new Point(x,y+40);
			
			Pen p = new Pen(Color.DarkRed);
			Pen p1 = new Pen(Color.Firebrick);
			Pen p2 = new Pen(Color.Black);
			Pen p3 = new Pen(Color.SandyBrown);
			
			// The fill comes first so that the outlines drawn after it stay visible on top.
			lm.FillPolygon(Brushes.Firebrick,pnc);
			lm.DrawRectangle(p,x,y+20,30,20);
			lm.DrawLine(p1,new Point(x,y+20),new Point(x+15,y+10));
			lm.DrawPolygon(p,pnc);
			// This edge, from the front face's corner at (33,23) to (48,13), separates the top
			// face from the right face.
			lm.DrawLine(p,new Point(x+30,y+20),new Point(x+45,y+10));
			// This black line from (43,33) to (58,33) is the output lead leaving the right face.
			lm.DrawLine(p2,new Point(x+40,y+30),new Point(x+55,y+30));
			// This stem runs from y=19 up to y=8 and carries the cap.
			lm.DrawLine(p2,new Point(x+21,y+16),new Point(x+21,y+5));
			// The cap spans y=3 to y=7, just above the stem's top end at y=8; Draw_BUT_ON moves
			// it.
			lm.DrawRectangle(p3,new Rectangle(x+14,y,15,4));
			lm.FillRectangle(Brushes.SandyBrown,new Rectangle(x+14,y,15,4));
 
			lm.Dispose(); p.Dispose(); p1.Dispose(); p2.Dispose(); p3.Dispose();
			return bp;
			
		}//end Draw_BUT_OFF
		
		/// <summary>
		/// Identical to Draw_BUT_OFF except for the cap's colour and vertical position.
		/// </summary>
		public Bitmap Draw_BUT_ON() 
		{
			int w = 65;
			int h = 50;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			int x=3,y=3;
			Point[] pnc=new Point[6];
			pnc[0] = new Point(x,y+20);
			pnc[1] = new Point(x+15,y+10);
			pnc[2] = new Point(x+45,y+10);
			pnc[3] = new Point(x+45,y+30);
			pnc[4] = new Point(x+30,y+40);
			pnc[5] = new Point(x,y+40);
			Pen p = new Pen(Color.DarkRed);
			Pen p1 = new Pen(Color.Firebrick);
			Pen p2 = new Pen(Color.Black);
			Pen p3 = new Pen(Color.Blue);
			
			
			lm.FillPolygon(Brushes.Firebrick,pnc);
			lm.DrawRectangle(p,x,y+20,30,20);
			lm.DrawLine(p1,new Point(x,y+20),new Point(x+15,y+10));
			lm.DrawPolygon(p,pnc);
			lm.DrawLine(p,new Point(x+30,y+20),new Point(x+45,y+10));
			lm.DrawLine(p2,new Point(x+40,y+30),new Point(x+55,y+30));
			lm.DrawLine(p2,new Point(x+21,y+16),new Point(x+21,y+5));
			// The cap is blue and shifted 4 pixels down to y=7 through y=11, so it overlaps the
			// top of the stem instead of sitting above it.
			lm.DrawRectangle(p3,new Rectangle(x+14,y+4,15,4));
			lm.FillRectangle(Brushes.Blue,new Rectangle(x+14,y+4,15,4));
			
		
			lm.Dispose(); p.Dispose(); p1.Dispose(); p2.Dispose(); p3.Dispose();
			return bp;
			
		}//end Draw_BUT_ON
		
		
		public Bitmap Draw_LED_OFF() 
		{
			// The 70x20 bitmap holds a body from x=15 to the right edge and a lead along y=10 to
			// its left.
			int w = 70;
			int h = 20;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			int x=0,y=0;
			lm.DrawRectangle(Pens.Firebrick,new Rectangle(x+15,y,55,20));
			lm.FillRectangle(Brushes.Firebrick,new Rectangle(x+15,y,55,20));
			lm.DrawLine(Pens.Black,new Point(x,y+10),new Point(x+15,y+10));
 
			lm.Dispose();
			return bp;
			
		}//end Draw_LED_OFF
		
		public Bitmap Draw_LED_ON() 
		{
			// The geometry matches Draw_LED_OFF; only the fill changes to green, while the
			// Firebrick outline stays.
			int w = 70;
			int h = 20;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			
			int x=0,y=0;
			
			lm.DrawRectangle(Pens.Firebrick,new Rectangle(x+15,y,55,20));
			lm.FillRectangle(Brushes.Green,new Rectangle(x+15,y,55,20));
			lm.DrawLine(Pens.Black,new Point(x,y+10),new Point(x+15,y+10));

 
			lm.Dispose();
			return bp;
			
		}//end Draw_LED_ON
		
		// afisaj cu 7 segmente pentru o cifra hexazecimala
		public Bitmap Draw_SSD (int val) 
		{
			// Draws a 40x54 hexadecimal digit: a 2-pixel frame and seven 2-pixel segments, pink
			// when lit and dim grey when unlit.
			int w = 40;
			int h = 54;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			int x=0,y=0;
			
			Pen p = new Pen(Color.Black,2);
			Pen pOFF = new Pen(Color.DimGray,2);
			Pen pON = new Pen(Color.Pink,2);
			
			
			bool a=false,b=false,c=false,d=false,e=false,f=false,g=false;
			
			// For any non-negative val, one pass of %16 already yields 0 to 15; for example, 27
			// becomes 11. Negative values skip the loop unchanged.
			while (val >=16)
				val %=16;
			// The letters match the segments drawn below: a is the top, g the middle and d the
			// bottom; f and e are the upper and lower left; b and c are the upper and lower right.
			// For example, 11 lights c, d, e, f and g.
			switch(val) 
			{
				case 0 : a=b=c=d=e=f=true;
					break;
				case 1 : b=c=true;
					break;
				case 2 : a=b=g=e=d=true;
					break;
				case 3 : a=b=g=c=d=true;
					break;
				case 4 : b=g=f=c=true;
					break;
				case 5 : a=c=d=f=g=true;
					break;
				case 6 : a=c=d=e=f=g=true;
					break;
				case 7 : a=b=c=true;
					break;
				case 8 : a=b=c=d=e=f=g=true;
					break;
				case 9 : a=b=c=d=f=g=true;
					break;
				case 10 : a=b=c=e=f=g=true;
					break;
				case 11 : g=e=f=d=c=true;
					break;
				case 12 : d=e=g=true;
					break;
				case 13 : b=c=d=e=g=true;
					break;
				case 14 : a=d=e=f=g=true;
					break;
				case 15 : a=e=f=g=true;
					break;
				// A value of -1 leaves every segment off, giving a blank digit. Any other negative
				// value reaches default and lights a, d and g, the three horizontal bars.
				case -1 : 
					break;
				default : a=d=g=true;
					break;		
			}
			
			
			// This grey fill covers the whole bitmap, so grey is the background seen behind the
			// frame and segments.
			lm.Clear(Color.Gray);
			lm.DrawRectangle(p,x+1,y+1,w-2,h-2);
			
			// The segments share end points at x=11 and x=29 and at y=6, y=27 and y=48. Each
			// vertical segment therefore spans exactly between two horizontal ones.
			lm.DrawLine(a?pON:pOFF,x+11,y+6,x+29,y+6);
			lm.DrawLine(g?pON:pOFF,x+11,y+27,x+29,y+27);
			lm.DrawLine(d?pON:pOFF,x+11,y+48,x+29,y+48);
			lm.DrawLine(f?pON:pOFF,x+11,y+6,x+11,y+27);
			lm.DrawLine(e?pON:pOFF,x+11,y+27,x+11,y+48);
			lm.DrawLine(b?pON:pOFF,x+29,y+6,x+29,y+27);
			lm.DrawLine(c?pON:pOFF,x+29,y+27,x+29,y+48);
			
			lm.Dispose(); p.Dispose(); pOFF.Dispose(); pON.Dispose();
			return bp;
			
		}//end Draw_SSD
		
		/// <summary>
		/// Draws the same digit and segment mapping as Draw_SSD, plus two small arrow triangles in
		/// the left margin.
		/// </summary>
		public Bitmap Draw_INP (int val) 
		{
			int w = 40;
			int h = 54;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.White);
			int x=0,y=0;
			
			Pen p = new Pen(Color.Black,2);
			Pen pOFF = new Pen(Color.DimGray,2);
			Pen pON = new Pen(Color.Pink,2);
			
			
			bool a=false,b=false,c=false,d=false,e=false,f=false,g=false;
			
			while (val >=16)
				val %=16;
			switch(val) 
			{
				case 0 : a=b=c=d=e=f=true;
					break;
				case 1 : b=c=true;
					break;
				case 2 : a=b=g=e=d=true;
					break;
				case 3 : a=b=g=c=d=true;
					break;
				case 4 : b=g=f=c=true;
					break;
				case 5 : a=c=d=f=g=true;
					break;
				case 6 : a=c=d=e=f=g=true;
					break;
				case 7 : a=b=c=true;
					break;
				case 8 : a=b=c=d=e=f=g=true;
					break;
				case 9 : a=b=c=d=f=g=true;
					break;
				case 10 : a=b=c=e=f=g=true;
					break;
				case 11 : g=e=f=d=c=true;
					break;
				case 12 : d=e=g=true;
					break;
				case 13 : b=c=d=e=g=true;
					break;
				case 14 : a=d=e=f=g=true;
					break;
				case 15 : a=e=f=g=true;
					break;
				case -1 : 
					break;
				default : a=d=g=true;
					break;		
			}
			
			
			lm.Clear(Color.Gray);
			lm.DrawRectangle(p,x+1,y+1,w-2,h-2);
			
			// The first triangle points up, with its apex at (5,17) and its base on y=24. The
			// array is then reused for a downward triangle with its apex at (5,36) and its base on
			// y=30. Both sit at x=2 through x=8, left of the segments at x=11.
			Point [] pnc=new Point[3];
			
			pnc[0].X = x+5;pnc[0].Y = y+17;
			pnc[1].X = x+2;pnc[1].Y = y+24;
			pnc[2].X = x+8;pnc[2].Y = y+24;
			Pen pn = new Pen(Color.Black);
			
			lm.DrawPolygon(pn,pnc);
			
			pnc[0].X = x+5;pnc[0].Y = y+36;
			pnc[1].X = x+2;pnc[1].Y = y+30;
			pnc[2].X = x+8;pnc[2].Y = y+30;
			
			lm.DrawPolygon(pn,pnc);
			
			
			lm.DrawLine(a?pON:pOFF,x+11,y+6,x+29,y+6);
			lm.DrawLine(g?pON:pOFF,x+11,y+27,x+29,y+27);
			lm.DrawLine(d?pON:pOFF,x+11,y+48,x+29,y+48);
			lm.DrawLine(f?pON:pOFF,x+11,y+6,x+11,y+27);
			lm.DrawLine(e?pON:pOFF,x+11,y+27,x+11,y+48);
			lm.DrawLine(b?pON:pOFF,x+29,y+6,x+29,y+27);
			lm.DrawLine(c?pON:pOFF,x+29,y+27,x+29,y+48);
			
			lm.Dispose(); p.Dispose(); pOFF.Dispose(); pON.Dispose(); pn.Dispose();
			return bp;
			
		}//end Draw_INP
		
		public Bitmap Draw_CLK (int n) 
		{
			// Draws a 40x30 blue tile with a white up triangle and down triangle at x=22 through
			// x=28, and n as white bold text at (8,6).
			int w = 40;
			int h = 30;
			Bitmap bp = new Bitmap(w, h);
			Graphics lm = Graphics.FromImage(bp);
			
			lm.Clear(Color.Blue);
			
			Point [] pnc=new Point[3];
			pnc[0].X = 25;	pnc[0].Y = 5;
			pnc[1].X = 22;	pnc[1].Y = 12;
			pnc[2].X =28;	pnc[2].Y = 12;
			
			Pen p = new Pen(Color.White);			
			lm.DrawPolygon(p,pnc);
			
			
			// The point array can be overwritten here because DrawPolygon has already drawn the
			// first triangle.
			pnc[0].X = 22;	pnc[0].Y = 18;
			pnc[1].X = 28;	pnc[1].Y = 18;
			pnc[2].X =25;	pnc[2].Y = 24;
			
			
			lm.DrawPolygon(p,pnc);
			
			Font f = new System.Drawing.Font("Arial",8,FontStyle.Bold);
			lm.DrawString(n.ToString(),f,Brushes.White,new PointF(8,6));
			// The font is created per call, so it is disposed along with the Graphics and the pen.
			lm.Dispose(); p.Dispose(); f.Dispose();
			return bp;
			
		
		} // end CLK

	}//end class DrawGates
		
	
		
}//end namespace
