using System;
using System.Windows.Forms;

namespace ReconInventoryCountAdmin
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

            // This form is the only window, so closing it after an import ends the application.
            Application.Run(new frmCountResults());
        }
    }
}
