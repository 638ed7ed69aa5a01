using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

using System.Security.AccessControl;
using System.IO;
using System.Security.Principal;


namespace DrariRix
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Create or append to the trace log file
            using (FileStream fs = new FileStream("DrariRix.log", FileMode.Append))
            {
                TextWriterTraceListener fichierTraces = new TextWriterTraceListener(fs);
                Trace.Listeners.Clear();	// comment this line if you want Trace.WriteIf to make an assertion the first time (failure case in defaut debug mode)
                Trace.Listeners.Add(fichierTraces);
                // Each trace write reaches the file at once instead of waiting for the stream to
                // close.
                Trace.AutoFlush = true;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Under Mono the message loop misses the window's closing when it happens within
                // Application.DoEvents (during an acquisition), and a later request to end a loop
                // whose main form is gone is lost too, so the loop runs without a main form and
                // ends once the window is gone, whatever hidden form printing left open.
                EventHandler leaveWhenClosed = (sender, e) => { if (!Application.OpenForms.OfType<Display>().Any()) Application.ExitThread(); };
                new Display().Show();
                Application.Idle += leaveWhenClosed;
                Application.Run();
                Application.Idle -= leaveWhenClosed;
                fs.Dispose();
                fs.Close();
            }
        }

        /// <summary>
        /// Adds one rule to the file's existing access list and writes the list back. Throws if the
        /// file is missing or its security cannot be changed.
        /// </summary>
        public static void AddFileSecurity(string fileName, string account,
            FileSystemRights rights, AccessControlType controlType)
        {
            FileSecurity fSecurity = File.GetAccessControl(fileName);
            fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
            File.SetAccessControl(fileName, fSecurity);
        }
    }
}
