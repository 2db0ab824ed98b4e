/*
 * Sets up an isolated environment for each test. Environment variables fixing the registry path
 * and session file are set once. Each instance then wipes the settings key, empties the session
 * file, deletes the service logs, re-runs both static initializers and starts the web-service stub
 * on a free loopback port. Service exposes its base class's protected lifecycle handlers so tests
 * call them directly, and Paid chains World's helpers into a registered, paid account. Dialogs
 * polls the open forms and dismisses message boxes, and tests run one at a time because all of
 * this shares process-wide statics, the registry and files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using OmamoriService;
using OmamoriStubs;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Omamori.Tests
{
    // What one test runs in: its own Mono registry and session file, the web-service stand-in on a
    // free port, no service log, and the statics of both programs as at their start.
    public class World : IDisposable
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        public const string Key = @"SOFTWARE\syrevia\omamori";
        public static readonly string Sessions = Path.Combine(Dir, "sessions.txt");
        public readonly WebServiceStub Stub = new WebServiceStub(Path.Combine(Dir, "webservice.txt"));
        public readonly string Url;

        /// <summary>
        /// Set in the static constructor so both variables are in place before the first instance
        /// touches the registry or the session file.
        /// </summary>
        static World()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
            Environment.SetEnvironmentVariable("WTSAPI32_SESSIONS", Sessions);
        }

        public World()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            File.WriteAllText(Sessions, "");
            foreach (string log in Directory.GetFiles(Dir, "service_*.log")) File.Delete(log);
            // Invoking the type initializer again re-runs the static constructor, putting static
            // fields left by earlier tests back to their start values.
            typeof(chomusuke).TypeInitializer.Invoke(null, null);
            typeof(Form1).TypeInitializer.Invoke(null, null);
            int port = FreePort();
            Stub.Start(port);
            Url = "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Only the stub is stopped; the registry, session file and logs stay until the next World
        /// wipes them.
        /// </summary>
        public void Dispose()
        {
            Stub.Stop();
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused port, and the listener is stopped at once
        /// so the stub can bind the same number.
        /// </summary>
        public static int FreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        public static void Set(string name, string value)
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(Key, true)) k.SetValue(name, value);
        }

        public static string Get(string name)
        {
            // Returns null when the key itself does not exist.
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(Key, false)) return k == null ? null : k.GetValue(name).ToString();
        }

        /// <summary>
        /// n selects service_n.log, and a missing file reads as an empty string, so tests can
        /// assert on it without checking that it exists.
        /// </summary>
        public static string Log(int n = 0)
        {
            string f = Path.Combine(Dir, "service_" + n + ".log");
            return File.Exists(f) ? File.ReadAllText(f) : "";
        }

        // The settings a run makes: every host the service calls is the stand-in.
        public void PointAtStub()
        {
            Set("apiURL", Url + "update.php");
            Set("checkURL", Url + "generate_204");
            Set("pingHost", "127.0.0.1");
            Set("countryURL", Url + "?ip=");
        }

        public string Register(string user, string device, string rescueKey)
        {
            return Stub.Post(new Dictionary<string, string> { { "device", device }, { "user", user }, { "rescue_key", rescueKey }, { "token", "t" } });
        }

        public List<string> Received(string message)
        {
            // Takes the lock on the stub's log list while filtering. An entry matches only when
            // the message is followed directly by a colon, so "update" matches "update: ok" but
            // not "updated: ok".
            lock (Stub.Log) return Stub.Log.Where(l => l.StartsWith(message + ":")).ToList();
        }
    }

    // The real service, with the calls the Service Control Manager makes.
    public class Service : chomusuke
    {
        public void Start() { OnStart(new string[0]); }
        public new void Stop() { OnStop(); }
        public void Shutdown() { OnShutdown(); }
        public void Timer() { OnTimer(null, null); }

        public void Session(SessionChangeReason reason, int id)
        {
            // SessionChangeDescription has no public constructor, so it is built by reflection
            // from the reason and session id.
            OnSessionChange((SessionChangeDescription)Activator.CreateInstance(typeof(SessionChangeDescription),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { reason, id }, null));
        }

        public static int Update(string json, string token) { return updateSystemParam(json, token); }
        public static bool AutoLock() { return autoLockCheck(); }
        /// <summary>
        /// Runs the async method and blocks until it finishes, so its effects are visible when the
        /// call returns.
        /// </summary>
        public static void ConfirmURL() { Task.Run(async () => await confirmUpdateURL()).Wait(); }
        public static string Country(string ip)
        {
            Task.Run(async () => await getCountry(ip)).Wait();
            // The result is read from the private static field country after the call has
            // completed.
            return (string)typeof(chomusuke).GetField("country", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        // First start creates the key; the account is registered and (by the test's own call) paid.
        public static Service Paid(World w, string lockTime = "", string secureLock = "false")
        {
            // The first instance's registry values supply the dUUID and rescueKey read below. The
            // returned instance is built only after the settings and registration exist.
            new Service();
            w.PointAtStub();
            World.Set("uUUID", "demo-user-0001");
            World.Set("lockTime", lockTime);
            World.Set("secureLock", secureLock);
            w.Register("demo-user-0001", World.Get("dUUID"), World.Get("rescueKey"));
            w.Stub.MarkPaid("demo-user-0001", DateTime.UtcNow.AddDays(30));
            return new Service();
        }
    }

    // Answers the message boxes shown on any thread with Answer, and records "caption: text".
    public class Dialogs : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        private readonly System.Threading.Timer timer;

        public Dialogs()
        {
            // Polls every 50 ms, starting 50 ms after construction.
            timer = new System.Threading.Timer(_ => answer(), null, 50, 50);
        }

        private void answer()
        {
            Form[] forms;
            // Enumerating OpenForms can throw while forms open or close on other threads. That
            // tick is then skipped and the next one retries.
            try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
            catch (InvalidOperationException) { return; }
            foreach (Form f in forms.Where(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && f.Tag == null))
            {
                // The Tag marks the box as taken, so later ticks don't queue a second answer for
                // it.
                f.Tag = this;
                // Runs on the box's own thread. Setting DialogResult closes the modal box with the
                // value Answer holds at that moment.
                f.BeginInvoke((Action)(() =>
                {
                    // The text comes from the form's private msgbox_text field, recorded as
                    // "caption: text".
                    lock (Shown) Shown.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = Answer;
                }));
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
