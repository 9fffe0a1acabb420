/*
 * Starts the Windows Forms app on a single-threaded apartment thread, turns on visual styles and
 * runs a picProg form until it closes.
 */
using System;
using System.Windows.Forms;

namespace PIC_PGM
    {
    static class Program
        {
        [STAThread]
        static void Main()
            {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new picProg());
            }
        }
    }
