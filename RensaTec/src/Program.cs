/*
 * Runs the Windows Forms message loop on the main page.
 */
using System;
using System.Windows.Forms;

namespace RensaTec
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new CMainPage());
        }
    }
}
