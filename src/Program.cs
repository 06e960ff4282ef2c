/*
 * Enables visual styles and the default text rendering, then runs a Main form as the application's
 * message loop until it is closed.
 */
using System;
using ChameleonBAG;
using System.Windows.Forms;
using System.Media;

namespace ChameleonBAG

{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run( new Main() );
        }

    }
}
