using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The add-in's tests share the preference folder and the update URL that they set.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenbeZo.Tests
{
    /// <summary>
    /// Answers the dialogs that the add-in shows, as a user would.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Once a form of type T is shown, runs action on it and closes it.
        /// </summary>
        public static void Handle<T>(Action<T> action) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                Application.Idle -= idle;
                action(form);
                if (form.Visible)
                    form.Close();
            };
            Application.Idle += idle;
        }

        /// <summary>
        /// Handles the UI thread's messages until condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(sw.ElapsedMilliseconds < 20000, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
