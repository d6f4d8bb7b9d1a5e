using System;
using System.Windows.Forms;
using UsbPotBackEndLib;

namespace UsbPotBackEnd
{
    /// <summary>
    /// Started by the front end as "UsbPotBackEnd.exe PIPENAME 42"; the view model reads the pipe
    /// name from the command line itself.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(new MainViewModel()));
        }
    }
}
