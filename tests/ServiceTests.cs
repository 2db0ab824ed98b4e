/*
 * xUnit tests drive the service through Service inside a World that each test disposes at the end.
 * Stored settings are read and written with World.Get and World.Set, the service log with
 * World.Log, and the messages the web service received with w.Received, which gives one line per
 * message of the named kind. World.Sessions is a file of "id user address" lines, with "-" for no
 * address; after a logoff the tests expect that file to be emptied. Each test states its
 * expectations only as assertions on these four sources.
 */
using System;
using System.IO;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Omamori.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void TheFirstStartCreatesTheKeyAndLogsTheStart()
        {
            using (new World())
            {
                // Constructing Service before Start is enough to write the first-start defaults
                // checked below.
                Service s = new Service();
                Assert.Equal("https://www.syrevia.example/omamori/update.php", World.Get("apiURL"));
                Assert.Equal("", World.Get("uUUID"));
                Guid g;
                Assert.True(Guid.TryParse(World.Get("dUUID"), out g));
                Assert.True(Guid.TryParse(World.Get("rescueKey"), out g));
                Assert.Equal("false", World.Get("expired"));
                Assert.Equal("en", World.Get("lang"));
                // The start line is expected only after Start, not after construction.
                s.Start();
                Assert.Contains("[INFO] Omamori Service Start", World.Log());
            }
        }

        [Fact]
        public void TheStartSendsSwitchOnToTheWebServiceTheSettingsName()
        {
            using (World w = new World())
            {
                // After Service.Paid the tests expect expiredDt to be non-zero and expired to stay
                // false.
                Service s = Service.Paid(w);
                s.Start();
                // Exactly one switch-on message is expected, and it must carry this device's id.
                Assert.Contains("device=" + World.Get("dUUID"), Assert.Single(w.Received("switch on")));
                Assert.Equal("false", World.Get("expired"));
                Assert.NotEqual("0", World.Get("expiredDt"));
            }
        }

        [Fact]
        public void AnUnpaidAccountMakesTheServiceStopActing()
        {
            using (World w = new World())
            {
                Service s = Service.Paid(w);
                // Moving the paid-until time a day into the past makes the timer's status update
                // fail, so expired becomes "true".
                w.Stub.MarkPaid("demo-user-0001", DateTime.UtcNow.AddDays(-1));
                s.Timer();
                Assert.Equal("true", World.Get("expired"));
                // With expired true, the logon is logged as not sent, and the web service sees
                // only the one status update and no logon.
                s.Session(SessionChangeReason.SessionLogon, 1);
                Assert.Contains("Missing Criteria. Logon Notification not sent.", World.Log());
                Assert.Single(w.Received("status update"));
                Assert.Empty(w.Received("logon"));
            }
        }

        [Fact]
        public void TheTimerSendsTheStatusWithPingFigures()
        {
            using (World w = new World())
            {
                Service.Paid(w).Timer();
                // The ping field must be 4 followed by three more integers, separated by
                // semicolons.
                Assert.Matches(@"ping=4;\d+;\d+;\d+", Assert.Single(w.Received("status update")));
            }
        }

        [Fact]
        public void ALogonIsReportedWithUserAddressAndCountry()
        {
            using (World w = new World())
            {
                // Session 0 has no user and session 3 has a remote address, so only session 3 is
                // reported: ltype rdp, with the country taken from the web service's range data.
                File.WriteAllText(World.Sessions, "0 - -\n3 bob 8.8.8.8\n");
                Service.Paid(w).Session(SessionChangeReason.SessionLogon, 3);
                string logon = Assert.Single(w.Received("logon"));
                Assert.Contains("lip=8.8.8.8, lcountry=USA, luser=bob, ltype=rdp", logon);
                Assert.Contains("User Logon Event. bob@8.8.8.8, sessionID: 3", World.Log());
                // No logoff takes place here, so the session line stays in the file.
                Assert.Contains("3 bob", File.ReadAllText(World.Sessions));
            }
        }

        [Fact]
        public void AnOddServerFlagLogsTheUserOff()
        {
            using (World w = new World())
            {
                File.WriteAllText(World.Sessions, "1 alice -\n");
                Service s = Service.Paid(w);
                // Flag 3 is odd, and an odd flag on the logon reply leads to an automatic logoff.
                w.Stub.SetActionFlag("demo-user-0001", 3);
                s.Session(SessionChangeReason.SessionUnlock, 1);
                Assert.Contains("lip=127.0.0.1, lcountry=OWN, luser=alice, ltype=windows", Assert.Single(w.Received("logon")));
                Assert.Contains("Auto Logoff Succeed. alice@127.0.0.1, sessionID: 1", World.Log());
                Assert.Equal("", File.ReadAllText(World.Sessions));
            }
        }

        [Fact]
        public void AnAutoLockWindowLogsTheUserOffWhenTheServerGivesNoFlag()
        {
            using (World w = new World())
            {
                File.WriteAllText(World.Sessions, "1 alice -\n");
                // The lock window "1,00:00,00:00" is enabled with equal start and end, which the
                // AutoLock test below counts as covering the whole day.
                Service.Paid(w, "1,00:00,00:00");
                // An unregistered device id makes the web service reject the logon, so no flag
                // arrives and the lock window alone forces the logoff.
                World.Set("dUUID", "unknown-device");
                Service s = new Service();
                s.Session(SessionChangeReason.SessionLogon, 1);
                Assert.Contains("Send Logon Message failed.", World.Log());
                Assert.Contains("Auto Logoff Succeed. alice@127.0.0.1, sessionID: 1", World.Log());
                Assert.Equal("", File.ReadAllText(World.Sessions));

                File.WriteAllText(World.Sessions, "3 bob 8.8.8.8\n");
                // The query has no ip parameter, so the web service answers 404. The country
                // lookup fails, yet the logoff still happens.
                World.Set("countryURL", w.Url + "none?addr=");
                new Service().Session(SessionChangeReason.SessionLogon, 3);
                Assert.Contains("Auto Logoff Succeed. bob@8.8.8.8, sessionID: 3", World.Log());
                Assert.Equal("", File.ReadAllText(World.Sessions));
            }
        }

        [Fact]
        public void RedundantEventsAreNotSentAgain()
        {
            using (World w = new World())
            {
                File.WriteAllText(World.Sessions, "1 alice -\n");
                Service s = Service.Paid(w);
                // A RemoteConnect for a session with no address is logged as redundant and sends
                // nothing.
                s.Session(SessionChangeReason.RemoteConnect, 1);
                Assert.Contains("Redundant RemoteConnect event. Skip sending Logon message", World.Log());

                File.WriteAllText(World.Sessions, "2 bob 192.168.1.20\n");
                w.Stub.SetActionFlag("demo-user-0001", 1);
                // Flag 1 is odd, so this logon logs the session off and empties the file.
                s.Session(SessionChangeReason.SessionLogon, 2);
                File.WriteAllText(World.Sessions, "2 bob 192.168.1.20\n");
                s.Session(SessionChangeReason.RemoteConnect, 2);
                Assert.Contains("lcountry=LOC", Assert.Single(w.Received("logon")));
                Assert.Equal("", File.ReadAllText(World.Sessions));
            }
        }

        [Fact]
        public void SecureLockLogsOffAtOnceUntilTheServerFlagReleasesIt()
        {
            using (World w = new World())
            {
                File.WriteAllText(World.Sessions, "1 alice -\n");
                // The extra arguments give an empty lock window and secure lock set to "true".
                Service s = Service.Paid(w, "", "true");
                w.Stub.SetActionFlag("demo-user-0001", 1);
                // Under secure lock with flag 1, the user is logged off at once and secureLockTime
                // stays "0".
                s.Session(SessionChangeReason.SessionLogon, 1);
                Assert.Contains("Log user off by Secure Lock.", World.Log());
                Assert.Equal("", File.ReadAllText(World.Sessions));
                Assert.Equal("0", World.Get("secureLockTime"));

                File.WriteAllText(World.Sessions, "1 alice -\n");
                w.Stub.SetActionFlag("demo-user-0001", 0);
                // Flag 0 releases the lock: this is the second login-flag exchange, and
                // secureLockTime is set to a non-zero value.
                s.Session(SessionChangeReason.SessionLogon, 1);
                Assert.Equal(2, w.Received("login flag").Count);
                Assert.NotEqual("0", World.Get("secureLockTime"));

                File.WriteAllText(World.Sessions, "1 alice -\n");
                // With the lock released, the session stays, and only one logon message has been
                // received across all three logons.
                s.Session(SessionChangeReason.SessionLogon, 1);
                Assert.Single(w.Received("logon"));
                Assert.Equal("1 alice -\n", File.ReadAllText(World.Sessions));

                World.Set("secureLockTime", "0");
                // Port 1 is not served, so with secureLockTime back at 0 the flag cannot be
                // fetched and each of the two logons below is logged off.
                World.Set("apiURL", "http://127.0.0.1:1/update.php");
                s = new Service();
                for (int i = 0; i < 2; i++)
                {
                    File.WriteAllText(World.Sessions, "1 alice -\n");
                    s.Session(SessionChangeReason.SessionLogon, 1);
                    Assert.Equal("", File.ReadAllText(World.Sessions));
                }
            }
        }

        [Fact]
        public void StopAndShutdownAreReported()
        {
            using (World w = new World())
            {
                Service s = Service.Paid(w);
                // Stop and Shutdown are each expected to post exactly one message.
                s.Stop();
                s.Shutdown();
                Assert.Single(w.Received("service stop"));
                Assert.Single(w.Received("shutdown"));
                Assert.Contains("[INFO] WorkStation Shutdown", World.Log());
            }
        }

        [Fact]
        public void TheLogRollsToASecondFileAtFiveMegabytes()
        {
            using (new World())
            {
                // 5242880 bytes is 5 × 1024 × 1024, so service_0.log is already at the limit and
                // the start line must go to log 1.
                File.WriteAllText(Path.Combine(World.Dir, "service_0.log"), new string('x', 5242880));
                new Service().Start();
                Assert.Contains("Omamori Service Start", World.Log(1));
                Assert.DoesNotContain("Omamori Service Start", World.Log(0));
            }
        }

        [Fact]
        public void AutoLockCheckCoversOnlyEnabledWindows()
        {
            using (new World())
            {
                new Service();
                DateTime now = DateTime.Now;
                Func<int, string> at = h => now.AddHours(h).ToString("HH:mm");
                // Windows relative to now: now+2h to now+1h wraps past midnight and covers now
                // (true); now+1h to now−1h covers everything except the two hours around now
                // (false). Equal times cover the whole day (true). A disabled full day does not
                // count (false). A disabled row followed by an enabled all-day row gives true.
                string[] cases = { "1," + at(2) + "," + at(1), "1," + at(1) + "," + at(-1), "1,05:00,05:00", "0,00:00,23:59", "0,00:00,23:59,1,00:00,00:00" };
                bool[] expected = { true, false, true, false, true };
                for (int i = 0; i < cases.Length; i++)
                {
                    World.Set("lockTime", cases[i]);
                    // A fresh Service is built after each Set, so every case is checked against
                    // the newly stored lockTime.
                    new Service();
                    Assert.True(expected[i] == Service.AutoLock(), cases[i]);
                }
            }
        }

        [Fact]
        public void UpdateSystemParamTakesOnlyItsOwnToken()
        {
            using (new World())
            {
                new Service();
                // The return codes are: 1 for success with the sent token, which stores expiredDt;
                // 2 for a foreign token, which leaves 99 in place; 0 for a fail result, which sets
                // expired; and -1 for an object without a result.
                Assert.Equal(1, Service.Update("{\"result\":\"success\",\"expired\":\"n\",\"active\":\"y\",\"expiredDt\":\"99\",\"token\":\"mine\"}", "mine"));
                Assert.Equal("99", World.Get("expiredDt"));
                Assert.Equal(2, Service.Update("{\"result\":\"success\",\"expired\":\"n\",\"active\":\"y\",\"expiredDt\":\"77\",\"token\":\"other\"}", "mine"));
                Assert.Equal("99", World.Get("expiredDt"));
                Assert.Equal(0, Service.Update("{\"result\":\"fail\",\"err\":\"2005\",\"msg\":\"expired\",\"token\":\"mine\"}", "mine"));
                Assert.Equal("true", World.Get("expired"));
                Assert.Equal(-1, Service.Update("{}", "mine"));
            }
        }

        [Fact]
        public void GetCountryTellsOwnLocalAndLookedUpAddresses()
        {
            using (World w = new World())
            {
                new Service();
                w.PointAtStub();
                new Service();
                Assert.Equal("OWN", Service.Country("127.0.0.1"));
                Assert.Equal("LOC", Service.Country("10.1.2.3"));
                Assert.Equal("LOC", Service.Country("172.16.0.1"));
                Assert.Equal("LOC", Service.Country("192.168.0.1"));
                Assert.Equal("JPN", Service.Country("133.32.0.1"));
                Assert.Equal("ZZZ", Service.Country("172.32.0.1"));
                Assert.Equal("UDF", Service.Country("300.1.1.1"));
            }
        }

        [Fact]
        public void AnAnnouncedAddressIsConfirmedAndStored()
        {
            using (World w = new World())
            {
                Service s = Service.Paid(w);
                // The announced address rides on the reply to the timer's status update. The
                // service then sends confirm url, and the first four characters of the rescue key
                // come back as vkey, so apiURL is replaced.
                w.Stub.AnnounceURL(w.Url + "v2/update.php");
                s.Timer();
                Assert.Single(w.Received("confirm url"));
                Assert.Equal(w.Url + "v2/update.php", World.Get("apiURL"));
            }
        }

        [Fact]
        public void AWrongVerificationKeyOrAMissingTokenKeepsTheOldAddress()
        {
            using (World w = new World())
            {
                Service s = Service.Paid(w);
                // Registering the device again with a different rescue key makes the returned vkey
                // differ from the stored one, so apiURL must stay the same.
                w.Register("demo-user-0001", World.Get("dUUID"), "another-rescue-key");
                w.Stub.AnnounceURL(w.Url + "v2/update.php");
                s.Timer();
                Assert.Contains("Update API URL failed. Verification key mismatch.", World.Log());
                Assert.Equal(w.Url + "update.php", World.Get("apiURL"));

                string noToken = "http://127.0.0.1:" + World.FreePort() + "/";
                HttpListener server = new HttpListener();
                server.Prefixes.Add(noToken);
                server.Start();
                // A one-shot listener answers a single request with a matching vkey but no token,
                // so only the token check can reject it.
                Task.Run(() =>
                {
                    HttpListenerContext c = server.GetContext();
                    byte[] reply = Encoding.UTF8.GetBytes("{\"result\":\"success\",\"url\":\"" + w.Url + "v2/update.php\",\"vkey\":\"" + World.Get("rescueKey").Substring(0, 4) + "\"}");
                    c.Response.OutputStream.Write(reply, 0, reply.Length);
                    c.Response.Close();
                });
                World.Set("apiURL", noToken + "update.php");
                new Service();
                Service.ConfirmURL();
                server.Close();
                Assert.Contains("Update API URL. Sent and received token mismatch.", World.Log());
                Assert.Equal(noToken + "update.php", World.Get("apiURL"));
            }
        }
    }
}
