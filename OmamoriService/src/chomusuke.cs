/*
 * Runs as a Windows service that reports machine and logon events to a web API and can log
 * sessions off based on what that API and local settings say. Settings and subscription state are
 * read from an HKLM registry key in the constructor, cached in static fields, and written back
 * when API replies change them. Each service callback (start, stop, shutdown, session change,
 * hourly timer) first passes checkActive and a reachability probe through checkCert, then blocks
 * on an async sender. Each sender posts a form carrying a fresh random token, and
 * updateSystemParam parses the JSON reply, compares the echoed token and updates shared state such
 * as loginFlag. Logon handling weighs the API's flag, lockTime windows, a rescue file on drives D
 * to Z and a short duplicate-event buffer, and writes everything to two alternating log files
 * beside the executable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.IO;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Net;
using System.Web.Script.Serialization;

/* 2019/07/03
 * Changelog:
 * Version 1.0.0:
 * Initial Version
 */
namespace OmamoriService
{
    /// <summary>
    /// All working state lives in static fields, so the instance callbacks (session events, the
    /// timer handler) and the static helpers read and write the same values without passing them
    /// around.
    /// </summary>
    public class chomusuke : ServiceBase
    {
        /// <summary>
        /// Container created in InitializeComponent and released in Dispose; nothing else in this
        /// class adds to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// One HttpClient shared by every API post and by the country lookup, so all requests reuse
        /// the same client.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Shared registry handle; every method that reads or writes settings reopens it, uses it
        /// and closes it, so it only ever refers to the most recently opened key.
        /// </summary>
        private static RegistryKey key = null;

        /// <summary>
        /// Compiled-in default endpoint; the constructor replaces it with the stored value, and
        /// confirmUpdateURL can replace it again at run time and persist the new value.
        /// </summary>
        private static string apiURL = "https://www.syrevia.example/omamori/update.php";
        /// <summary>
        /// checkCert opens this address and treats any failure to do so as a network error before
        /// any API call is made.
        /// </summary>
        private static string checkURL = "https://clients3.google.com/generate_204"; // Connectivity check
        /// <summary>
        /// sendUpdateMsg pings this host four times, with a one second timeout each, to build the
        /// ping field of the status update.
        /// </summary>
        private static string pingHost = "1.1.1.1"; // Ping target of the status update
        /// <summary>
        /// The IP is appended directly to this prefix; getCountry splits the reply on semicolons
        /// and keeps the third field only when there are exactly four fields.
        /// </summary>
        private static string countryURL = "https://ip2c.org/?ip="; // Country lookup of the logon IP
        private static string regKeyLoc = @"SOFTWARE\syrevia\omamori";
        /// <summary>
        /// An empty user id makes checkActive return false, so no message is sent until a user id
        /// is stored in the registry.
        /// </summary>
        private static string uUUID = ""; // user UUID
        /// <summary>
        /// Generated as a new GUID the first time the registry key is created, then read back on
        /// every later start.
        /// </summary>
        private static string dUUID = ""; // device UUID
        /// <summary>
        /// Holds -1 until an API reply carries actionFlag. sendLogonMsg logs the session off for
        /// the odd values 1, 3, 5 and 7, and getLoginFlag restarts the secure lock window when the
        /// value is not odd, for example 4.
        /// </summary>
        private static int loginFlag = -1; // login flag
        private static bool expired = false;
        /// <summary>
        /// Kept as text and compared by string equality with the server's value, so any textual
        /// difference counts as a change that gets persisted.
        /// </summary>
        private static string expiredDt = "0";
        /// <summary>
        /// Comma-separated triplets of enable flag, start and end time; parsed by autoLockCheck on
        /// every logon decision.
        /// </summary>
        private static string lockTime = ""; // Auto lock start/end time
        private static bool active = false;
        private static string rescueKey = ""; // Key for rescue mode, published to user by system admin.
        private static bool sLock = false; // Secure Lock on/off switch
        /// <summary>
        /// Holds milliseconds since 1970 as text, written by setSLockTime; sLockCheck adds
        /// sLockWaitingTime to it to find where the window ends.
        /// </summary>
        private static string sLockTime = ""; // Secure Lock Reactivate time, 0 means no active Secure Lock
        /// <summary>
        /// type and version are sent unchanged in every form posted to the API.
        /// </summary>
        private static string type = "win";
        private static string version = "100";
        /// <summary>
        /// Written by getCountry and read straight afterwards by sendLogonMsg; it holds "OWN",
        /// "LOC", "UDF", or the lookup's field, and keeps its last value when a lookup reply does
        /// not have four fields.
        /// </summary>
        private static string country = "udf"; // Logon user's country
        /// <summary>
        /// Set once in the constructor to the directory of the running executable; getLogFileName
        /// builds both log file paths from it.
        /// </summary>
        private static string logFilePath = null;
        /// <summary>
        /// Session ids that OnSessionChange has just logged off; a session id already in this list
        /// makes a later event for that session skip the logoff and the API query. Entries are
        /// removed in OnSessionChange's finally block and by getLoginFlag.
        /// </summary>
        private static List<int> processingSessionId = new List<int>();
        /*
         * Below are all for remote connection duplicated events
         */
        private static int bufferTime = 10; // x seconds of Login Event Buffer
        /// <summary>
        /// lastDate, lastUser, lastIp and lastSession are parallel lists: index i in all four
        /// describes one recorded event, so they must always be added to and removed from together.
        /// </summary>
        private static List<DateTime> lastDate = new List<DateTime>(); // Remote Event Capture: Last Event Time (DateTime)
        private static List<string> lastUser = new List<string>(); // Remote Event Capture: Last Event User
        private static List<string> lastIp = new List<string>(); // Remote Event Capture: Last Event IP
        private static List<int> lastSession = new List<int>(); // Remote Event Capture: Last Session ID
        /// <summary>
        /// Logoff decision from the last recorded event whose API reply succeeded; redundant events
        /// inside the buffer reuse it instead of asking the API again.
        /// </summary>
        private static bool lastLockFlag = false; // Remote Event Capture: Last Switch on/off flag
        /// <summary>
        /// Once service_0.log reaches this size, getLogFileName switches writes to service_1.log,
        /// and when both are full it deletes the older one.
        /// </summary>
        private static int MaxLogSize = 5242880; // bytes, for log file segmentation, vs 5M (5242880 bytes) per file

        /// <summary>
        /// Length of the secure lock window in milliseconds, measured from sLockTime by sLockCheck.
        /// </summary>
        private static int sLockWaitingTime = 60000; // 60000ms = 60s. 

