using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Ralronix.Tests.UI
{
    /// <summary>
    /// Runs a call that shows a modal dialog on its own STA thread and drives the dialog with
    /// steps that a timer polls every 50 ms; each step returns true when done. After 20 s, or
    /// when a step throws, the thread's forms are closed and the test fails.
    /// </summary>
    internal static class UiDriver
    {
        public static T Run<T>(Func<T> show, params Func<bool>[] steps)
        {
            T result = default(T);
            Exception error = null;
            int nStep = 0;
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 50;
                Stopwatch sw = Stopwatch.StartNew();
                timer.Tick += (s, e) =>
                {
                    try
                    {
                        if (sw.Elapsed > TimeSpan.FromSeconds(20))
                            throw new TimeoutException("UI step " + nStep + " did not complete");
                        if (nStep < steps.Length && steps[nStep]())
                            nStep++;
                    }
                    catch (Exception ex)
                    {
                        timer.Stop();
                        error = ex;
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                            f.Close();
                    }
                };
                timer.Start();
                try
                {
                    result = show();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                timer.Stop();
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception("UI failed at step " + nStep, error);
            Assert(nStep == steps.Length, "the dialog closed at step " + nStep + " of " + steps.Length);
            return result;
        }

        private static void Assert(bool b, string message)
        {
            if (!b)
                throw new Exception(message);
        }

        /// <summary>
        /// The open form with that caption and type name, or null.
        /// </summary>
        public static Form Form(string text, string typeName)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == text && f.GetType().Name == typeName);
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string name)
        {
            Get<Button>(form, name).PerformClick();
        }
    }
}
