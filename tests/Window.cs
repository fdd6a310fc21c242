using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DigitalIntercomLib.Units;
using VideoEntryPhoneConfigurator;

namespace Tests
{
    /// <summary>
    /// The configurator's window, started once by the program's own Main on a thread of its own.
    /// Tests act through its handlers, on that thread.
    /// </summary>
    static class Window
    {
        static readonly Lazy<MainForm> form = new Lazy<MainForm>(() =>
        {
            // The window starts the units' listener itself, as at a program start.
            DigitalIntercomUnitsCollection.DestroyInstance();
            Thread ui = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            while (true)
            {
                MainForm started = Application.OpenForms.Count > 0 ? Application.OpenForms[0] as MainForm : null;
                if (started != null && started.IsHandleCreated && started.Visible)
                    return started;
                Thread.Sleep(50);
            }
        });

        public static void Run(Action<MainForm> action)
        {
            form.Value.Invoke((MethodInvoker)(() => action(form.Value)));
        }

        public static object Call(this MainForm f, string method, params object[] args)
        {
            try
            {
                return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(f, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static T Get<T>(this MainForm f, string field)
        {
            return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }

        /// <summary>
        /// Drops the open project and starts a new one, as File > New does on a fresh window.
        /// </summary>
        public static void NewProject(this MainForm f)
        {
            typeof(MainForm).GetField("compound", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, null);
            f.Call("newProjectToolStripMenuItem_Click", null, EventArgs.Empty);
        }
    }
}
