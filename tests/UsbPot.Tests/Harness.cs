using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace UsbPot.Tests
{
    /// <summary>
    /// Waits with a bound, and runs a window on its own UI thread the way Program.Main does.
    /// </summary>
    static class Harness
    {
        /// <summary>
        /// The build folder (where the test assembly lies): the front end starts UsbPotBackEnd.exe
        /// from the current directory, so the tests work from there.
        /// </summary>
        public static string BuildDir
        {
            get { return Path.GetDirectoryName(new Uri(typeof(Harness).Assembly.CodeBase).LocalPath); }
        }

        public static bool Until(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Thread.Sleep(50);
            }
            return condition();
        }

        public static void WaitFor(Func<bool> condition, int timeoutMs, string what)
        {
            if (!Until(condition, timeoutMs))
                throw new TimeoutException("Timed out waiting for " + what);
        }
    }

    /// <summary>
    /// A form shown by Application.Run on an STA thread; Dispose closes it (running its
    /// FormClosing) and waits for the thread to end.
    /// </summary>
    sealed class FormHost : IDisposable
    {
        public Form Form;
        private Thread thread;

        public FormHost(Func<Form> create)
        {
            Directory.SetCurrentDirectory(Harness.BuildDir);
            Exception error = null;
            thread = new Thread(() =>
            {
                try
                {
                    Form = create();
                    Application.Run(Form);
                }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Harness.WaitFor(() => error != null || (Form != null && Form.IsHandleCreated && Form.Visible), 10000, "the window");
            if (error != null) throw new Exception("The window did not open", error);
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public string Text(string controlName)
        {
            return Ui(() => Form.Controls.Find(controlName, true)[0].Text);
        }

        public void Click(string controlName)
        {
            Ui(() => { ((Button)Form.Controls.Find(controlName, true)[0]).PerformClick(); return 0; });
        }

        public void Dispose()
        {
            try { Form.BeginInvoke(new Action(Form.Close)); } catch (Exception) { }
            thread.Join(10000);
        }
    }
}
