// Stand-in for the Omamori web service, the connectivity check (GET .../generate_204) and the
// country lookup (GET ...?ip=<address>), not the real ones. Accounts and address ranges come from
// a data file. Every account is answered as unpaid (expired); only a test's own call to MarkPaid
// changes that.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace OmamoriStubs
{
    public class WebServiceStub
    {
        // update_status values posted by the service (chomusuke.cs)
        private static readonly Dictionary<string, string> statusNames = new Dictionary<string, string>
        {
            { "9b141dd5-7f5e-4ea8-8d8d-18a0be6a3414", "status update" },
            { "9e13cbfc-bc49-45ec-a7a8-17a2f08887e3", "logon" },
            { "207686ee-3bb7-4ea9-a8b5-bceffd3b7745", "switch on" },
            { "f7a6fc86-f567-43a2-a883-a9de16e9f6a6", "shutdown" },
            { "ef22ffea-243e-4717-992d-ec3903f192d7", "service stop" },
            { "9ec87f22-042b-42fd-bcaa-d675ffd20e9c", "confirm url" },
            { "0be2f6aa-c76b-47b1-a7d4-591ddec7102e", "login flag" }
        };

        private readonly Dictionary<string, int> deviceLimits = new Dictionary<string, int>();
        private readonly Dictionary<string, string> deviceUser = new Dictionary<string, string>();
        private readonly Dictionary<string, string> deviceRescueKey = new Dictionary<string, string>();
        private readonly Dictionary<string, DateTime> paidUntil = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, int> actionFlags = new Dictionary<string, int>();
        private readonly List<string[]> ranges = new List<string[]>();
        private string newURL = null;
        private HttpListener listener = null;
        public readonly List<string> Log = new List<string>();

        public WebServiceStub(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] f = line.Split(new[] { ' ' }, 6, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 3 && f[0] == "account") deviceLimits[f[1]] = Convert.ToInt32(f[2]);
                else if (f.Length == 6 && f[0] == "range") ranges.Add(f.Skip(1).ToArray());
            }
        }

        // For tests only: the account's subscription runs until the given time.
        public void MarkPaid(string user, DateTime until) { lock (this) paidUntil[user] = until; }

        // The actionFlag answered to the account's logon and login-flag messages.
        public void SetActionFlag(string user, int flag) { lock (this) actionFlags[user] = flag; }

        // The next successful reply carries this address; the confirm-URL reply hands it over.
        public void AnnounceURL(string url) { lock (this) newURL = url; }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                string body = "";
                if (ctx.Request.HttpMethod == "POST")
                {
                    NameValueCollection form;
                    using (StreamReader r = new StreamReader(ctx.Request.InputStream)) form = HttpUtility.ParseQueryString(r.ReadToEnd());
                    body = Post(form.AllKeys.ToDictionary(k => k, k => form[k]));
                }
                else if (ctx.Request.Url.AbsolutePath.EndsWith("/generate_204")) ctx.Response.StatusCode = 204;
                else if (ctx.Request.QueryString["ip"] != null) body = Country(ctx.Request.QueryString["ip"]);
                else ctx.Response.StatusCode = 404;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                if (bytes.Length > 0) ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private void write(string msg)
        {
            lock (Log) Log.Add(msg);
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg);
        }

        // Answers a posted message with a flat JSON object of strings that echoes its token.
        public string Post(Dictionary<string, string> form)
        {
            lock (this)
            {
                string status, device, user, token, rescueKey, owner;
                form.TryGetValue("update_status", out status);
                form.TryGetValue("device", out device);
                form.TryGetValue("user", out user);
                form.TryGetValue("token", out token);
                Dictionary<string, string> reply = new Dictionary<string, string> { { "token", token ?? "" } };
                string name = form.TryGetValue("rescue_key", out rescueKey) ? "register" : statusNames.ContainsKey(status ?? "") ? statusNames[status] : "unknown";
                write(name + ": " + string.Join(", ", form.Where(p => p.Key != "token").Select(p => p.Key + "=" + p.Value)));

                if (name == "register")
                {
                    if (user == null || !deviceLimits.ContainsKey(user)) return fail(reply, "9001", "Unknown user.");
                    deviceUser.TryGetValue(device ?? "", out owner);
                    if (owner != user && deviceUser.Values.Count(u => u == user) >= deviceLimits[user]) return fail(reply, "2008", "Device limit reached.");
                    deviceUser[device] = user;
                    deviceRescueKey[device] = rescueKey;
                    return success(reply, user);
                }
                if (name == "unknown") return fail(reply, "9002", "Unknown update_status.");
                if (device == null || !deviceUser.TryGetValue(device, out owner)) return fail(reply, "9003", "Unknown device.");
                if (!paid(owner)) return fail(reply, "2005", "Subscription expired.");
                if (name == "logon" || name == "login flag") reply["actionFlag"] = (actionFlags.ContainsKey(owner) ? actionFlags[owner] : 0).ToString();
                if (name == "confirm url" && newURL != null)
                {
                    reply["vkey"] = deviceRescueKey[device].Substring(0, 4);
                    reply["url"] = newURL;
                    newURL = null;
                }
                else if (newURL != null) reply["url"] = newURL;
                return success(reply, owner);
            }
        }

        private bool paid(string user)
        {
            return paidUntil.ContainsKey(user) && paidUntil[user] > DateTime.UtcNow;
        }

        private string success(Dictionary<string, string> reply, string user)
        {
            reply["result"] = "success";
            reply["expired"] = paid(user) ? "n" : "y";
            reply["active"] = "y";
            reply["expiredDt"] = paid(user) ? ((long)(paidUntil[user] - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString() : "0";
            return answer(reply);
        }

        private string fail(Dictionary<string, string> reply, string err, string msg)
        {
            reply["result"] = "fail";
            reply["err"] = err;
            reply["msg"] = msg;
            return answer(reply);
        }

        private string answer(Dictionary<string, string> reply)
        {
            string json = new JavaScriptSerializer().Serialize(reply);
            write("reply: " + json);
            return json;
        }

        // Country of an IPv4 address from the data file's ranges, as "1;CC;CCC;Name".
        public string Country(string ip)
        {
            IPAddress addr;
            write("country: " + ip);
            if (!IPAddress.TryParse(ip, out addr) || addr.GetAddressBytes().Length != 4) return "0;;;WRONG INPUT";
            foreach (string[] r in ranges)
            {
                if (toNumber(r[0]) <= toNumber(ip) && toNumber(ip) <= toNumber(r[1])) return "1;" + r[2] + ";" + r[3] + ";" + r[4];
            }
            return "1;ZZ;ZZZ;Unknown";
        }

        private static uint toNumber(string ip)
        {
            byte[] b = IPAddress.Parse(ip).GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }
    }
}
