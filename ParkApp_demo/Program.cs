/*
 * Entry point: enables visual styles, then runs FormMain on an STA thread until that form closes.
 */
using System;
using System.Windows.Forms;

namespace ParkApp_demo
{
    static class Program
    {
        /// <summary>
        /// Uygulamanın ana noktası.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}
