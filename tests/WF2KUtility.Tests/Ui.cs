using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WFModuleStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WF2KUtility.Tests
{
    // Drives the program's forms on one UI thread, the way a user's clicks reach their handlers
    static class Ui
    {
        /// <summary>
        /// The forms' handlers and controls are private, so they are reached by reflection.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Run(Action action)
        {
            Exception error = null;
            // The exception is caught on the UI thread and rethrown on the test thread.
            Thread t = new Thread(() => { try { action(); } catch (Exception e) { error = e; } });
            // WinForms needs a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (error != null)
                throw new Exception("on the UI thread: " + error.Message, error);
        }

        // The stand-in modules the tests talk to, on loopback
        public static StandIn Modules(params string[] args)
        {
            StandIn standIn = new StandIn(args.Length > 0 ? args
                : new[] { "WF-2019@127.0.0.1", "WF-2017@127.0.0.2", "EIP_2042@127.0.0.3", "EIP_2051@127.0.0.4" });
            standIn.Start();
            return standIn;
        }

        public static T Get<T>(object o, string name)
        {
            // Reflection does not return private fields declared in a base type, so each base type
            // is searched in turn.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return (T)f.GetValue(o);
            }
            // A wrong name fails here rather than returning null.
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void Click(object form, string handler)
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(handler, Any);
                if (m != null) { m.Invoke(form, new object[] { form, EventArgs.Empty }); return; }
            }
            throw new MissingMethodException(form.GetType().Name, handler);
        }

        /// <summary>
        /// Messages are pumped between checks so handlers on this thread can run; the check is
        /// repeated after the deadline.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int ms = 8000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        public static MainForm Main()
        {
            MainForm main = new MainForm();
            main.Show();
            return main;
        }

        // Network Scan, then a click on the row of the module at that address, as a user opens its diagnostic
        public static void Scan(MainForm main, string select = null)
        {
            main.btnNetworkScan_Click(main, EventArgs.Empty);
            DataGridView grid = Get<DataGridView>(main, "dgvDeviceList");
            // The scan is over only when rows exist and the scan button is enabled again.
            Assert.True(WaitFor(() => grid.RowCount > 0 && Get<Button>(main, "btnNetworkScan").Enabled));
            if (select != null)
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == select).Cells[0];
        }

        public static void Diagnostic<T>(MainForm main, string ip, Action<T> script) where T : Form
        {
            Scan(main, ip);
            Modal<T>(() => Click(main, "btnDiagnostic_Click"), form =>
            {
                ListView channels = Get<ListView>(form, "lvChOverview");
                // "*****" and "0.0000" are the first channel's values before real data arrives.
                Assert.True(WaitFor(() => form.Text.EndsWith("- Connect") && !new[] { "*****", "0.0000" }.Contains(channels.Items[0].SubItems[2].Text)));
                script(form);
            });
        }

        public static string[] Column(Form form, int column)
        {
            return Get<ListView>(form, "lvChOverview").Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        public static void SelectChannel(Form form, int ch)
        {
            ListView channels = Get<ListView>(form, "lvChOverview");
            channels.SelectedIndices.Clear();
            channels.Items[ch].Selected = true;
            // The result is not checked; a selection that is not shown within 2 s is left as it
            // is.
            WaitFor(() => Get<GroupBox>(form, "gbxSelCh").Text.EndsWith("(" + ch + ")"), 2000);
        }

        // The values the module's holding registers hold
        public static ushort[] Registers(WFModuleStandIn.Module module, int from, int count)
        {
            lock (module) return module.Holding.Skip(from).Take(count).ToArray();
        }

        // Runs open() (which shows a modal form) and, once that form is up, script(form); then closes it
        public static void Modal<T>(Action open, Action<T> script, string typeName = null) where T : Form
        {
            Exception error = null;
            T form = null;
            // This WinForms timer ticks on this thread, so it fires inside the loop of the modal
            // form that open() runs.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The newest open form of the type is taken, and typeName narrows it to one class.
                form = Application.OpenForms.OfType<T>().LastOrDefault(f => typeName == null || f.GetType().Name == typeName);
                if (form == null) return;
                // The timer is stopped before the script runs, so the script runs only once.
                timer.Stop();
                try { script(form); } catch (Exception ex) { error = ex; }
                // Closing the form lets open() return.
                form.Close();
            };
            timer.Start();
            open();
            timer.Dispose();
            if (form != null)
                form.Dispose();     // mono's finalizer of an undisposed dialog fails at exit
            if (error != null)
                throw new Exception("in " + typeof(T).Name + ": " + error.Message, error);
        }

        // The text of the message box that open() shows, or null
        public static string Message(Action open)
        {
            string text = null;
            // The message box is found by its class name, and its text is read from a field.
            Modal<Form>(open, box => text = Get<string>(box, "msgbox_text"), "MessageBoxForm");
            return text;
        }

        public static string Log(Form form)
        {
            // The lines are joined so that Contains matches any one of them.
            return string.Join("\n", Get<ListBox>(form, "lbLog").Items.Cast<object>());
        }
    }
}
