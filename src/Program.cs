using System;
using System.Windows.Forms;

namespace Logic_Circuit_Designer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // LCD is the main window and runs the message loop until it closes.
            Application.Run(new LCD());
        }
    }
}
