using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrariRix.Tests
{
    /// <summary>
    /// The device stand-in (stubs/devices.py), started with a registry of its own that this process
    /// reads through STUB_SERIAL_PORTS.
    /// </summary>
    public sealed class Devices : IDisposable
    {
        private readonly Process _process;
        private readonly List<string> _said = new List<string>();
        private readonly string _registry = Path.GetTempFileName();

        public Devices(string options = "")
        {
            string script = Path.Combine(Root, "stubs", "devices.py");
            ProcessStartInfo info = new ProcessStartInfo("python3", "-u \"" + script + "\" " + options) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["STUB_SERIAL_PORTS"] = _registry;
            _process = Process.Start(info);
            _process.OutputDataReceived += (s, e) => { lock (_said) { if (e.Data != null) _said.Add(e.Data); } };
            _process.BeginOutputReadLine();
            Environment.SetEnvironmentVariable("STUB_SERIAL_PORTS", _registry);
            Wait.Until(() => Said("ready"), 10);
        }

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "stubs", "devices.py")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        public string[] Lines
        {
            get { lock (_said) { return _said.ToArray(); } }
        }

        public bool Said(string line)
        {
            return Lines.Contains(line);
        }

        /// <summary>The port the stand-in serves a device on ("adaptor" or "board").</summary>
        public string Port(string device)
        {
            return Lines.First(l => l.StartsWith(device + " ")).Substring(device.Length + 1);
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            File.Delete(_registry);
            Environment.SetEnvironmentVariable("STUB_SERIAL_PORTS", null);
        }
    }

    public static class Wait
    {
        public static void Until(Func<bool> condition, double seconds)
        {
            For(() => condition() ? "" : null, seconds);
        }

        /// <summary>Polls until value gives something other than null; an exception counts as null.</summary>
        public static T For<T>(Func<T> value, double seconds) where T : class
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                try
                {
                    T result = value();
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (Exception) when (DateTime.Now < limit)
                {
                }
                Assert.True(DateTime.Now < limit, "Timed out waiting");
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// The program started as a user starts it, through Program.Main, and used through its window:
    /// its controls' own events, the chart's mouse handling and its dialogs. Every start runs on
    /// the same thread, the one Mono's Windows Forms driver was first used on.
    /// </summary>
    public sealed class App : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly BlockingCollection<Action> Starts = new BlockingCollection<Action>();
        private readonly ManualResetEvent _ended = new ManualResetEvent(false);

        static App()
        {
            Thread thread = new Thread(() => { foreach (Action start in Starts.GetConsumingEnumerable()) start(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public App()
        {
            Starts.Add(() =>
            {
                typeof(Display).Assembly.EntryPoint.Invoke(null, null);
                // The window's last idle moments may have asked the loop more than once to end:
                // those requests go, so that the next start's loop runs.
                Application.DoEvents();
                _ended.Set();
            });
            Window = Wait.For(() => Application.OpenForms.OfType<Display>().FirstOrDefault(f => f.IsHandleCreated && f.Visible), 30);
        }

        public Display Window { get; private set; }

        public bool Running
        {
            get { return !_ended.WaitOne(0); }
        }

        public string Status
        {
            get { return Do(() => Get<ToolStripStatusLabel>("tsStatusLabel").Text); }
        }

        public T Get<T>(string field)
        {
            return (T)Field(Window, field);
        }

        public T Do<T>(Func<T> action)
        {
            return (T)Run(action);
        }

        public void Do(Action action)
        {
            Run(action);
        }

        /// <summary>Runs an action on the window's thread and waits a minute at most for it.</summary>
        private object Run(Delegate action)
        {
            IAsyncResult result = Window.BeginInvoke(action);
            Assert.True(result.AsyncWaitHandle.WaitOne(60000), "The window's thread answers");
            return Window.EndInvoke(result);
        }

        /// <summary>Queues an action that opens a modal dialog or loops, without waiting for it.</summary>
        public void Post(Action action)
        {
            Window.BeginInvoke(action);
        }

        public void WaitStatus(string start, double seconds)
        {
            Wait.Until(() => (Status ?? "").StartsWith(start), seconds);
        }

        /// <summary>Raises a control's protected event method, as its window messages do.</summary>
        public static void Raise(object control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, Hidden).Invoke(control, new object[] { e });
        }

        /// <summary>A mouse press and release at a point of a control.</summary>
        public void Click(string control, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Drag(control, x, y, x, y, button);
        }

        public void Drag(string control, int x1, int y1, int x2, int y2, MouseButtons button = MouseButtons.Left)
        {
            Do(() =>
            {
                Control target = Get<Control>(control);
                Raise(target, "OnMouseDown", new MouseEventArgs(button, 1, x1, y1, 0));
                Raise(target, "OnMouseMove", new MouseEventArgs(button, 0, x2, y2, 0));
                Raise(target, "OnClick", new MouseEventArgs(button, 1, x2, y2, 0));
                Raise(target, "OnMouseClick", new MouseEventArgs(button, 1, x2, y2, 0));
                Raise(target, "OnMouseUp", new MouseEventArgs(button, 1, x2, y2, 0));
            });
        }

        /// <summary>Picks an item of a chart's context menu.</summary>
        public void Menu(string item)
        {
            Post(() => Raise(Get<ToolStripMenuItem>(item), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)));
        }

        /// <summary>Answers the message box the window shows and returns its text.</summary>
        public string Answer(DialogResult result)
        {
            Form box = Wait.For(() => Do(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)), 20);
            Post(() => box.DialogResult = result);
            return (string)Field(box, "msgbox_text");
        }

        /// <summary>
        /// Fills the save dialog the window shows: file type, then name, then Save; without a path,
        /// cancels it.
        /// </summary>
        public void SaveAs(string dialog, int filterIndex, string path)
        {
            SaveFileDialog saveDialog = Get<SaveFileDialog>(dialog);
            Form form = (Form)typeof(CommonDialog).GetField("form", Hidden).GetValue(saveDialog);
            Wait.Until(() => form.Visible, 20);
            Post(() =>
            {
                if (path == null)
                {
                    ((Button)Field(saveDialog, "cancelButton")).PerformClick();
                    return;
                }
                ((ComboBox)Field(saveDialog, "fileTypeComboBox")).SelectedIndex = filterIndex - 1;
                ((ComboBox)Field(saveDialog, "fileNameComboBox")).Text = path;
                ((Button)Field(saveDialog, "openSaveButton")).PerformClick();
            });
            Wait.Until(() => !form.Visible, 20);
        }

        /// <summary>Closes the window, confirming, and waits for Program.Main to return.</summary>
        public void Dispose()
        {
            if (Running)
            {
                Post(() => Window.Close());
                Answer(DialogResult.Yes);
                Assert.True(_ended.WaitOne(30000), "Program.Main returns once the window is closed");
            }
        }

        private static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Hidden);
                if (field != null)
                {
                    return field.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}

namespace DrariRix.Tests
{
    using DrariRix.Libraries;

    /// <summary>
    /// The waveform the stand-in's modules and board send: ax = sin(pi t), ay = 0.5 cos(pi t),
    /// az = 1 g, wx = 200 sin(pi t), wy = 200 cos(pi t), wz = 50 deg/s.
    /// </summary>
    public static class Waveform
    {
        public static void Check(IEnumerable<Measure> measures)
        {
            foreach (Measure m in measures)
            {
                Assert.InRange(m.accX * m.accX + 4 * m.accY * m.accY, 0.995, 1.005);
                Assert.InRange(m.accZ, 0.999, 1.001);
                Assert.InRange(m.angularRateX * m.angularRateX + m.angularRateY * m.angularRateY, 39800, 40200);
                Assert.InRange(m.angularRateZ, 49.9, 50.1);
            }
        }
    }
}
