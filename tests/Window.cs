using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DigitalIntercomLib;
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

        /// <summary>
        /// Runs a handler that ends with a message box, and closes the box as a user would.
        /// </summary>
        public static void RunToMessage(Action<MainForm> action)
        {
            IAsyncResult run = form.Value.BeginInvoke((MethodInvoker)(() => action(form.Value)));
            Form box = null;
            for (int i = 0; i < 600 && box == null; i++)
            {
                Thread.Sleep(50);
                box = (Form)form.Value.Invoke((Func<Form>)(() => Application.OpenForms.Cast<Form>().FirstOrDefault(open => open != form.Value)));
            }
            form.Value.Invoke((MethodInvoker)(() => box.Close()));
            form.Value.EndInvoke(run);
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

        /// <summary>
        /// Shows the compound as File > Open shows the project it has read.
        /// </summary>
        public static void Open(this MainForm f, Compound compound)
        {
            typeof(MainForm).GetField("compound", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, compound);
            f.Call("EnableProjectOpenItems", true);
            f.Call("addTreeViewItem", compound, null);
        }

        /// <summary>
        /// Selects the node that shows the item, as a click on it does.
        /// </summary>
        public static void SelectNode(this MainForm f, object item)
        {
            TreeView tree = f.Get<TreeView>("compoundTreeView");
            Func<TreeNodeCollection, TreeNode> find = null;
            find = nodes => nodes.Cast<TreeNode>().Select(node => node.Tag == item ? node : find(node.Nodes)).FirstOrDefault(node => node != null);
            tree.SelectedNode = find(tree.Nodes);
        }
    }
}
