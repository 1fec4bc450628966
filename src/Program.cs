using System;
using System.Linq;
using System.Windows.Forms;

namespace CarteleriaDigitalTool
{
    static class Program
    {
        /// <summary>
        /// The scheduled task passes "/start", which begins the START countdown at once.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain(args.Contains("/start")));
        }
    }
}
