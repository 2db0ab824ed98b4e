/*
 * xUnit tests open Form1 against settings kept in a World and reach its private controls by field
 * name through reflection. Dialogs collects every message box as one "Title: text" string in Shown
 * and answers each with d.Answer. lockTime is stored as one "ticked,HH:mm,HH:mm" group per row,
 * with 1 or 0 for the tick. Several tests first construct Service so that the settings the window
 * reads exist.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Omamori.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Reads a private instance field of Form1 by name; a name that does not exist makes
        /// GetField return null.
        /// </summary>
        private static T Get<T>(Form1 f, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>
        /// Row "2" sets h21 and m21 as the start and h22 and m22 as the end.
        /// </summary>
        private static void Select(Form1 f, string row, string h1, string m1, string h2, string m2)
        {
            Get<ComboBox>(f, "h" + row + "1").SelectedItem = h1;
            Get<ComboBox>(f, "m" + row + "1").SelectedItem = m1;
            Get<ComboBox>(f, "h" + row + "2").SelectedItem = h2;
            Get<ComboBox>(f, "m" + row + "2").SelectedItem = m2;
        }

        // Clicks and runs the window's messages until the click has shown its message box.
        private static void Click(Button b, Dialogs d)
        {
            // Shown keeps growing across clicks, so the wait compares against its count before
            // this click.
            int shown = d.Shown.Count;
            b.PerformClick();
            // Pumps the message loop for up to ten seconds so that work finishing later can show
            // its box. On timeout it returns quietly and the next assertion fails.
            for (DateTime end = DateTime.Now.AddSeconds(10); d.Shown.Count == shown && DateTime.Now < end; ) Application.DoEvents();
        }

        // Types into a time field as the keyboard does (Mono's ComboBox edits in an inner text box).
        private static void Type(Form1 f, string box, string keys)
        {
            ComboBox c = Get<ComboBox>(f, box);
            // When this field yields null, the characters go to the ComboBox itself.
            Control edit = (Control)typeof(ComboBox).GetField("textbox_ctrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c) ?? c;
            foreach (char k in keys)
            {
                Message m = Message.Create(edit.Handle, 0x0102, (IntPtr)k, IntPtr.Zero); // WM_CHAR
                // Each character is handed straight to the control's window target, just as a
                // typed key would be.
                edit.WindowTarget.OnMessage(ref m);
            }
        }

        private static Form1 Open()
        {
            // Show makes the form load, which reads the stored settings and can dispose the form
            // straight away.
            Form1 f = new Form1();
            f.Show();
            return f;
        }

        // The key as the service's first start made it, with a registered user.
        private static Form1 OpenRegistered(string lockTime)
        {
            // The Service constructor writes the first-start settings, and the two values below
            // then replace theirs.
            new Service();
            World.Set("uUUID", "demo-user-0001");
            World.Set("lockTime", lockTime);
            return Open();
        }

        [Fact]
        public void WithoutTheKeyTheWindowShowsRegistry2AndCloses()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                // No Service was constructed, so nothing is stored: the window shows the registry
                // error and disposes itself.
                Form1 f = Open();
                Assert.Contains("Error: Error reading Registry value. Please confirm OmamoriService had been installed properly.", d.Shown);
                Assert.True(f.IsDisposed);
            }
        }

        [Fact]
        public void TheStoredSettingsAreShownAndSavedBackUnchanged()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                new Service();
                World.Set("secureLock", "true");
                // 86400000 ms is one day after the epoch, so the label must show 1970-01-02 00:00
                // UTC in local time.
                World.Set("expiredDt", "86400000");
                // Row 1 is ticked, 22:00 to 06:30; row 2 is unticked, 12:00 to 13:00. That gives
                // h12 "06" and h21 "12".
                Form1 f = OpenRegistered("1,22:00,06:30,0,12:00,13:00");
                Assert.Equal("demo-user-0001", Get<TextBox>(f, "userUUID").Text);
                Assert.True(Get<TextBox>(f, "userUUID").ReadOnly);
                Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), Get<Label>(f, "expiredDt").Text);
                Assert.True(Get<CheckBox>(f, "secureLock").Checked);
                Assert.True(Get<CheckBox>(f, "autoLock1").Checked);
                Assert.False(Get<CheckBox>(f, "autoLock2").Checked);
                Assert.Equal("06", Get<ComboBox>(f, "h12").SelectedItem);
                Assert.Equal("12", Get<ComboBox>(f, "h21").SelectedItem);
                Assert.Equal("Save", Get<Button>(f, "saveBtn").Text);
                Assert.Empty(d.Shown);

                // Saving unchanged controls must write back the very same string, unticked row
                // included.
                Get<Button>(f, "saveBtn").PerformClick();
                Assert.Equal("1,22:00,06:30,0,12:00,13:00", World.Get("lockTime"));
                f.Dispose();
            }
        }

        [Fact]
        public void RegisteringStoresTheUserAndAnUnpaidAccountRegistersAgainAtTheNextStart()
        {
            using (World w = new World())
            using (Dialogs d = new Dialogs())
            {
                new Service();
                World.Set("apiURL", w.Url + "update.php");
                Form1 f = Open();
                Assert.Equal("Register Device", Get<Button>(f, "saveBtn").Text);
                Get<TextBox>(f, "userUUID").Text = "demo-user-0001";
                // Turned on for the click so that any control touched off the UI thread throws. It
                // is reset in finally because it is a process-wide static.
                Control.CheckForIllegalCrossThreadCalls = true;
                try { Click(Get<Button>(f, "saveBtn"), d); }
                finally { Control.CheckForIllegalCrossThreadCalls = false; }
                Assert.Equal("Information: Device Registration Complete.", Assert.Single(d.Shown));
                Assert.Equal("demo-user-0001", World.Get("uUUID"));
                // The web service answers the registration as unpaid, so expired is stored as
                // "true" even though registration succeeds.
                Assert.Equal("true", World.Get("expired"));
                Assert.Equal("true", World.Get("active"));
                Assert.Equal("Save", Get<Button>(f, "saveBtn").Text);
                f.Dispose();

                // Rerunning Form1's static initializer clears its static state, so the next window
                // behaves as at a fresh start and offers registration again.
                typeof(Form1).TypeInitializer.Invoke(null, null);
                f = Open();
                Assert.Equal("Register Device", Get<Button>(f, "saveBtn").Text);
                f.Dispose();
            }
        }

        [Fact]
        public void RegisteringRefusesAnEmptyIdAnUnknownUserAndAFullAccount()
        {
            using (World w = new World())
            using (Dialogs d = new Dialogs())
            {
                new Service();
                World.Set("apiURL", w.Url + "update.php");
                // This account already holds another device, so the third attempt below gets the
                // device-limit reply.
                w.Register("single-device-user", "another-device", "another-rescue-key");
                Form1 f = Open();
                TextBox id = Get<TextBox>(f, "userUUID");
                Button register = Get<Button>(f, "saveBtn");

                // An empty id is refused in the window with "Invalid User ID."
                Click(register, d);
                Assert.Equal("Error: Invalid User ID.", d.Shown[d.Shown.Count - 1]);
                id.Text = "nobody";
                Click(register, d);
                Assert.Equal("Error: Device Registration Failed. Please have a check on the User ID.", d.Shown[d.Shown.Count - 1]);
                id.Text = "single-device-user";
                Click(register, d);
                Assert.Equal("Error: Device Registration Failed. Your subscriptions had been used up.", d.Shown[d.Shown.Count - 1]);
                Assert.Equal("Device Registration Failed.", Get<Label>(f, "statusLabel").Text);
                // None of the three refusals stores a user id.
                Assert.Equal("", World.Get("uUUID"));
                f.Dispose();
            }
        }

        [Fact]
        public void SavingStoresTheWindowsAndSecureLock()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                Form1 f = OpenRegistered("");
                Get<CheckBox>(f, "autoLock1").Checked = true;
                Select(f, "1", "09", "00", "17", "30");
                Select(f, "2", "20", "00", "06", "00");
                // Row 3 starts with "-" as the hour; typing "2" afterwards must leave 20, as the
                // saved "20:15" shows.
                Select(f, "3", "-", "15", "23", "45");
                Type(f, "h31", "2");
                Get<CheckBox>(f, "secureLock").Checked = true;
                Get<Button>(f, "saveBtn").PerformClick();
                Assert.Equal("Information: Save Complete.", d.Shown[d.Shown.Count - 1]);
                // Only the three filled rows are saved, unticked rows with 0, in row order.
                Assert.Equal("1,09:00,17:30,0,20:00,06:00,0,20:15,23:45", World.Get("lockTime"));
                Assert.Equal("true", World.Get("secureLock"));
                f.Dispose();
            }
        }

        [Fact]
        public void SavingRefusesInvalidRowsAndDropsTheTickOfAnEmptyOne()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                Form1 f = OpenRegistered("");
                // Equal start and end make row 2 invalid, and row 3 has only a start hour, so both
                // show their error labels.
                Select(f, "2", "08", "15", "08", "15");
                Get<ComboBox>(f, "h31").SelectedItem = "10";
                // Row 4 is ticked but empty: its tick is dropped without an error label, and
                // nothing is stored.
                Get<CheckBox>(f, "autoLock4").Checked = true;
                Get<Button>(f, "saveBtn").PerformClick();
                Assert.Equal("Error: Invalid time range.", d.Shown[d.Shown.Count - 1]);
                Assert.False(Get<Label>(f, "err1").Visible);
                Assert.True(Get<Label>(f, "err2").Visible);
                Assert.True(Get<Label>(f, "err3").Visible);
                Assert.False(Get<Label>(f, "err4").Visible);
                Assert.False(Get<CheckBox>(f, "autoLock4").Checked);
                Assert.Equal("", World.Get("lockTime"));
                f.Dispose();
            }
        }

        [Fact]
        public void SavingAWholeDayAsksFirst()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                Form1 f = OpenRegistered("");
                Get<CheckBox>(f, "autoLock1").Checked = true;
                // 12:00–00:00 and 00:00–12:00 together cover all 24 hours, which triggers the
                // warning.
                Select(f, "1", "12", "00", "00", "00");
                Get<CheckBox>(f, "autoLock2").Checked = true;
                Select(f, "2", "00", "00", "12", "00");
                // Answering No keeps lockTime empty; answering Yes saves both rows.
                d.Answer = DialogResult.No;
                Get<Button>(f, "saveBtn").PerformClick();
                Assert.Equal("Warning: AutoLock has been set to cover all 24 hours!", d.Shown[d.Shown.Count - 1]);
                Assert.Equal("", World.Get("lockTime"));
                d.Answer = DialogResult.Yes;
                Get<Button>(f, "saveBtn").PerformClick();
                Assert.Equal("1,12:00,00:00,1,00:00,12:00", World.Get("lockTime"));
                f.Dispose();
            }
        }

        [Fact]
        public void CancelRevertsUnsavedWindows()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                Form1 f = OpenRegistered("1,22:00,06:30");
                Get<ComboBox>(f, "h11").SelectedItem = "23";
                d.Answer = DialogResult.Yes;
                // Yes reverts h11 to the stored 22. The second Cancel, with nothing left to
                // revert, reports completion instead.
                Get<Button>(f, "cancelBtn").PerformClick();
                Assert.Equal("Information: Confirm reverting the changes?", d.Shown[d.Shown.Count - 1]);
                Assert.Equal("22", Get<ComboBox>(f, "h11").SelectedItem);
                Get<Button>(f, "cancelBtn").PerformClick();
                Assert.Equal("Information: Cancel Complete.", d.Shown[d.Shown.Count - 1]);
                f.Dispose();
            }
        }

        [Fact]
        public void ClosingWithUnsavedWindowsAsks()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                Form1 f = OpenRegistered("1,22:00,06:30");
                Get<ComboBox>(f, "m12").SelectedItem = "45";
                // No cancels the close, so the form stays undisposed; Yes lets it close and
                // dispose.
                d.Answer = DialogResult.No;
                f.Close();
                Assert.Equal("Information: Confirm leaving without saving?", d.Shown[d.Shown.Count - 1]);
                Assert.False(f.IsDisposed);
                d.Answer = DialogResult.Yes;
                f.Close();
                Assert.True(f.IsDisposed);
            }
        }

        [Fact]
        public void TheLanguageMenuRelabelsTheWindowAndStoresTheChoice()
        {
            using (new World())
            using (new Dialogs())
            {
                Form1 f = OpenRegistered("");
                // Each language item relabels the controls and stores its code in lang.
                Get<ToolStripMenuItem>(f, "menuJp").PerformClick();
                Assert.Equal("言語設定", Get<ToolStripMenuItem>(f, "languageMenu").Text);
                Assert.Equal("セーブ", Get<Button>(f, "saveBtn").Text);
                Assert.Equal("jp", World.Get("lang"));
                Get<ToolStripMenuItem>(f, "menuSc").PerformClick();
                Assert.Equal("储存", Get<Button>(f, "saveBtn").Text);
                Assert.Equal("sc", World.Get("lang"));
                f.Dispose();
            }
        }

        [Fact]
        public void TheFirstTickOfALockWarnsOnce()
        {
            using (new World())
            using (Dialogs d = new Dialogs())
            {
                Form1 f = OpenRegistered("");
                Get<CheckBox>(f, "secureLock").Checked = true;
                Get<CheckBox>(f, "autoLock3").Checked = true;
                // The whole Shown list is compared, so the warning must appear only once even
                // though two ticks follow.
                Assert.Equal(new[] { "Warning: Enabling Secure lock will log the user out before doing checking on Omamori website. You might probably need to login twice to get into your desktop." }, d.Shown);
                f.Dispose();
            }
        }
    }
}
