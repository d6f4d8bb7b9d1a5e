using System;
using System.IO;
using System.Linq;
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

        public T Find<T>(string controlName, Form form = null) where T : Control
        {
            return Ui(() => (T)(form ?? Form).Controls.Find(controlName, true)[0]);
        }

        public string Text(string controlName, Form form = null)
        {
            Control c = Find<Control>(controlName, form);
            return Ui(() => c.Text);
        }

        public void SetText(string controlName, string text, Form form = null)
        {
            Control c = Find<Control>(controlName, form);
            Ui(() => c.Text = text);
        }

        /// <summary>Clicks a button; it does not wait, since a click may open a modal dialog.</summary>
        public void Click(string controlName, Form form = null)
        {
            Button b = Find<Button>(controlName, form);
            Form.BeginInvoke(new Action(b.PerformClick));
        }

        public void Check(string controlName, Form form = null)
        {
            CheckBox c = Find<CheckBox>(controlName, form);
            Ui(() => c.Checked = true);
        }

        /// <summary>Presses a key in a text box (its KeyUp event, as the window gets it).</summary>
        public void Key(string controlName, Keys key)
        {
            Control c = Find<Control>(controlName);
            System.Reflection.MethodInfo onKeyUp = typeof(Control).GetMethod("OnKeyUp",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Ui(() => onKeyUp.Invoke(c, new object[] { new KeyEventArgs(key) }));
        }

        /// <summary>Picks the combo box entry, as a user does.</summary>
        public void Select(string controlName, string item)
        {
            ComboBox c = Find<ComboBox>(controlName);
            Harness.WaitFor(() => Ui(() => c.Items.Contains(item)), 10000, item + " in " + controlName);
            Ui(() => c.SelectedItem = item);
        }

        /// <summary>The open settings dialog (shown modally by the Settings button).</summary>
        public Form Dialog()
        {
            Form dlg = null;
            Harness.WaitFor(() => (dlg = Ui(() => Application.OpenForms.OfType<SettingsDialog>().FirstOrDefault())) != null, 5000, "the settings dialog");
            return dlg;
        }

        /// <summary>Waits for the settings dialog to have closed.</summary>
        public void WaitDialogClosed()
        {
            Harness.WaitFor(() => Ui(() => Application.OpenForms.OfType<SettingsDialog>().Count() == 0), 5000, "the dialog to close");
        }

        public void WaitText(string controlName, string text, int timeoutMs = 10000, Form form = null)
        {
            if (!Harness.Until(() => Text(controlName, form) == text, timeoutMs))
                throw new TimeoutException(controlName + " shows \"" + Text(controlName, form) + "\", not \"" + text + "\"");
        }

        public void Dispose()
        {
            try { Form.BeginInvoke(new Action(Form.Close)); } catch (Exception) { }
            thread.Join(10000);
        }
    }
}
