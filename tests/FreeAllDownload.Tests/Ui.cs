using System;
using System.Threading;
using System.Windows.Forms;

namespace FreeAllDownload.Tests
{
    /// <summary>
    /// One UI thread for the whole test run: every form and control is created and driven on it,
    /// as the program itself does on its main thread.
    /// </summary>
    public static class Ui
    {
        private static readonly Control marshal;

        static Ui()
        {
            var ready = new ManualResetEvent(false);
            Control c = null;
            Exception failure = null;
            var t = new Thread(() =>
            {
                try
                {
                    c = new Control();
                    c.CreateControl();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                ready.Set();
                if (failure == null)
                    Application.Run();
            });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            ready.WaitOne();
            if (failure != null)
                throw new InvalidOperationException("The UI thread could not start (no display?)", failure);
            marshal = c;
        }

        /// <summary>Runs the function on the UI thread and returns its result.</summary>
        public static T Run<T>(Func<T> f)
        {
            return (T)marshal.Invoke(f);
        }

        public static void Run(Action a)
        {
            marshal.Invoke(a);
        }

        /// <summary>Lets the UI thread process its messages until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (Run(condition))
                    return true;
                Thread.Sleep(50);
            }
            return Run(condition);
        }
    }
}
