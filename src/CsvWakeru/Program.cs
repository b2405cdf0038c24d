/*
 * Starts the Windows Forms app by enabling visual styles and running MainForm on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace CsvWakeru
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Forms.MainForm());
        }
    }
}
