/*
 * Starts the main application: visual styles and GDI text rendering are set before any window
 * exists, then BelvaliaMainForm runs on the STA thread until closed.
 */
using System;
using System.Windows.Forms;

namespace BelvaliaMain
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new BelvaliaMainForm());
        }
    }
}
