/*
 * Starts the Windows Forms application with visual styles and GDI+ text rendering, then runs the
 * visualizer form until it closes.
 */
using System;
using System.Windows.Forms;

namespace BelvaliaVisualizer
{
    static class Program
    {
        /// <summary>
        ///   アプリケーションのメインエントリポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run( new BelvaliaVisualizerForm() );
        }
    }
}
