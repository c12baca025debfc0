/*
 * Entry point: opens the main window and runs the Windows Forms message loop until it closes.
 */
using System;
using System.Windows.Forms;
using AcquisitionWinForms;

namespace SiteSurvey
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }
}
