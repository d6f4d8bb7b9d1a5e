namespace UsbPot
{
    using System;
    using System.Windows.Forms;
    using UsbPotLib;

    /// <summary>
    /// One view model drives the window: MainForm, or DevMainForm when the first argument is
    /// "/dev".
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MainViewModel vm = new MainViewModel();
            if (args.Length > 0 && args[0] == "/dev")
            {
                Application.Run(new DevMainForm(vm));
            }
            else
            {
                Application.Run(new MainForm(vm));
            }
        }
    }
}
