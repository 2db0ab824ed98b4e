// Stand-in for the Windows Service Control Manager, not the real one: it creates the real
// chomusuke service, starts it, then delivers one typed command at a time from standard input:
// "logon <session id>", "unlock <session id>", "remote <session id>", "timer", "shutdown", "stop".
using System;
using System.Reflection;
using System.ServiceProcess;

namespace OmamoriService
{
    class ServiceDriver : chomusuke
    {
        static void Main()
        {
            ServiceDriver service = new ServiceDriver();
            service.OnStart(new string[0]);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] cmd = line.Trim().Split(' ');
                switch (cmd[0])
                {
                    case "logon": service.sessionChange(SessionChangeReason.SessionLogon, cmd); break;
                    case "unlock": service.sessionChange(SessionChangeReason.SessionUnlock, cmd); break;
                    case "remote": service.sessionChange(SessionChangeReason.RemoteConnect, cmd); break;
                    case "timer": service.OnTimer(null, null); break;
                    case "shutdown": service.OnShutdown(); return;
                    case "stop": service.OnStop(); return;
                    default: Console.WriteLine("Commands: logon|unlock|remote <session id>, timer, shutdown, stop"); break;
                }
            }
        }

        // SessionChangeDescription has no public constructor; the Service Control Manager makes it.
        private void sessionChange(SessionChangeReason reason, string[] cmd)
        {
            int id = cmd.Length > 1 ? Convert.ToInt32(cmd[1]) : 1;
            OnSessionChange((SessionChangeDescription)Activator.CreateInstance(typeof(SessionChangeDescription),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { reason, id }, null));
        }
    }
}
