/*
 * Loads the shared settings before the window is created, so FormMain's constructor reads them,
 * and sends any exception escaping startup or the message loop to Error.ShowExit.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace IxteVex
{
    static class Program
    {
        /// <summary>
        /// The INI settings file, beside the program.
        /// </summary>
        public static string FileSetting = Path.Combine(Application.StartupPath, "IxteVex.ini");
        public static ClassSetting cSetting = new ClassSetting();

        [STAThread]
        static void Main()
        {
            try
            {
                cSetting.LoadSetting();
                Application.EnableVisualStyles();
                Application.Run(new FormMain());
            }
            catch (Exception ex) { Error.ShowExit(ex); }
        }
    }
}
