/*
 * getLogonSessions enumerates the sessions on the local server and reads each active session's
 * user name and client address with WTSQuerySessionInformation. It returns them as LogonObject
 * rows, and logOffUser takes a sessionId from such a row. Buffers returned by the WTS calls are
 * released with WTSFreeMemory once their data has been copied out. Callers share one instance
 * through getInstance, and the class keeps no other state.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace OmamoriService
{
    /// <summary>
    /// One row of getLogonSessions: username is never empty, and ipv4 is a dotted IPv4 string.
    /// </summary>
    public class LogonObject
    {
        public string username;
        public string ipv4;
        public int sessionId;
    }

    // Lists the logged-on sessions and logs them off through the Windows Terminal Services API.
    public class LogonService
    {
        /// <summary>
        /// Created on the first getInstance call and returned by every later call.
        /// </summary>
        private static LogonService instance = null;
        /// <summary>
        /// A null server handle makes the WTS calls act on the local machine.
        /// </summary>
        private static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        /// <summary>
        /// These match WTSActive in WTS_CONNECTSTATE_CLASS, WTSUserName and WTSClientAddress in
        /// WTS_INFO_CLASS, and the Winsock AF_INET family.
        /// </summary>
        private const int WTSActive = 0;
        private const int WTSUserName = 5;
        private const int WTSClientAddress = 14;
        private const int AF_INET = 2;

        /// <summary>
        /// Mirrors WTS_SESSION_INFOW, so Marshal.SizeOf gives the stride of the returned array,
        /// including pointer padding: 24 bytes in a 64-bit process, 12 in a 32-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WTS_SESSION_INFO
        {
            public int SessionId;
            public IntPtr pWinStationName;
            public int State;
        }

        /// <summary>
        /// Mirrors WTS_CLIENT_ADDRESS: for AF_INET the four IPv4 octets sit at Address[2] to
        /// Address[5].
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WTS_CLIENT_ADDRESS
        {
            public int AddressFamily;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Address;
        }

        /// <summary>
        /// The W entry points return UTF-16 text, which is why the user name is read with
        /// PtrToStringUni.
        /// </summary>
        [DllImport("wtsapi32.dll", EntryPoint = "WTSEnumerateSessionsW", SetLastError = true)]
        private static extern bool WTSEnumerateSessions(IntPtr hServer, int reserved, int version, out IntPtr ppSessionInfo, out int pCount);

        [DllImport("wtsapi32.dll", EntryPoint = "WTSQuerySessionInformationW", SetLastError = true)]
        private static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, int wtsInfoClass, out IntPtr ppBuffer, out int pBytesReturned);

        /// <summary>
        /// With bWait false the call returns without waiting for the logoff to finish.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSLogoffSession(IntPtr hServer, int sessionId, bool bWait);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);

        public static LogonService getInstance()
        {
            if (instance == null) instance = new LogonService();
            return instance;
        }

        // Active sessions with a user; ipv4 is the client's address for a remote session, 127.0.0.1 for the console.
        public ArrayList getLogonSessions()
        {
            ArrayList list = new ArrayList();
            IntPtr pSessions;
            int count;
            // Version must be 1. On failure no array was allocated, so an empty list is returned
            // and nothing is freed.
            if (!WTSEnumerateSessions(WTS_CURRENT_SERVER_HANDLE, 0, 1, out pSessions, out count)) return list;
            int size = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
            for (int i = 0; i < count; i++)
            {
                // ToInt64 keeps the address arithmetic correct in both 32-bit and 64-bit
                // processes; in a 64-bit process, element 2 starts 48 bytes in.
                WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure(new IntPtr(pSessions.ToInt64() + i * size), typeof(WTS_SESSION_INFO));
                // Disconnected, idle, listening and other non-active sessions are dropped.
                if (si.State != WTSActive) continue;
                IntPtr buffer;
                int bytes;
                string user = "";
                if (WTSQuerySessionInformation(WTS_CURRENT_SERVER_HANDLE, si.SessionId, WTSUserName, out buffer, out bytes))
                {
                    user = Marshal.PtrToStringUni(buffer);
                    WTSFreeMemory(buffer);
                }
                // A failed query leaves user as "", so such sessions are skipped just like
                // sessions that have no user.
                if (String.IsNullOrEmpty(user)) continue;
                // Kept when the address query fails or the family is not AF_INET, for example an
                // IPv6 client.
                string ip = "127.0.0.1";
                if (WTSQuerySessionInformation(WTS_CURRENT_SERVER_HANDLE, si.SessionId, WTSClientAddress, out buffer, out bytes))
                {
                    // PtrToStructure copies the bytes into a managed struct, so the buffer can be
                    // freed on the next line.
                    WTS_CLIENT_ADDRESS addr = (WTS_CLIENT_ADDRESS)Marshal.PtrToStructure(buffer, typeof(WTS_CLIENT_ADDRESS));
                    WTSFreeMemory(buffer);
                    if (addr.AddressFamily == AF_INET) ip = addr.Address[2] + "." + addr.Address[3] + "." + addr.Address[4] + "." + addr.Address[5];
                }
                list.Add(new LogonObject { username = user, ipv4 = ip, sessionId = si.SessionId });
            }
            // Freed only after every element has been read, because the structs were read straight
            // from this array.
            WTSFreeMemory(pSessions);
            return list;
        }

        /// <summary>
        /// Returns the API's success flag. A failed logoff gives false and does not throw.
        /// </summary>
        public bool logOffUser(int sessionId)
        {
            return WTSLogoffSession(WTS_CURRENT_SERVER_HANDLE, sessionId, false);
        }
    }
}