        /*
         * Secure Lock (Lock after data exfiltration/Defenders compromised)
         * Patient Zero - Stable but asynchronous with system event
         * Hard to confirm which operation statusflows failed because of secureLock resulting logoff 
         * Also nearly impossible to distinguish whether the event is in line with client reason (Deactive admin account/etc) and random logoff
         * Need shortcut solution after data exfiltration - Windows Event-based Synchronous termination
         * As Web Service communication is asynchronous, it cause windows event allowing session access
         * Solution: Tag sessions interrupted by secureLock with sessionID before sendLogonMsg so no repeating logoff
         * Prevents forever secure lock on a terminal if event deadlock occured
         * 
         * Patch 06/06/2017. Reduced sLockWaitingTime from 60 mins to 1 mins. 
         * Practically if under website control, thinking that UI has the ability 
         * to alert user of securelock status(trial version operation > 60mins on one session)
         */

        private static string statusUpdate = "9b141dd5-7f5e-4ea8-8d8d-18a0be6a3414";
        /// <summary>
        /// Each of these identifiers is sent as the update_status form field so the API can tell
        /// which kind of message a post carries; each sender method uses exactly one of them.
        /// </summary>
        private static string statusLogin = "9e13cbfc-bc49-45ec-a7a8-17a2f08887e3";
        private static string statusSwitchon = "207686ee-3bb7-4ea9-a8b5-bceffd3b7745";
        private static string statusShutdown = "f7a6fc86-f567-43a2-a883-a9de16e9f6a6";
        private static string statusServicestop = "ef22ffea-243e-4717-992d-ec3903f192d7";
        private static string statusConfirmURL = "9ec87f22-042b-42fd-bcaa-d675ffd20e9c";
        private static string statusLoginFlag = "0be2f6aa-c76b-47b1-a7d4-591ddec7102e";

        /// <summary>
        /// Typed view of an API reply, built by updateSystemParam from a flat string dictionary.
        /// Keys not listed in the switch are ignored, and any key that is absent keeps the default
        /// set here, including active as true.
        /// </summary>
        public class JsonResponse
        {
            public string result = null;
            public int loginFlag = -1;
            public bool expired = false;
            public bool deleted = false;
            public bool active = true;
            public string expiredDt = "0";
            public string token = null;
            public string url = null;
            public string msg = null;
            public string err = null;


