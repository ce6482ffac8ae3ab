/*
 * A 6x6 user control that holds a boolean; setting it through Val also recolours the control, blue
 * for true and red for false. Both constructors mark it Valid and set false through Val so that it
 * starts red, and the second also places it at (x,y).
 */
using System.Drawing;
using System.Windows.Forms;

namespace Logic_Circuit_Designer
{
	public class Pct : System.Windows.Forms.UserControl
	{
		public bool leftexit;
		
		public bool Valoare;
		public bool Valid;
		
		public bool Val 
		{
			get
			{
				return Valoare;
			}
			set
			{
				Valoare = value;
				if (Valoare) BackColor = Color.Blue;
				else BackColor = Color.Red;
			}
		}
		
	    public Pct()
		{
			
			Valid = true;
			Val =false;
			Width = Height = 6;
			
		}
		
		public Pct(int x,int y)
		{
			
			Valid = true;
			Val =false;
			Width = Height = 6;
			Left = x;
			Top = y;
		}
		
	}
}
