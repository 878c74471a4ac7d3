using System;
using System.Windows.Forms;

namespace Fixer
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Plugins are found next to the executable.
            Application.Run(new MainWindow(PluginLoader.Load(AppDomain.CurrentDomain.BaseDirectory)));
        }
    }
}