            public JsonResponse(Dictionary<string, string> dict)
            {
                foreach(var pair in dict)
                {
                    switch (pair.Key)
                    {
                        case "result":
                            result = pair.Value;
                            break;
                        case "actionFlag":
                            // The server calls this field actionFlag; Convert.ToInt32 throws a
                            // FormatException for non-numeric text, which leaves updateSystemParam
                            // and reaches the caller's exception handling.
                            loginFlag = Convert.ToInt32(pair.Value);
                            break;
                        case "expired":
                            // These three flags become true only for "y" in any letter case; any
                            // other text, including "yes", gives false.
                            expired = pair.Value.ToLower().Equals("y");
                            break;
                        case "deleted":
                            deleted = pair.Value.ToLower().Equals("y");
                            break;
                        case "active":
                            active = pair.Value.ToLower().Equals("y");
                            break;
                        case "expiredDt":
                            expiredDt = pair.Value;
                            break;
                        case "token":
                            token = pair.Value;
                            break;
                        case "url":
                            url = pair.Value;
                            break;
                        case "msg":
                            msg = pair.Value;
                            break;
                        case "err":
                            err = pair.Value;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public class JsonResponse2
        {
            public string result = null;
            public string token = null;
            public string url = null;

            public JsonResponse2(Dictionary<string, string> dict)
            {
                foreach (var pair in dict)
                {
                    switch (pair.Key)
                    {
                        case "result":
                            result = pair.Value;
                            break;
                        case "token":
                            token = pair.Value;
                            break;
                        case "url":
                            url = pair.Value;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reply shape used only by confirmUpdateURL; vkey must equal the first four characters of
        /// rescueKey before a new API address is accepted.
        /// </summary>
        public class ConfirmURLResponse
        {
            public string result = null;
            public string token = null;
            public string url = null;
            public string vkey = null;

            public ConfirmURLResponse(Dictionary<string, string> dict)
            {
                foreach (var pair in dict)
                {
                    switch (pair.Key)
                    {
                        case "result":
                            result = pair.Value;
                            break;
                        case "token":
                            token = pair.Value;
                            break;
                        case "url":
                            url = pair.Value;
                            break;
                        case "vkey":
                            vkey = pair.Value;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads settings from HKLM on every start, or creates the key with defaults on the first
        /// run. Any exception, such as from a value that is absent (GetValue then returns null and
        /// ToString throws), is swallowed, and every field not yet read keeps its compiled-in
        /// default.
        /// </summary>
        public chomusuke()
        {
            InitializeComponent();
            // These flags make the base class deliver session change and power events to this
            // service, so OnSessionChange is called at all.
            CanHandleSessionChangeEvent = true;
            CanHandlePowerEvent = true;
            // Turning AutoLog off stops the base class from writing its own start and stop entries
            // to the Windows event log; writeLog's files are used instead.
            AutoLog = false;
            logFilePath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            try
            {
                key = Registry.LocalMachine.OpenSubKey(regKeyLoc, false);
                if (key != null)
                {
                    // apiURL has no fallback here, while the next three values fall back to their
                    // compiled-in defaults when missing.
                    apiURL = key.GetValue("apiURL").ToString();
                    checkURL = key.GetValue("checkURL", checkURL).ToString();
                    pingHost = key.GetValue("pingHost", pingHost).ToString();
                    countryURL = key.GetValue("countryURL", countryURL).ToString();
                    uUUID = key.GetValue("uUUID").ToString();
                    dUUID = key.GetValue("dUUID").ToString();
                    // expired is true unless the stored text is exactly "false", and active is
                    // true only for exactly "true", so any unexpected text counts as expired and
                    // inactive.
                    expired = !key.GetValue("expired").ToString().Equals("false");
                    active = key.GetValue("active").ToString().Equals("true");
                    lockTime = key.GetValue("lockTime").ToString();
                    rescueKey = key.GetValue("rescueKey").ToString();
                    sLock = key.GetValue("secureLock").ToString().Equals("true");
                    sLockTime = key.GetValue("secureLockTime").ToString();
                    expiredDt = key.GetValue("expiredDt").ToString();
                    key.Close();
                    // Only the first failing condition is logged: an unregistered user hides the
                    // expiry and activity messages.
                    if (uUUID.Equals(""))
                    {
                        writeLog("User ID is not registered. Omamori could not function normally.", 2);
                    }
                    else if(expired)
                    {
                        writeLog("Subscription expired. Omamori would not perform any action.", 2);
                    }
                    else if (!active)
                    {
                        writeLog("Device is not active. Omamori would not perform any action.", 2);
                    }
                }
                else
                {
                    // First run: the key did not exist, so it is created and filled with defaults
                    // that the next start will read back.
                    key = Registry.LocalMachine.CreateSubKey(regKeyLoc);
                    if (key != null)
                    {
                        //Let the service take the initial default value when started.
                        key.SetValue("apiURL", apiURL);
                        key.SetValue("uUUID", "");
                        // The device id and rescue key are fresh GUIDs made once here and kept in
                        // the registry, so they stay the same across restarts.
                        dUUID = Guid.NewGuid().ToString();
                        key.SetValue("dUUID", dUUID);
                        key.SetValue("expired", "false");
                        key.SetValue("active", "true");
                        key.SetValue("lockTime", "");
                        key.SetValue("lang", "en");
                        rescueKey = Guid.NewGuid().ToString();
                        key.SetValue("rescueKey", rescueKey);
                        key.SetValue("secureLock", "false");
                        key.SetValue("secureLockTime", "0");
                        key.SetValue("expiredDt", expiredDt);
                        // active is set true in memory, but uUUID stays empty, so checkActive
                        // still returns false until a user id is registered.
                        active = true;
                        key.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true from the cached fields when all four conditions hold. Otherwise it rereads
        /// the four registry values, so a user id or activation written to the registry takes
        /// effect without a restart. It returns false if the key is missing or any read throws.
        /// </summary>
        protected static bool checkActive()
        {
            if (!expired && active && !uUUID.Equals("") && !dUUID.Equals(""))
            {
                return true;
            }
            else
            {
                try 
                {
                    key = Registry.LocalMachine.OpenSubKey(regKeyLoc, false);
                    if (key != null)
                    {
                        // Same parsing rules as the constructor: anything other than exactly
                        // "false" means expired, and only exactly "true" means active.
                        expired = !key.GetValue("expired").ToString().Equals("false");
                        active = key.GetValue("active").ToString().Equals("true");
                        uUUID = key.GetValue("uUUID").ToString();
                        dUUID = key.GetValue("dUUID").ToString();
                        key.Close();
                        if (expired)
                            writeLog("Subscription expired.", 1);
                        else if (!active)
                            writeLog("Device is set inactive.", 1);
                        return !expired && active && !uUUID.Equals("") && !dUUID.Equals("");
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true when secure lock is off, or when it is on and the current time is still
        /// inside the window. Example: sLockTime 1,000,000 ms with a 60,000 ms window; at 1,030,000
        /// it returns true, and at 1,070,000 it returns false. It also returns false on any
        /// exception, for example when the stored time is not numeric.
        /// </summary>
        protected static bool sLockCheck()
        {
            bool r = false;
            try
            {
                key = Registry.LocalMachine.OpenSubKey(regKeyLoc, false);
                if (key != null)
                {
                    sLock = key.GetValue("secureLock").ToString().Equals("true");
                    sLockTime = key.GetValue("secureLockTime").ToString();
                    if(!sLock)
                    {
                        r = true;
                    }
                    else
                    {
                        // setSLockTime measures from the same 1970 base with DateTime.Now, so the
                        // two values are on the same scale.
                        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
                        double now = (DateTime.Now - dt).TotalMilliseconds;
                        if (now < Convert.ToDouble(sLockTime) + sLockWaitingTime)
                        {
                            r = true;
                        }
                    }
                    key.Close();
                }
                
            }
            catch (Exception ex)
            {
                return false;
            }
            
            return r;
        }

        /// <summary>
        /// Stores the current time in milliseconds since 1970 as secureLockTime; because sLockCheck
        /// measures the window from this value, each call restarts it. Errors are ignored.
        /// </summary>
        protected static void setSLockTime()
        {
            try
            {
                key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
                if (key != null)
                {
                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
                    double now = (DateTime.Now - dt).TotalMilliseconds;
                    key.SetValue("secureLockTime", now.ToString());
                    key.Close();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Logs the start and starts an hourly status timer. If the device is active and the probe
        /// succeeds, it sends the switch-on message and blocks until it finishes; sendSwitchOnMsg
        /// waits in 10 second steps for the network first, so starting the service takes at least
        /// that long.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            writeLog("Omamori Service Start", 0);
            // Set up a timer to get update information hourly.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 3600000; // 60 mins
            timer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimer);
            timer.Start();

            // If not activated, no further instruction performed. 
            if (checkActive())
            {
                try
                {
                    // Each checkCert call makes a new request to checkURL; 0 lets the message go
                    // out, and any other value only selects which failure is logged.
                    if (checkCert() == 0)
                    {
                        Task.Run(async () => await sendSwitchOnMsg()).Wait();
                    }
                    else if (checkCert() == 1) writeLog("Exception on sending Switch On Message. Network Error.", 2);
                    else writeLog("Exception on sending Switch On Message. Certificate Error.", 2);
                }
                catch (Exception ex)
                {
                    writeLog("Exception on sending Switch On Message", 2);
                }
            }
        }
        
        /// <summary>
        /// Mirrors OnStart: it sends the stop message synchronously, so the service does not finish
        /// stopping until the post completes or throws.
        /// </summary>
        protected override void OnStop()
        {
            writeLog("Omamori Service Stop", 0);
            if (checkActive())
            {
                try 
                {
                    if (checkCert() == 0)
                    {
                        Task.Run(async () => await sendServiceStopMsg()).Wait();
                    }
                    else if (checkCert() == 1) writeLog("Exception on sending Service Stop Message. Network Error.", 2);
                    else writeLog("Exception on sending Service Stop Message. Certificate Error.", 2);
                }
                catch (Exception ex)
                {
                    writeLog("Exception on sending Service Stop Message", 2);
                }
            }
        }

        /// <summary>
        /// Sends the shutdown message before handing over to the base implementation; failures are
        /// only logged.
        /// </summary>
        protected override void OnShutdown()
        {
            writeLog("WorkStation Shutdown", 0);
            if (checkActive())
            {
                try
                {
                    if (checkCert() == 0)
                    {
                        Task.Run(async () => await sendShutDownMsg()).Wait();
                    }
                    else if (checkCert() == 1) writeLog("Exception on sending Shutdown Message. Network Error.", 2);
                    else writeLog("Exception on sending Shutdown Message. Certificate Error.", 2);
                }
                catch (Exception ex)
                {
                    writeLog("Exception on sending Shutdown Message", 2);
                }
            }
            base.OnShutdown();
        }

        /// <summary>
        /// Treats connect, logon and unlock as access events and ignores the rest. When the device
        /// is active it either logs the session off and queries the API for its flag, or sends a
        /// normal logon message, depending on the rescue file and the secure lock window.
        /// </summary>
        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            switch (changeDescription.Reason)
            {
                case SessionChangeReason.ConsoleConnect:
                case SessionChangeReason.RemoteConnect:
                case SessionChangeReason.SessionLogon:
                case SessionChangeReason.SessionUnlock:
                    writeLog("SessionChange Event: " + changeDescription.Reason.ToString(), 0);
                    if (checkActive())
                    {
                        // The logoff-first branch runs only when no rescue file matched
                        // (rescueKeyBypass true) and sLockCheck returned false; every other
                        // combination sends the ordinary logon message below.
                        if (rescueKeyBypass() && !sLockCheck())
                        {
                            string user = "";
                            string ip = "";
                            int sessionId = -1;
                            bool skipLogoff = false;
                            ArrayList sessions = LogonService.getInstance().getLogonSessions();
                            foreach (LogonObject obj in sessions)
                            {
                                user = obj.username;
                                if(ip != null && (ip.Equals("127.0.0.1") || ip.Equals(""))) ip = obj.ipv4;
                                sessionId = obj.sessionId;
                            }
                            if (sessionId != -1)
                            {
                                // A session id that is already in the list means this event
                                // follows this service's own logoff of that session, so it is not
                                // logged off or queried again.
                                if (processingSessionId.Contains(sessionId))
                                {
                                    // This case is needed for Unlock event
                                    // This event occurs after user is temperary logoffed
                                    skipLogoff = true;
                                }
                                else
                                {
                                    // The id is recorded before the logoff so that events raised
                                    // by the logoff itself find it in the list.
                                    processingSessionId.Add(sessionId);
                                    bool loggedOff = LogonService.getInstance().logOffUser(sessionId);
                                    if(loggedOff) writeLog("Log user off by Secure Lock.", 0);
                                    else writeLog("Log user off failed by Secure Lock.", 2);
                                }
                            }
                            try
                            {
                                // The API is only asked for the flag when this call performed the
                                // logoff and an IP is known.
                                if (skipLogoff == false && ip != null && ip.Length > 0)
                                {
                                    if (checkCert() == 0)
                                    {
                                        Task.Run(async () => await getLoginFlag(user, sessionId, ip)).Wait();
                                    }
                                    else if (checkCert() == 1) writeLog("Exception on getting Autolock flag. Network Error.", 2);
                                    else writeLog("Exception on getting Autolock flag. Certificate Error.", 2);
                                }
                            }
                            catch (Exception e)
                            {
                                writeLog("Exception on getting Autolock flag.", 2);
                            }
                            finally
                            {
                                // Only the call that added the id removes it; getLoginFlag also
                                // removes every copy of the id once its reply has been handled.
                                if (!skipLogoff) processingSessionId.Remove(sessionId);
                            }
                        }
                        else
                        {
                            try
                            {
                                if(checkCert() == 0)
                                {
                                    // The RemoteConnect flag lets sendLogonMsg drop the loopback
                                    // duplicate raised on that event.
                                    Task.Run(async () => await sendLogonMsg(changeDescription.Reason == SessionChangeReason.RemoteConnect)).Wait();
                                }
                                else if (checkCert() == 1) writeLog("Exception on sending Logon Message. Network Error.", 2);
                                else writeLog("Exception on sending Logon Message. Certificate Error.", 2);
                            }
                            catch (Exception ex)
                            {
                                writeLog("Exception on sending Logon Message", 2);
                            }
                        }
                    }
                    else writeLog("Missing Criteria. Logon Notification not sent.", 1);
                    break;
                case SessionChangeReason.ConsoleDisconnect:
                case SessionChangeReason.RemoteDisconnect:
                case SessionChangeReason.SessionLogoff:
                case SessionChangeReason.SessionLock:
                // Disconnect, logoff, lock and any unlisted reason produce no message.
                default:
                    // Do Nothing
                    break;
            }
            // The base class is notified for every reason, handled or not.
            base.OnSessionChange(changeDescription);
        }


        /// <summary>
        /// Runs hourly on the timer's thread and sends the status update only while checkActive
        /// holds; the call blocks that thread until the post completes or throws.
        /// </summary>
        protected void OnTimer(object sender, System.Timers.ElapsedEventArgs args)
        {
            // informational functions
            if (checkActive())
            {
                try
                {
                    if (checkCert() == 0)
                    {
                        Task.Run(async () => await sendUpdateMsg()).Wait();
                    }
                    else if (checkCert() == 1) writeLog("Exception on sending Status Update Message. Network Error.", 2);
                    else writeLog("Exception on sending Status Update Message. Certificate Error.", 2);
                }
                catch (Exception ex)
                {
                    writeLog("Exception on sending Status Update Message", 2);
                }
            }
        }

        /// <summary>
        /// Posts the switch-on time in UTC with a new token. The reply goes through
        /// updateSystemParam, and only the non-success codes are logged.
        /// </summary>
        protected static async Task sendSwitchOnMsg()
        {
            DateTime dateTime = DateTime.UtcNow;
            // The "N" format gives 32 hex digits with no hyphens; updateSystemParam expects the
            // same text back in the reply's token field.
            string token = Guid.NewGuid().ToString("N");
            var values = new Dictionary<string, string>
            {
                { "update_status", statusSwitchon },
                { "device", dUUID },
                { "user", uUUID },
                { "type", type },
                { "version", version },
                { "sdate", dateTime.ToString("yyyy-MM-dd HH:mm:ss") },
                { "token", token }
            };

            var content = new FormUrlEncodedContent(values);
            // If network unavailable, wait for 10s to check
            bool networkUp = false;
            // The loop sleeps before checking, so it always waits at least 10 seconds. With no
            // network it runs until the counter goes below zero, which is 25 sleeps of 10 seconds,
            // then gives up and posts anyway.
            int reconnectRetry = 24; // Network wait: 4mins
            while (!networkUp)
            {
                System.Threading.Thread.Sleep(10000);
                reconnectRetry--;
                networkUp = NetworkInterface.GetIsNetworkAvailable();
                if(reconnectRetry < 0)
                {
                    break;
                }
            }
            if(!networkUp) writeLog("Cannot get network connection when startup.", 1);
            
            // A failed status code makes EnsureSuccessStatusCode throw, and the exception reaches
            // OnStart's catch block.
            var response = await client.PostAsync(apiURL, content);

            response.EnsureSuccessStatusCode();
            var responseString = await response.Content.ReadAsStringAsync();
            
            // Result codes from updateSystemParam: 1 is success with a matching token, 2 is
            // success with a different token, 0 is a reported failure and -1 is no result field.
            int result = updateSystemParam(responseString, token);
            if(result == 1)
            {
            }
            else if(result == 2)
            {
                writeLog("Machine Switch On. Sent and received token mismatch. Possibility of MITM Attack.", 1);
            }
            else if(result == 0)
            {
                writeLog("Send Switch On Message failed.", 1);
            }
            else
            {
                writeLog("Send Switch On Message failed. Possibility of Network Failure.", 1);
            }
        }

        // Resolve the country of the logon IP
        protected static async Task getCountry(string ip)
        {
            // Anything that is not a dotted four-part IPv4 address gives "UDF" without a lookup.
            if(ValidateIPv4(ip))
            {
                bool isLocal = false;
                string[] octets = ip.Split('.');
                if (ip.Equals("127.0.0.1"))
                {
                    // The loopback address is marked OWN and private ranges LOC; both skip the
                    // remote lookup.
                    country = "OWN";
                    isLocal = true;
                }
                else if(octets[0].Equals("10") || (octets[0].Equals("192") && octets[1].Equals("168")))
                {
                    country = "LOC";
                    isLocal = true;
                }
                else if (octets[0].Equals("172"))
                {
                    int secondOctet = Convert.ToInt32(octets[1]);
                    if(secondOctet >= 16 && secondOctet < 32)
                    {
                        country = "LOC";
                        isLocal = true;
                    }
                }
                if(!isLocal)
                {
                    // The lookup is an HTTP GET whose failure status throws out of this method and
                    // into sendLogonMsg's catch block, which then skips the logon post.
                    var countryRes = await client.GetAsync(countryURL + ip);
                    countryRes.EnsureSuccessStatusCode();
                    var countryResBody = await countryRes.Content.ReadAsStringAsync();
                    string[] countries = countryResBody.Split(';');
                    if (countries.Length == 4) country = countries[2];
                }
            }
            else country = "UDF";
        }

        // Ask the web service for the Autolock flag of a session held by Secure Lock
        protected static async Task getLoginFlag(string user, int sessionId, string ip)
        {
            DateTime dateTime = DateTime.UtcNow;
            string token = Guid.NewGuid().ToString("N");
            var values = new Dictionary<string, string>
            {
                { "update_status", statusLoginFlag },
                { "device", dUUID },
                { "user", uUUID },
                { "type", type },
                { "version", version },
                { "ldate", dateTime.ToString("yyyy-MM-dd HH:mm:ss") },
                { "lip", ip },
                { "luser", user },
                { "token", token }
            };

            var content = new FormUrlEncodedContent(values);
            var response = await client.PostAsync(apiURL, content);
            response.EnsureSuccessStatusCode();
            var responseString = await response.Content.ReadAsStringAsync();

            int result = updateSystemParam(responseString, token);
            if (result == 1)
            {
                // Reset Secure lock
                if (loginFlag % 2 != 1)
                {
                    setSLockTime();
                }
            }
            else if (result == 2)
            {
                writeLog("Check Autolock flag. Sent and received token mismatch. Possibility of MITM Attack.", 1);
            }
            else if (result == 0)
            {
                writeLog("Get Autolock flag failed.", 1);
            }
            else
            {
                writeLog("Get Autolock flag failed. Possibility of Network Failure.", 1);
                // If network failure when send Autolock flag check message and enter buffer time period
                // Check if it's with no Autolock, and then reset Securelock immediately
                if (!autoLockCheck())
                {
                    writeLog("Autolock not enabled, release Secure Lock.", 1);
                    setSLockTime();
                }
            }
            // Walks backwards so RemoveAt does not shift entries the loop has not reached yet;
            // every copy of the id is removed.
            for (int i= processingSessionId.Count - 1 ; i >= 0; i--)
            {
                if (processingSessionId[i] == sessionId) processingSessionId.RemoveAt(i);
            }
        }

        /// <summary>
        /// Reports a logon to the API and applies the autolock decision. It picks the session in
        /// the same way as OnSessionChange, drops loopback RemoteConnect duplicates and events
        /// repeated within bufferTime, then logs the session off if the API flag or the local time
        /// rules call for it.
        /// </summary>
        protected static async Task sendLogonMsg(bool isRemoteConnectEvent)
        {
            DateTime dateTime = DateTime.UtcNow;
            string token = Guid.NewGuid().ToString("N");
            
            string user = "";
            int sessionId = -1;
            string ip = "";
            ArrayList sessions = LogonService.getInstance().getLogonSessions();
            foreach (LogonObject obj in sessions)
            {
                user = obj.username;
                if (ip != null && (ip.Equals("127.0.0.1") || ip.Equals(""))) ip = obj.ipv4;
                sessionId = obj.sessionId;
            }
            // A null name becomes "undefined"; an empty name or an empty or null IP returns at
            // once, with no post and no logoff.
            if (user == null)
            {
                user = "undefined";
            }
            if (!(user.Length > 0))
            {
                return;
            }
            if(ip == null || !(ip.Length > 0))
            {
                return;
            }

            /*
             * After Windows 10 1803, logoff all user with 127.0.0.1 session on RemoteConnect event after logon
             * Reason: RDP Termsrv fails to start sometimes caused DoS of RDP service
             * Workaround: Added secondary event check, when even is 127.0.0.1, skip.
             */
            if (isRemoteConnectEvent && ip.Equals("127.0.0.1"))
            {
                writeLog("Redundant RemoteConnect event. Skip sending Logon message", 0);
                return;
            }

            // Need check the user right before buffer ensure.
            bool needLogOff = needAutoLock();
            // 1. Remove Outdated Logon Event from List
            for (int i = lastSession.Count - 1 ; i >= 0; i--)
            {
                // The difference is truncated to whole seconds; entries older than bufferTime are
                // removed, walking backwards so the four lists keep matching indices.
                int diff = (int)((dateTime - lastDate[i]).TotalSeconds);
                if(diff > bufferTime)
                {
                    lastDate.RemoveAt(i);
                    lastUser.RemoveAt(i);
                    lastIp.RemoveAt(i);
                    lastSession.RemoveAt(i);
                }
            }

            // 2. Check if a redundant event
            bool isRedundant = false;
            for(int i = 0; i < lastSession.Count; i++)
            {
                // String == compares text, so the same user and IP from a new event match the
                // stored entries.
                if(lastSession[i] == sessionId && lastUser[i] == user && lastIp[i] == ip)
                {
                    // Redundant
                    isRedundant = true;
                    // A duplicate takes the last recorded decision and is not posted.
                    needLogOff = lastLockFlag; // Not need to check with webservice
                    break;
                }
            }

            // 3. Add and send only when it's not redundant
            if (!isRedundant)
            {
                // The event is recorded before the post, so a repeat within the buffer counts as
                // redundant even if this post fails.
                lastDate.Add(dateTime);
                lastUser.Add(user);
                lastIp.Add(ip);
                lastSession.Add(sessionId);

                try
                {
                    // Loopback means a local console logon and is reported as "windows"; any other
                    // address is reported as "rdp".
                    string ltype = ip.Equals("127.0.0.1") ? "windows" : "rdp";
                    // The country lookup runs and finishes before the form is built, because the
                    // form reads the shared country field.
                    Task.Run(async () => await getCountry(ip)).Wait();
                
                    var values = new Dictionary<string, string>
                    {
                        { "update_status", statusLogin },
                        { "device", dUUID },
                        { "user", uUUID },
                        { "type", type },
                        { "version", version },
                        { "ldate", dateTime.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "lip", ip },
                        { "lcountry", country },
                        { "luser", user },
                        { "ltype", ltype },
                        { "token", token }
                    };

                    var content = new FormUrlEncodedContent(values);

                    var response = await client.PostAsync(apiURL, content);

                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                
                    int result = updateSystemParam(responseString, token);
                    if(result == 1)
                    {
                        // Odd flags 1, 3, 5 and 7 force a logoff and are remembered for
                        // duplicates; any other flag cancels the local time-window decision. For
                        // result codes other than 1, needLogOff keeps the local value.
                        if(loginFlag == 7 || loginFlag == 5 || loginFlag == 3 || loginFlag == 1) // Every case logon, force recheck what is happening
                        {
                            lastLockFlag = true;
                            needLogOff = true; // Need to logoff after updateSystemParam
                        }
                        else
                        {
                            lastLockFlag = false;
                            needLogOff = false;
                        }
                    }
                    else if(result == 2)
                    {
                        writeLog("Logon Event. Sent and received token mismatch. Possibility of MITM Attack.", 1);
                    }
                    else if(result == 0)
                    {
                        writeLog("Send Logon Message failed.", 1);
                    }
                    else
                    {
                        writeLog("Send Logon Message failed. Possibility of Network Failure.", 1);
                    }
                }
                catch (Exception)
                {
                    // Any failure, including the country lookup or a failed status, is logged
                    // here, and the time-window decision from needAutoLock stands.
                    writeLog("Send Logon Message failed. Possibility of Network Failure.", 1);
                }
            }
            // The logoff happens after the API exchange, so the server has recorded the logon
            // before the session is ended.
            if (needLogOff)
            {
                bool loggedOff = LogonService.getInstance().logOffUser(sessionId);
                if(!loggedOff) writeLog("AutoLock Failure. Cannot auto logoff user. " + user + "@" + ip + ", sessionID: " + sessionId, 2);
                else writeLog("Auto Logoff Succeed. " + user + "@" + ip + ", sessionID: " + sessionId, 0);
            }
            else
            {
                writeLog("User Logon Event. " + user + "@" + ip + ", sessionID: " + sessionId, 0);
            }
        }
        // Send an update message to inform data transfer (regular update)
        protected static async Task sendUpdateMsg()
        {
            // Ping in Ping out check to confirm agent online
            string token = Guid.NewGuid().ToString("N");
            // Stays "-1;-1;-1;-1" when a PingException is thrown; when all four pings fail without
            // an exception it becomes "0;-1;-1;-1".
            string pingInfo = "-1;-1;-1;-1";
            Ping pinger = null; // Need manually release hPingObj after exception

            try
            {
                int pingSuccess = 0;
                // Starting the minimum at Int32.MaxValue makes the first successful reply become
                // the minimum.
                int pingMin = Int32.MaxValue;
                int pingMax = 0;
                int pingTotal = 0;
                pinger = new Ping();
                for (int i = 0; i < 4; i++)
                {
                    PingReply reply = pinger.Send(pingHost, 1000);
                    if(reply.Status == IPStatus.Success)
                    {
                        pingSuccess++;
                        int pingTime = Convert.ToInt32(reply.RoundtripTime);
                        pingTotal += pingTime;
                        if (pingTime < pingMin) pingMin = pingTime;
                        if (pingTime > pingMax) pingMax = pingTime;
                    }
                }
                if (pingSuccess > 0)
                {
                    pingInfo = pingSuccess + ";" + pingMin + ";" + Convert.ToInt32(Math.Round(Convert.ToDouble(pingTotal) / pingSuccess)) + ";" + pingMax;
                }
                else
                {
                    pingInfo = "0;-1;-1;-1";
                }
            }
            catch (PingException)
            {
                // Discard PingExceptions
            }
            finally
            {
                // The Ping is disposed whether or not the loop threw.
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }

            // Unlike the other messages, the status update carries no date field, only the ping
            // summary.
            var values = new Dictionary<string, string>
            {
                { "update_status", statusUpdate },
                { "device", dUUID },
                { "user", uUUID },
                { "type", type },
                { "version", version },
                { "ping", pingInfo },
                { "token", token }
            };

            var content = new FormUrlEncodedContent(values);

            var response = await client.PostAsync(apiURL, content);

            response.EnsureSuccessStatusCode();
            var responseString = await response.Content.ReadAsStringAsync();

            int result = updateSystemParam(responseString, token);
            if (result == 1)
            {
            }
            else if (result == 2)
            {
                writeLog("Regular Status Update. Sent and received token mismatch. Possibility of MITM Attack.", 1);
            }
            else if (result == 0)
            {
                writeLog("Send Status Update failed.", 1);
            }
            else
            {
                writeLog("Send Status Update failed. Possibility of Network Failure.", 1);
            }
        }
        // Send a logout message to inform service being stopped
        protected static async Task sendServiceStopMsg()
        {
            DateTime dateTime = DateTime.UtcNow;
            string token = Guid.NewGuid().ToString("N");

            var values = new Dictionary<string, string>
            {
                { "update_status", statusServicestop },
                { "device", dUUID },
                { "user", uUUID },
                { "type", type },
                { "version", version },
                { "hdate", dateTime.ToString("yyyy-MM-dd HH:mm:ss") },
                { "token", token }
            };

            var content = new FormUrlEncodedContent(values);

            var response = await client.PostAsync(apiURL, content);

            response.EnsureSuccessStatusCode();
            var responseString = await response.Content.ReadAsStringAsync();

            int result = updateSystemParam(responseString, token);
            if (result == 1)
            {
            }
            else if (result == 2)
            {
                writeLog("Service Stopped. Sent and received token mismatch. Possibility of MITM Attack.", 1);
            }
            else if (result == 0)
            {
                writeLog("Send Service Stop Message failed.", 1);
            }
            else
            {
                writeLog("Send Service Stop Message failed. Possibility of Network Failure.", 1);
            }
        }

        /// <summary>
        /// Sends the shutdown time as sdate, the same field name the switch-on message uses, and
        /// distinguishes the two only by update_status.
        /// </summary>
        protected static async Task sendShutDownMsg()
        {
            DateTime dateTime = DateTime.UtcNow;
            string token = Guid.NewGuid().ToString("N");

            var values = new Dictionary<string, string>
            {
                { "update_status", statusShutdown },
                { "device", dUUID },
                { "user", uUUID },
                { "type", type },
                { "version", version },
                { "sdate", dateTime.ToString("yyyy-MM-dd HH:mm:ss") },
                { "token", token }
            };

            var content = new FormUrlEncodedContent(values);

            var response = await client.PostAsync(apiURL, content);

            response.EnsureSuccessStatusCode();
            var responseString = await response.Content.ReadAsStringAsync();

            int result = updateSystemParam(responseString, token);
            if (result == 1)
            {
            }
            else if (result == 2)
            {
                writeLog("WotkStation shutdown. Sent and received token mismatch. Possibility of MITM Attack.", 1);
            }
            else if (result == 0)
            {
                writeLog("Send Shutdown Message failed.", 1);
            }
            else
            {
                writeLog("Send Shutdown Message failed. Possibility of Network Failure.", 1);
            }
        }

        /// <summary>
        /// Called from updateSystemParam when a reply names a url. It asks the API to confirm the
        /// address with a new token, and accepts the url only if the token is echoed and vkey
        /// matches the first four characters of rescueKey. It then updates apiURL in memory and in
        /// the registry.
        /// </summary>
        protected static async Task confirmUpdateURL()
        {
            string token = Guid.NewGuid().ToString("N");

            var values = new Dictionary<string, string>
            {
                { "update_status", statusConfirmURL },
                { "device", dUUID },
                { "user", uUUID },
                { "type", type },
                { "version", version },
                { "token", token }
            };

            var content = new FormUrlEncodedContent(values);
            if (checkCert() == 0)
            {
                var response = await client.PostAsync(apiURL, content);

                response.EnsureSuccessStatusCode();
                var responseString = await response.Content.ReadAsStringAsync();

                // The reply must be a flat JSON object; JavaScriptSerializer maps it straight to
                // string keys and values.
                Dictionary<string, string> dict = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(responseString);
                ConfirmURLResponse json = new ConfirmURLResponse(dict);

                if (json.result != null && json.result.Equals("success"))
                {
                    if (!token.Equals(json.token))
                    {
                        writeLog("Update API URL. Sent and received token mismatch. Possibility of MITM Attack.", 1);
                    }
                    else
                    {
                        if (json.url != null && json.vkey != null && json.vkey.Equals(rescueKey.Substring(0, 4)))
                        {
                            // apiURL changes in memory even if the registry key cannot be opened;
                            // in that case the next start reads back the old value.
                            apiURL = json.url;
                            key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
                            if (key != null)
                            {
                                key.SetValue("apiURL", apiURL);
                                key.Close();
                            }

                        }
                        else
                        {
                            writeLog("Update API URL failed. Verification key mismatch.", 1);
                        }
                    }
                }
                else writeLog("Update API URL failed.", 1);
            }
            else if (checkCert() == 1) writeLog("Update API URL failed. Network Error.", 2);
            else writeLog("Update API URL failed. Certificate Error.", 2);
        }

        protected static bool ValidateIPv4(string ipString)
        {
            if (String.IsNullOrWhiteSpace(ipString))
            {
                return false;
            }

            string[] splitValues = ipString.Split('.');
            if (splitValues.Length != 4)
            {
                return false;
            }

            byte tempForParsing;

            return splitValues.All(r => byte.TryParse(r, out tempForParsing));
        }

        /// <summary>
        /// Parses an API reply and returns 1, 2, 0 or -1. On success it copies loginFlag and
        /// subscription state into the static fields, and if the echoed token matches it persists
        /// changes and follows up on a url. On "fail" it adjusts flags for specific error codes and
        /// logs msg; any other result returns -1.
        /// </summary>
        protected static int updateSystemParam(string jsonStr, string token)
        {
            Dictionary<string, string> dict = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(jsonStr);
            JsonResponse json = new JsonResponse(dict);

            if (json.result != null && json.result.Equals("success"))
            {
                bool updated = false;
                // A reply without actionFlag leaves the parsed value at -1, and the previous
                // loginFlag is kept.
                if (json.loginFlag != -1)
                {
                    loginFlag = json.loginFlag;
                }

                // These in-memory fields change before the token is compared; only the registry
                // write below waits for a matching token.
                if(expired != json.expired || active != json.active || !expiredDt.Equals(json.expiredDt))
                {
                    expired = json.expired;
                    active = json.active;
                    expiredDt = json.expiredDt; // 20180731153201
                    updated = true;
                }

                // The token was made by the caller and echoed by the server, so a match ties this
                // reply to this request.
                if (token == json.token)
                {
                    if (updated)
                    {
                        key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
                        if (key != null)
                        {
                            key.SetValue("expired", expired?"true":"false");
                            key.SetValue("active", active?"true":"false");
                            key.SetValue("expiredDt", expiredDt);
                            key.Close();
                        }
                    }
                    // A url in the reply starts a second, blocking round trip through
                    // confirmUpdateURL before this method returns.
                    if (json.url != null)
                    {
                        Task.Run(async () => await confirmUpdateURL()).Wait();
                    }
                    return 1; // Success and send
                }
                else
                {
                    return 2; // Successful but not send (MITM attack)
                }
            }
            else
            {
                if (json.result != null && json.result.Equals("fail"))
                {                    
                    bool updated = false;
                    // Specific error codes set expired or active in memory; they are only
                    // persisted when the token matches.
                    if(json.err.Equals("2005"))
                    {
                        expired = true;
                        updated = true;
                    }else if(json.err.Equals("2006") || json.err.Equals("2007"))
                    {
                        active = true;
                        updated = true;
                    }

                    if (token == json.token)
                    {
                        if (updated)
                        {
                            key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
                            if (key != null)
                            {
                                key.SetValue("expired", expired?"true":"false");
                                key.SetValue("active", active?"true":"false");
                                key.SetValue("expiredDt", expiredDt);
                                key.Close();
                            }
                        }
                    }
                    // msg is logged as an error and 0 is returned whether or not the token
                    // matched.
                    writeLog("Eror message: " + json.msg, 2);
                    return 0; // Error Message
                }
                else
                {
                    // Covers replies with no result field or with a value other than "success" or
                    // "fail".
                    return -1; // No Result
                }
            }
        }

        // Return value False when rescue Key existing
        protected static bool rescueKeyBypass() {
            // Starts at true (no rescue file) and becomes false once any drive's omamori.txt has
            // rescueKey, trimmed, as its first line; later drives cannot set it back to true.
            bool r = true;
            // Loops over the character codes of drive letters D to Z.
            for (int i = 'D'; i <= 'Z'; i++)
            {
                char ch = (char)i;
                String file = ch.ToString() + ":\\omamori.txt";
                // Checking the drive root first skips letters that have no mounted drive.
                if (Directory.Exists(Path.GetPathRoot(file)))
                {
                    if (File.Exists(file))
                    {
                        IEnumerable<string> lines = System.IO.File.ReadLines(file);
                        foreach (String line in lines)
                        {
                            if (line.Trim().Equals(rescueKey)) r = false;
                            // The break follows the comparison unconditionally, so only the first
                            // line of each file is read.
                            break;
                        }
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Returns true when the current local time falls inside any enabled lockTime window.
        /// Example: "1,23:30,06:30" at 02:00 gives 120 against a start of 1410 and an end of 390;
        /// because the end is before the start, 120 &lt;= 390 matches. Equal start and end mean
        /// locked all day, and an empty lockTime returns false.
        /// </summary>
        protected static bool autoLockCheck()
        {
            bool r = false;
            DateTime now = DateTime.Now;
            // Minutes since local midnight, from 0 to 1439, on the same scale as the configured
            // times.
            int curTime = now.Hour * 60 + now.Minute;
            // Check whether require AutoLog
            // lockTime format = enableFlag1,start1,end1,enableFlag2,start2,end2....
            string[] configs = lockTime.Split(',');
            for (int t = 0; t < configs.Length; t += 3)
            {
                // A flag other than "1" skips that triplet; for an empty lockTime the single empty
                // entry is skipped here.
                if (!configs[t].Equals("1"))
                {
                    continue;
                }

                // Check If time range in this config item
                string[] timeStart = configs[t + 1].Split(':');
                string[] timeEnd = configs[t + 2].Split(':');
                // Times must be exactly two numeric parts split by a colon; malformed entries are
                // skipped rather than treated as errors.
                if (timeStart.Length != 2 || timeEnd.Length != 2 || !isNumeric(timeStart[0]) || !isNumeric(timeStart[1]) || !isNumeric(timeEnd[0]) || !isNumeric(timeEnd[1]))
                    continue;
                int startConfigTime = Convert.ToInt32(timeStart[0]) * 60 + Convert.ToInt32(timeStart[1]);
                int endConfigTime = Convert.ToInt32(timeEnd[0]) * 60 + Convert.ToInt32(timeEnd[1]);
                // If start <= end, i.e. 0600-1200
                if (startConfigTime == endConfigTime)
                {
                    r = true;
                    break;
                }
                else if (endConfigTime > startConfigTime)
                {
                    // Both ends are inclusive, so for 06:00 to 12:00 the minutes 360 and 720 both
                    // count as locked.
                    if (curTime >= startConfigTime && curTime <= endConfigTime)
                    {
                        r = true;
                        break;
                    }
                    // If end < start, i.e. 2330-0630
                }
                else
                {
                    if (curTime >= startConfigTime || curTime <= endConfigTime)
                    {
                        r = true;
                        break;
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Returns true only when a lockTime window matches the current time and no rescue file was
        /// found; the rescue file is only searched when a window matched.
        /// </summary>
        protected static bool needAutoLock()
        {
            bool r = autoLockCheck();
            if (r) // If autolock required by time settings, check if autolock bypass required by rescue key.
            {
                r = rescueKeyBypass();
            }
            return r;
        }


        protected static bool isNumeric(string str)
        {
            int i;
            // True for any text Int32.TryParse accepts; autoLockCheck uses it to guard the
            // Convert.ToInt32 calls.
            return Int32.TryParse(str, out i);
        }

        /// <summary>
        /// Picks the file for the next write. service_0.log is used until it reaches MaxLogSize,
        /// then service_1.log while that one is missing or below the limit. When both are full, the
        /// older of the two is deleted and becomes the target, so at most two files exist.
        /// </summary>
        private static string getLogFileName()
        {
            string defaultFileName = logFilePath + "\\service_0.log";
            string tempFileName = logFilePath + "\\service_1.log";

            string logFileName = defaultFileName;
            FileInfo defaultFileInfo = new FileInfo(defaultFileName);
            FileInfo tempFileInfo = new FileInfo(tempFileName);
            // Check file size, rotate if too large
            if (defaultFileInfo.Exists && defaultFileInfo.Length >= MaxLogSize)
            {
                 if (!tempFileInfo.Exists)
                {
                    logFileName = tempFileName;
                }
                 else if (tempFileInfo.Length < MaxLogSize)
                {
                    logFileName = tempFileName;
                }
                 else
                {
                    // If service_1.log is newer, service_0.log is deleted and logFileName still
                    // names it, so AppendText recreates it empty; otherwise service_1.log is
                    // deleted and reused.
                    if (tempFileInfo.LastWriteTime > defaultFileInfo.LastWriteTime)
                    {
                        defaultFileInfo.Delete();
                    }
                    else
                    {
                        tempFileInfo.Delete();
                        logFileName = tempFileName;
                    }
                }
            }
            return logFileName;
        }

        /// <summary>
        /// Opens, appends and closes the chosen file on every call. Levels 0, 1 and 2 write INFO,
        /// WARNING and ERROR lines; any other level still opens or creates the file but writes
        /// nothing.
        /// </summary>
        protected static void writeLog(string msg, int level)
        {
            DateTime now = DateTime.Now;
            String timestamp = now.ToString("yyyy-MM-dd HH:mm:ss");
            using (StreamWriter sw = File.AppendText(getLogFileName()))
            {
                if (level == 0)
                {
                    // The timestamp is placed directly before the bracketed level with no space,
                    // for example "2000-01-01 00:00:00[INFO] message".
                    sw.WriteLine(timestamp + "[INFO] " + msg);
                }
                else if (level == 1)
                {
                    sw.WriteLine(timestamp + "[WARNING] " + msg);
                }
                else if (level == 2)
                {
                    sw.WriteLine(timestamp + "[ERROR] " + msg);
                }
            }
        }

        /// <summary>
        /// Returns 0 when checkURL can be opened and 1 when any exception occurs; callers only
        /// proceed on 0.
        /// </summary>
        protected static int checkCert() // 0: OK, 1: Network, 2: Certificate
        {
            try
            {
                // The local client is a separate WebClient and hides the static HttpClient field
                // of the same name inside this method; the empty block only opens and closes the
                // stream.
                using (var client = new WebClient())
                using (var stream = client.OpenRead(checkURL)) { }
                return 0;
            }
            catch
            {
                // Just test connectitvity -- Do not talk about cert
                return 1;
            }
        }

        /// <summary>
        /// Releases the designer container when disposing, then lets ServiceBase release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container and sets the service name that ServiceBase reports.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // chomusuke
            // 
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
