/*
 * Reads this device's Omamori settings from an HKLM registry key and lets an administrator edit up
 * to five daily lock windows, save them back, and register the device with a server. The
 * constructor loads the registry values into static fields and derives `state`. It then calls
 * `setLang` and `setLockTime` to fill the controls, and sets `initComplete` last so that these
 * setup changes raise no warnings. While the user edits, `getLockTimeString` serializes the combo
 * boxes so that Cancel and closing can compare them with the saved `lockTime`. `checkLockTime`
 * must accept the schedule before `saveLockTime` writes it. In the registration states,
 * `registerDevice` posts to `apiURL` and writes the returned flags back to the registry. `lang`
 * and `state` are shared by every text lookup and by `setLang`.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.Win32;
using System.Drawing;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Omamori {

  public partial class Form1 : Form {

    /// <summary>
    /// One static client is reused for every registration request instead of creating one per
    /// click.
    /// </summary>
    private static readonly HttpClient client = new HttpClient();
    /// <summary>
    /// Shared handle; each writer reopens the subkey writable and closes it again, so no open key
    /// is held between calls.
    /// </summary>
    private static RegistryKey key = null;
    /// <summary>
    /// Becomes true only after the constructor has read every registry value; while false, Save and
    /// Cancel only show the registry error.
    /// </summary>
    private static bool privOK = false;
    private static string apiURL = "https://service.example/omamori/update.php";
    /// <summary>
    /// Path relative to HKEY_LOCAL_MACHINE, which is why the constructor insists on an
    /// administrator account.
    /// </summary>
    private static string regKeyLoc = "SOFTWARE\\syrevia\\omamori";
    private static string uUUID = "";
    private static string dUUID = "";
    /// <summary>
    /// The constructor treats any stored text other than "false" as expired, while `active` needs
    /// exactly "true".
    /// </summary>
    private static bool expired = false;
    /// <summary>
    /// Last saved schedule in the `getLockTimeString` format; Cancel and closing use it as the
    /// baseline for detecting unsaved edits.
    /// </summary>
    private static string lockTime = "";
    private static bool active = false;
    /// <summary>
    /// One of "en", "jp", "tc" or "sc"; `setLang` turns any other value into "en".
    /// </summary>
    private static string lang = "en";
    private static string rescueKey = "";
    private static int state = 0;  // state == 0 : register; state == 1 : setting up; state == 2 : to register again because expired or inactivated
    /// <summary>
    /// A single flag covers both the secure-lock and the auto-lock warning, so whichever appears
    /// first suppresses both for the rest of the session.
    /// </summary>
    private static bool shownWarning = false;
    private static string version = "100";
    /// <summary>
    /// Stays false while the constructor checks boxes from stored settings, so those programmatic
    /// changes raise no warning dialogs.
    /// </summary>
    private static bool initComplete = false;
    private static bool sLock = false;
    /// <summary>
    /// Index 0 is used for English and index 1 for the Japanese and Chinese layouts in `setLang`.
    /// </summary>
    private static string[] fontType = new string[] { "Microsoft Sans Serif", "Microsoft JhengHei" };
    /// <summary>
    /// Sent as the `update_status` form field of the registration request.
    /// </summary>
    private static string statusUpdate = "YOUR_STATUS_UPDATE_KEY";

    /// <summary>
    /// Builds the time lists, requires admin rights, loads the registry, and derives `state` before
    /// applying language and schedule.
    /// </summary>
    public Form1() {
      InitializeComponent();

      err1.Visible = false;
      err2.Visible = false;
      err3.Visible = false;
      err4.Visible = false;
      err5.Visible = false;

      // Hours hold 25 entries ("-", "00" to "23") and minutes hold 61 entries ("-", "00" to "59").
      // Two-digit padding matches the strings written into `lockTime`, so `setLockTime` can select
      // saved values by equality.
      string[] hItems = new string[25];
      string[] mItems = new string[61];
      hItems[0] = "-";
      mItems[0] = "-";
      for (int i = 0; i < 10; i++) {
        hItems[i + 1] = "0" + i;
        mItems[i + 1] = "0" + i;
      }
      for (int i = 10; i < 24; i++) {
        hItems[i + 1] = "" + i;
        mItems[i + 1] = "" + i;
      }
      // Only the minute list continues past 23, up to 59.
      for (int i = 24; i < 60; i++) {
        mItems[i + 1] = "" + i;
      }

      h11.Items.AddRange(hItems);
      m11.Items.AddRange(mItems);
      h12.Items.AddRange(hItems);
      m12.Items.AddRange(mItems);
      h21.Items.AddRange(hItems);
      m21.Items.AddRange(mItems);
      h22.Items.AddRange(hItems);
      m22.Items.AddRange(mItems);
      h31.Items.AddRange(hItems);
      m31.Items.AddRange(mItems);
      h32.Items.AddRange(hItems);
      m32.Items.AddRange(mItems);
      h41.Items.AddRange(hItems);
      m41.Items.AddRange(mItems);
      h42.Items.AddRange(hItems);
      m42.Items.AddRange(mItems);
      h51.Items.AddRange(hItems);
      m51.Items.AddRange(mItems);
      h52.Items.AddRange(hItems);
      m52.Items.AddRange(mItems);
      // Typed text that is not picked from the list leaves SelectedItem null, which the lock-time
      // code reads, so the fields take only their listed entries.
      foreach (ComboBox box in new ComboBox[] { h11, m11, h12, m12, h21, m21, h22, m22, h31, m31, h32, m32, h41, m41, h42, m42, h51, m51, h52, m52 }) {
        box.DropDownStyle = ComboBoxStyle.DropDownList;
      }

      // Entry 0 is "-", meaning the slot is blank; `checkLockTime` and `getLockTimeString` both
      // test for that text.
      h11.SelectedIndex = 0;
      m11.SelectedIndex = 0;
      h12.SelectedIndex = 0;
      m12.SelectedIndex = 0;
      h21.SelectedIndex = 0;
      m21.SelectedIndex = 0;
      h22.SelectedIndex = 0;
      m22.SelectedIndex = 0;
      h31.SelectedIndex = 0;
      m31.SelectedIndex = 0;
      h32.SelectedIndex = 0;
      m32.SelectedIndex = 0;
      h41.SelectedIndex = 0;
      m41.SelectedIndex = 0;
      h42.SelectedIndex = 0;
      m42.SelectedIndex = 0;
      h51.SelectedIndex = 0;
      m51.SelectedIndex = 0;
      h52.SelectedIndex = 0;
      m52.SelectedIndex = 0;

      // Sets the window height to 60 pixels below the Save button; with the design values that is
      // 873 + 51 + 60 = 984.
      this.Size = new Size(this.Size.Width, saveBtn.Location.Y + saveBtn.Height + 60);

      // The settings key lives under HKLM and is opened for writing, so a non-administrator run
      // cannot proceed.
      bool isAdmin;
      using (WindowsIdentity identity = WindowsIdentity.GetCurrent()) {
        WindowsPrincipal principal = new WindowsPrincipal(identity);
        isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
      }
      if (!isAdmin) {
        statusLabel.Text = getError("registry");
        MessageBox.Show(getError("registry"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        // The form cannot close while it is still being constructed, so closing is queued on Load
        // after the error box has been dismissed.
        Load += (s, e) => Close();
      } else {
        try {
          // `OpenSubKey` returns null when the subkey does not exist, which is handled below with
          // the "registry2" message; thrown errors such as refused access land in this catch.
          key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
        } catch (Exception) {
          statusLabel.Text = getError("registry");
          MessageBox.Show(getError("registry"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
          Load += (s, e) => Close();
          return;
        }

        if (key != null) {
          // Each value is read as text and the key is closed right after, before any conversion
          // that could fail.
          apiURL = key.GetValue("apiURL").ToString();
          uUUID = key.GetValue("uUUID").ToString();
          dUUID = key.GetValue("dUUID").ToString();
          expired = !key.GetValue("expired").ToString().Equals("false");
          active = key.GetValue("active").ToString().Equals("true");
          lockTime = key.GetValue("lockTime").ToString();
          lang = key.GetValue("lang").ToString();
          rescueKey = key.GetValue("rescueKey").ToString();
          sLock = key.GetValue("secureLock").ToString().Equals("true");
          string storedExpiredDt = key.GetValue("expiredDt").ToString();
          key.Close();
          expiredDt.Text = "-";
          // "0" means no expiry date is known. Otherwise the text is milliseconds since 1970-01-01
          // UTC; for example, 86400000 gives 1970-01-02 00:00:00 UTC, shown in local time.
          // Unparsable text leaves "-".
          if (!storedExpiredDt.Equals("0")) {
            try {
              System.DateTime date = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToDouble(storedExpiredDt));
              expiredDt.Text = date.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            } catch { }
          }
          // Set only on this path, after every value has been read without error.
          privOK = true;
        } else {
          statusLabel.Text = getError("registry2");
          MessageBox.Show(getError("registry2"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
          Load += (s, e) => Close();
          return;
        }


        if (uUUID.Equals("")) {
          saveBtn.Text = "Register";
        }
        // Moves to state 1 only when both the user ID and the device ID are stored, and locks the
        // user ID box. A stored user ID without a device ID stays in state 0.
        if (!uUUID.Equals("") && !dUUID.Equals("")) {
          userUUID.Text = uUUID;
          userUUID.ReadOnly = true;
          state = 1;
        }

        if (sLock) {
          secureLock.Checked = true;
        }

        // An inactive or expired record overrides state 1, so the Save button goes back to the
        // registration path even though the IDs are known.
        if (!active || expired) {
          state = 2;
        }

        // `setLang` reads `state` to caption the Save button, and `setLockTime` fills the slots
        // from `lockTime`. `initComplete` is set only afterwards so that the checkbox changes made
        // here show no warnings.
        setLang();
        setLockTime();
        initComplete = true;
      }

    }

    /// <summary>
    /// These handlers warn only when the user turns a box on after initialization and no warning
    /// has yet been shown.
    /// </summary>
    private void secureLock_CheckedChanged(object sender, EventArgs e) {
      if (initComplete && secureLock.Checked && !shownWarning) showSecureLockWarning();
    }
    private void autoLock1_CheckedChanged(object sender, EventArgs e) {
      if (initComplete && autoLock1.Checked && !shownWarning) showAutoLockWarning();
    }
    private void autoLock2_CheckedChanged(object sender, EventArgs e) {
      if (initComplete && autoLock2.Checked && !shownWarning) showAutoLockWarning();
    }
    private void autoLock3_CheckedChanged(object sender, EventArgs e) {
      if (initComplete && autoLock3.Checked && !shownWarning) showAutoLockWarning();
    }
    private void autoLock4_CheckedChanged(object sender, EventArgs e) {
      if (initComplete && autoLock4.Checked && !shownWarning) showAutoLockWarning();
    }
    private void autoLock5_CheckedChanged(object sender, EventArgs e) {
      if (initComplete && autoLock5.Checked && !shownWarning) showAutoLockWarning();
    }

    private void showSecureLockWarning() {
      shownWarning = true;
      MessageBox.Show(getText("secureLock"), getCaption("warn"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
    private void showAutoLockWarning() {
      shownWarning = true;
      MessageBox.Show(getText("warning"), getCaption("warn"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Compares the current slots with the saved `lockTime`; the Secure Lock checkbox is not part
    /// of that comparison. Answering Yes reloads the stored schedule through `setLockTime`. If that
    /// turns a box on before any warning has been shown, the auto-lock warning can appear.
    /// </summary>
    private void cancelBtn_Click(object sender, EventArgs e) {
      if (!privOK) {
        MessageBox.Show(getError("registry"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      } else if (!lockTime.Equals(getLockTimeString())) {
        if (MessageBox.Show(getText("cancel"), getCaption("info"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
          setLockTime();
        }
      } else {
        MessageBox.Show(getText("noCancel"), getCaption("info"), MessageBoxButtons.OK, MessageBoxIcon.None);
      }
    }

    /// <summary>
    /// `state` selects the path: 1 saves the schedule, while 0 and 2 register the device with the
    /// typed user ID.
    /// </summary>
    private async void saveBtn_Click(object sender, EventArgs e) {
      if (!privOK) {
        MessageBox.Show(getError("registry"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      } else if (state == 1) {
        // 0 means a slot is invalid and is marked with its red x, 1 means the schedule is valid,
        // and 2 means it is valid but the checked slots cover the whole day.
        int r = checkLockTime();
        if (r == 0) {
          MessageBox.Show(getError("lockTime"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        } else if (r == 1) {
          // to save lockTime
          saveLockTime();
        } else if (r == 2) {
          if (MessageBox.Show(getText("24h"), getCaption("warn"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
            saveLockTime();
          }
        }
      } else if (state == 0 || state == 2) {
        // Only emptiness is checked here; the text box limits the ID to 32 characters.
        if (!(userUUID.Text.Length > 0)) {
          MessageBox.Show(getError("uUUID"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        } else {
          try {
            statusLabel.Text = getText("register");
            // Runs on this thread and resumes here after the request. A failure's message goes to
            // the status label.
            await registerDevice();
          } catch (Exception ex) {
            statusLabel.Text = ex.Message;
            MessageBox.Show(getError("network"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
      }
    }

    /// <summary>
    /// `lockTime` is updated before writing, so Cancel and closing see no unsaved change
    /// afterwards. Secure Lock is stored as "true" or "false", the same text the constructor
    /// compares. Any exception is swallowed with no message, and a null key also shows nothing.
    /// </summary>
    private void saveLockTime() {
      try {
        key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
        if (key != null) {
          lockTime = getLockTimeString();
          key.SetValue("lockTime", lockTime);
          key.SetValue("secureLock", secureLock.Checked ? "true" : "false");
          key.Close();
          MessageBox.Show(getText("saveComplete"), getCaption("info"), MessageBoxButtons.OK, MessageBoxIcon.None);
        }
      } catch (Exception) { }
    }

    /// <summary>
    /// Prompts only when the slots differ from the saved `lockTime`; No cancels the close. On the
    /// error paths every slot is still "-", so the built string is "" and matches the initial
    /// `lockTime` without a prompt.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e) {
      if (!lockTime.Equals(getLockTimeString())) {
        if (MessageBox.Show(getText("exit"), getCaption("info"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
          e.Cancel = false;
        } else {
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Clears all markers, then judges each slot with the same rules. A slot is valid if it is
    /// completely blank and unchecked, or if all four fields are filled. A checked but blank slot
    /// is silently unchecked. The result codes are those used by `saveBtn_Click`.
    /// </summary>
    private int checkLockTime() {
      err1.Visible = false;
      err2.Visible = false;
      err3.Visible = false;
      err4.Visible = false;
      err5.Visible = false;

      // `SelectedItem` is never null here, because every box is a drop-down list with an entry
      // selected in the constructor or `setLockTime`.
      bool startHourEmpty = h11.SelectedItem.ToString().Equals("-");
      bool startMinuteEmpty = m11.SelectedItem.ToString().Equals("-");
      bool endHourEmpty = h12.SelectedItem.ToString().Equals("-");
      bool endMinuteEmpty = m12.SelectedItem.ToString().Equals("-");
      // A fully filled slot is accepted even when unchecked; it is still saved, but with flag 0,
      // and it is left out of the coverage count below.
      if ((startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty && !autoLock1.Checked)
          || (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty)) {
        if (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty) {
          // Equal start and end is an error unless both are 00:00. For example, 08:30–08:30 is
          // marked, while 00:00–00:00 passes and later counts as the whole day.
          if (h11.SelectedItem.ToString().Equals(h12.SelectedItem.ToString())
              && m11.SelectedItem.ToString().Equals(m12.SelectedItem.ToString())
              && (!h11.SelectedItem.ToString().Equals("00") || !m11.SelectedItem.ToString().Equals("00"))) {
            err1.Visible = true;
          }
        }
      } else if (autoLock1.Checked && startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty) {
        autoLock1.Checked = false;
      } else if (startHourEmpty || startMinuteEmpty || endHourEmpty || endMinuteEmpty) {
        err1.Visible = true;
      }

      startHourEmpty = h21.SelectedItem.ToString().Equals("-");
      startMinuteEmpty = m21.SelectedItem.ToString().Equals("-");
      endHourEmpty = h22.SelectedItem.ToString().Equals("-");
      endMinuteEmpty = m22.SelectedItem.ToString().Equals("-");
      if ((startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty && !autoLock2.Checked)
          || (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty)) {
        if (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty) {
          if (h21.SelectedItem.ToString().Equals(h22.SelectedItem.ToString())
              && m21.SelectedItem.ToString().Equals(m22.SelectedItem.ToString())
              && (!h21.SelectedItem.ToString().Equals("00") || !m21.SelectedItem.ToString().Equals("00"))) {
            err2.Visible = true;
          }
        }
      } else if (autoLock2.Checked && startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty) {
        autoLock2.Checked = false;
      } else if (startHourEmpty || startMinuteEmpty || endHourEmpty || endMinuteEmpty) {
        err2.Visible = true;
      }

      startHourEmpty = h31.SelectedItem.ToString().Equals("-");
      startMinuteEmpty = m31.SelectedItem.ToString().Equals("-");
      endHourEmpty = h32.SelectedItem.ToString().Equals("-");
      endMinuteEmpty = m32.SelectedItem.ToString().Equals("-");
      if ((startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty && !autoLock3.Checked) || (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty)) {
        if (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty) {
          if (h31.SelectedItem.ToString().Equals(h32.SelectedItem.ToString()) && m31.SelectedItem.ToString().Equals(m32.SelectedItem.ToString()) && (!h31.SelectedItem.ToString().Equals("00") || !m31.SelectedItem.ToString().Equals("00"))) {
            err3.Visible = true;
          }
        }
      } else if (autoLock3.Checked && startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty) {
        autoLock3.Checked = false;
      } else if (startHourEmpty || startMinuteEmpty || endHourEmpty || endMinuteEmpty) {
        err3.Visible = true;
      }

      startHourEmpty = h41.SelectedItem.ToString().Equals("-");
      startMinuteEmpty = m41.SelectedItem.ToString().Equals("-");
      endHourEmpty = h42.SelectedItem.ToString().Equals("-");
      endMinuteEmpty = m42.SelectedItem.ToString().Equals("-");
      if ((startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty && !autoLock4.Checked) || (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty)) {
        if (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty) {
          if (h41.SelectedItem.ToString().Equals(h42.SelectedItem.ToString()) && m41.SelectedItem.ToString().Equals(m42.SelectedItem.ToString()) && (!h41.SelectedItem.ToString().Equals("00") || !m41.SelectedItem.ToString().Equals("00"))) {
            err4.Visible = true;
          }
        }
      } else if (autoLock4.Checked && startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty) {
        autoLock4.Checked = false;
      } else if (startHourEmpty || startMinuteEmpty || endHourEmpty || endMinuteEmpty) {
        err4.Visible = true;
      }

      startHourEmpty = h51.SelectedItem.ToString().Equals("-");
      startMinuteEmpty = m51.SelectedItem.ToString().Equals("-");
      endHourEmpty = h52.SelectedItem.ToString().Equals("-");
      endMinuteEmpty = m52.SelectedItem.ToString().Equals("-");
      if ((startHourEmpty && endHourEmpty && startMinuteEmpty && endMinuteEmpty && !autoLock5.Checked) || (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty)) {
        if (!startHourEmpty && !startMinuteEmpty && !endHourEmpty && !endMinuteEmpty) {
          if (h51.SelectedItem.ToString().Equals(h52.SelectedItem.ToString()) && m51.SelectedItem.ToString().Equals(m52.SelectedItem.ToString()) && (!h51.SelectedItem.ToString().Equals("00") || !m51.SelectedItem.ToString().Equals("00"))) {
            err5.Visible = true;
          }
        }
      } else if (autoLock5.Checked && startHourEmpty && startMinuteEmpty && endHourEmpty && endMinuteEmpty) {
        autoLock5.Checked = false;
      } else if (startHourEmpty || startMinuteEmpty || endHourEmpty || endMinuteEmpty) {
        err5.Visible = true;
      }

      // Any marker ends the check with 0 before the coverage work, which needs every time field of
      // checked slots to be numeric.
      if (err1.Visible || err2.Visible || err3.Visible || err4.Visible || err5.Visible) {
        return 0;
      } else {
        // One entry per minute of the day, indexed as hour * 60 + minute, which runs from 0 to
        // 1439.
        bool[] minutes = new bool[1440];
        for (int k = 0; k < 1440; k++) {
          minutes[k] = false;
        }
        if (autoLock1.Checked) {
          int start = Convert.ToInt32(h11.SelectedItem.ToString()) * 60 + Convert.ToInt32(m11.SelectedItem.ToString());
          int end = Convert.ToInt32(h12.SelectedItem.ToString()) * 60 + Convert.ToInt32(m12.SelectedItem.ToString());
          // Start equal to end can only be 00:00 here, because `checkLockTime` already rejected
          // other equal pairs, and it covers all 1440 minutes.
          if (start == end) {
            for (int k = 0; k < 1440; k++)
              minutes[k] = true;
          } else if (end > start) {
            // Both ends are inclusive; 08:00–17:30 marks minutes 480 to 1050.
            for (int k = start; k <= end; k++)
              minutes[k] = true;
          } else {
            // A range that passes midnight is split in two; 22:00–06:00 marks 0 to 360 and 1320 to
            // 1439.
            for (int k = 0; k <= end; k++)
              minutes[k] = true;
            for (int k = start; k < 1440; k++)
              minutes[k] = true;
          }
        }
        // Slots 2 to 5 repeat the same three cases on the same array, so overlapping windows
        // simply mark the same minutes again.
        if (autoLock2.Checked) {
          int start = Convert.ToInt32(h21.SelectedItem.ToString()) * 60 + Convert.ToInt32(m21.SelectedItem.ToString());
          int end = Convert.ToInt32(h22.SelectedItem.ToString()) * 60 + Convert.ToInt32(m22.SelectedItem.ToString());
          if (start == end) {
            for (int k = 0; k < 1440; k++)
              minutes[k] = true;
          } else if (end > start) {
            for (int k = start; k <= end; k++)
              minutes[k] = true;
          } else {
            for (int k = 0; k <= end; k++)
              minutes[k] = true;
            for (int k = start; k < 1440; k++)
              minutes[k] = true;
          }
        }
        if (autoLock3.Checked) {
          int start = Convert.ToInt32(h31.SelectedItem.ToString()) * 60 + Convert.ToInt32(m31.SelectedItem.ToString());
          int end = Convert.ToInt32(h32.SelectedItem.ToString()) * 60 + Convert.ToInt32(m32.SelectedItem.ToString());
          if (start == end) {
            for (int k = 0; k < 1440; k++)
              minutes[k] = true;
          } else if (end > start) {
            for (int k = start; k <= end; k++)
              minutes[k] = true;
          } else {
            for (int k = 0; k <= end; k++)
              minutes[k] = true;
            for (int k = start; k < 1440; k++)
              minutes[k] = true;
          }
        }
        if (autoLock4.Checked) {
          int start = Convert.ToInt32(h41.SelectedItem.ToString()) * 60 + Convert.ToInt32(m41.SelectedItem.ToString());
          int end = Convert.ToInt32(h42.SelectedItem.ToString()) * 60 + Convert.ToInt32(m42.SelectedItem.ToString());
          if (start == end) {
            for (int k = 0; k < 1440; k++)
              minutes[k] = true;
          } else if (end > start) {
            for (int k = start; k <= end; k++)
              minutes[k] = true;
          } else {
            for (int k = 0; k <= end; k++)
              minutes[k] = true;
            for (int k = start; k < 1440; k++)
              minutes[k] = true;
          }
        }
        if (autoLock5.Checked) {
          int start = Convert.ToInt32(h51.SelectedItem.ToString()) * 60 + Convert.ToInt32(m51.SelectedItem.ToString());
          int end = Convert.ToInt32(h52.SelectedItem.ToString()) * 60 + Convert.ToInt32(m52.SelectedItem.ToString());
          if (start == end) {
            for (int k = 0; k < 1440; k++)
              minutes[k] = true;
          } else if (end > start) {
            for (int k = start; k <= end; k++)
              minutes[k] = true;
          } else {
            for (int k = 0; k <= end; k++)
              minutes[k] = true;
            for (int k = start; k < 1440; k++)
              minutes[k] = true;
          }
        }
        // 2 is returned only when no minute is left uncovered; for example, 00:00–11:59 plus
        // 12:00–23:59 marks 0 to 719 and 720 to 1439.
        bool allDay = true;
        for (int k = 0; k < 1440; k++) {
          if (!minutes[k]) {
            allDay = false;
            break;
          }
        }
        if (allDay) {
          return 2;
        } else {
          return 1;
        }
      }
    }

    /// <summary>
    /// Appends "flag,HH:MM,HH:MM" for each slot whose start hour is not "-", joined by commas. For
    /// example, slot 1 checked 22:00–06:00 and slot 3 unchecked 12:00–13:30 give
    /// "1,22:00,06:00,0,12:00,13:30". All blank slots give "". Because slot positions are not
    /// recorded, a later reload packs these windows into slots 1 and 2.
    /// </summary>
    private string getLockTimeString() {
      System.Text.StringBuilder t = new System.Text.StringBuilder();
      if (!h11.SelectedItem.ToString().Equals("-")) {
        t.Append(autoLock1.Checked ? "1," : "0,");
        t.Append(h11.SelectedItem.ToString()).Append(":").Append(m11.SelectedItem.ToString()).Append(",");
        t.Append(h12.SelectedItem.ToString()).Append(":").Append(m12.SelectedItem.ToString());
      }
      if (!h21.SelectedItem.ToString().Equals("-")) {
        if (t.Length > 0) t.Append(",");
        t.Append(autoLock2.Checked ? "1," : "0,");
        t.Append(h21.SelectedItem.ToString()).Append(":").Append(m21.SelectedItem.ToString()).Append(",");
        t.Append(h22.SelectedItem.ToString()).Append(":").Append(m22.SelectedItem.ToString());
      }
      if (!h31.SelectedItem.ToString().Equals("-")) {
        if (t.Length > 0) t.Append(",");
        t.Append(autoLock3.Checked ? "1," : "0,");
        t.Append(h31.SelectedItem.ToString()).Append(":").Append(m31.SelectedItem.ToString()).Append(",");
        t.Append(h32.SelectedItem.ToString()).Append(":").Append(m32.SelectedItem.ToString());
      }
      if (!h41.SelectedItem.ToString().Equals("-")) {
        if (t.Length > 0) t.Append(",");
        t.Append(autoLock4.Checked ? "1," : "0,");
        t.Append(h41.SelectedItem.ToString()).Append(":").Append(m41.SelectedItem.ToString()).Append(",");
        t.Append(h42.SelectedItem.ToString()).Append(":").Append(m42.SelectedItem.ToString());
      }
      if (!h51.SelectedItem.ToString().Equals("-")) {
        if (t.Length > 0) t.Append(",");
        t.Append(autoLock5.Checked ? "1," : "0,");
        t.Append(h51.SelectedItem.ToString()).Append(":").Append(m51.SelectedItem.ToString()).Append(",");
        t.Append(h52.SelectedItem.ToString()).Append(":").Append(m52.SelectedItem.ToString());
      }
      return t.ToString();
    }

    /// <summary>
    /// Reads `lockTime` three fields at a time into consecutive slots, stopping after five. An
    /// empty `lockTime` splits into a single "" field, so no triple is read and every slot is reset
    /// below.
    /// </summary>
    private void setLockTime() {
      string[] fields = lockTime.Split(',');

      int i = 0;
      int slot = 1;
      while (i + 2 < fields.Length) {
        // Only the exact flag "1" checks the box; "0" or any other text leaves it unchecked.
        bool enableLock = fields[i].Equals("1");
        string[] start = fields[i + 1].Split(':');
        string[] end = fields[i + 2].Split(':');
        if (start.Length != 2 || end.Length != 2) {
          // actually no, but if occur, the lockTime got issue.
        } else if (isNumeric(start[0]) && isNumeric(start[1]) && isNumeric(end[0]) && isNumeric(end[1])) {
          if (slot == 1) {
            autoLock1.Checked = enableLock;
            h11.SelectedItem = start[0];
            m11.SelectedItem = start[1];
            h12.SelectedItem = end[0];
            m12.SelectedItem = end[1];
          } else if (slot == 2) {
            autoLock2.Checked = enableLock;
            h21.SelectedItem = start[0];
            m21.SelectedItem = start[1];
            h22.SelectedItem = end[0];
            m22.SelectedItem = end[1];
          } else if (slot == 3) {
            autoLock3.Checked = enableLock;
            h31.SelectedItem = start[0];
            m31.SelectedItem = start[1];
            h32.SelectedItem = end[0];
            m32.SelectedItem = end[1];
          } else if (slot == 4) {
            autoLock4.Checked = enableLock;
            h41.SelectedItem = start[0];
            m41.SelectedItem = start[1];
            h42.SelectedItem = end[0];
            m42.SelectedItem = end[1];
          } else if (slot == 5) {
            autoLock5.Checked = enableLock;
            h51.SelectedItem = start[0];
            m51.SelectedItem = start[1];
            h52.SelectedItem = end[0];
            m52.SelectedItem = end[1];
          }
          // Advances to the next triple and the next slot only after a slot has been filled.
          i = i + 3;
          slot++;
          if (slot >= 6) break;
        }
      }

      // Blanks every slot after the last one filled, so windows typed since the last save are
      // cleared when Cancel reloads a shorter schedule.
      for (i = slot; i <= 5; i++) {
        if (i == 1) {
          autoLock1.Checked = false;
          h11.SelectedIndex = 0;
          m11.SelectedIndex = 0;
          h12.SelectedIndex = 0;
          m12.SelectedIndex = 0;
        } else if (i == 2) {
          autoLock2.Checked = false;
          h21.SelectedIndex = 0;
          m21.SelectedIndex = 0;
          h22.SelectedIndex = 0;
          m22.SelectedIndex = 0;
        } else if (i == 3) {
          autoLock3.Checked = false;
          h31.SelectedIndex = 0;
          m31.SelectedIndex = 0;
          h32.SelectedIndex = 0;
          m32.SelectedIndex = 0;
        } else if (i == 4) {
          autoLock4.Checked = false;
          h41.SelectedIndex = 0;
          m41.SelectedIndex = 0;
          h42.SelectedIndex = 0;
          m42.SelectedIndex = 0;
        } else if (i == 5) {
          autoLock5.Checked = false;
          h51.SelectedIndex = 0;
          m51.SelectedIndex = 0;
          h52.SelectedIndex = 0;
          m52.SelectedIndex = 0;
        }
      }
    }

    /// <summary>
    /// Relabels the static controls for `lang` and captions Save from `state`: registration for 0
    /// and 2, saving for 1. Message box text needs no update here, because `getError`, `getCaption`
    /// and `getText` read `lang` each time they are called.
    /// </summary>
    private void setLang() {
      Font f = new Font(fontType[0], 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
      // Aligns the user ID box with the expiry value and sizes both labels to fill the gap between
      // them; with the design positions that width is 190 − 27 = 163.
      Point userUUIDLocation = new Point(expiredDt.Location.X, userLabel.Location.Y);
      Size userUUIDSize = new Size(expiredDt.Size.Width, expiredDt.Size.Height + 4);
      Size labelSize = new Size(expiredDt.Location.X - expiredLabel.Location.X, userLabel.Size.Height);
      if (lang.Equals("jp")) {
        f = new Font(fontType[1], 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
        languageMenu.Text = "言語設定";
        manualMenu.Text = "ヘルプ";
        menuHowToUse.Text = "使い方";
        userLabel.Text = "ユーザーID:";
        expiredLabel.Text = "使用期限:";
        secureLock.Text = "セキュローク";
        groupBox.Text = "オートロック";
        if (state == 0 || state == 2) saveBtn.Text = "デバイス登録"; else if (state == 1) saveBtn.Text = "セーブ";
        cancelBtn.Text = "キャンセル";
      } else if (lang.Equals("tc")) {
        f = new Font(fontType[1], 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
        languageMenu.Text = "變更語言";
        manualMenu.Text = "說明";
        menuHowToUse.Text = "使用說明";
        userLabel.Text = "用戶 ID:";
        expiredLabel.Text = "服務到期日:";
        secureLock.Text = "安全鎖";
        groupBox.Text = "離線時自動上鎖";
        if (state == 0 || state == 2) saveBtn.Text = "登錄電腦"; else if (state == 1) saveBtn.Text = "儲存";
        cancelBtn.Text = "取消";
      } else if (lang.Equals("sc")) {
        f = new Font(fontType[1], 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
        languageMenu.Text = "变更语言";
        manualMenu.Text = "说明";
        menuHowToUse.Text = "使用说明";
        userLabel.Text = "用户 ID:";
        expiredLabel.Text = "服务到期日:";
        secureLock.Text = "安全锁";
        groupBox.Text = "离线时自动上锁";
        if (state == 0 || state == 2) saveBtn.Text = "登录电脑"; else if (state == 1) saveBtn.Text = "储存";
        cancelBtn.Text = "取消";
      } else {
        languageMenu.Text = "Language";
        manualMenu.Text = "Help";
        menuHowToUse.Text = "How to Use";
        userLabel.Text = "User ID:";
        expiredLabel.Text = "Expire:";
        secureLock.Text = "Secure Lock";
        groupBox.Text = "Auto Lock when Offline";
        if (state == 0 || state == 2) saveBtn.Text = "Register Device"; else if (state == 1) saveBtn.Text = "Save";
        cancelBtn.Text = "Cancel";
        // Normalizes an unknown stored code, so that `saveLang` and the text lookups afterwards
        // use "en".
        lang = "en";
      }
      userLabel.Font = f; 
      expiredLabel.Font = f;
      groupBox.Font = f;
      saveBtn.Font = f;
      cancelBtn.Font = f;
      userLabel.Size = labelSize;
      expiredLabel.Size = labelSize;
      userUUID.Location = userUUIDLocation;
      userUUID.Size = userUUIDSize;
      // Minimum and maximum are set to the same computed size, so the box keeps that exact size.
      userUUID.MaximumSize = userUUIDSize;
      userUUID.MinimumSize = userUUIDSize;
    }

    /// <summary>
    /// Stores only `lang`; a missing key or a write error is ignored without a message.
    /// </summary>
    private void saveLang() {
      try {
        key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
        if (key != null) {
          key.SetValue("lang", lang);
          key.Close();
        }
      } catch (Exception) { }
    }

    /// <summary>
    /// Each language item sets the code, relabels at once, and then persists it for the next start.
    /// </summary>
    private void menuEn_Click(object sender, EventArgs e) {
      lang = "en";
      setLang();
      saveLang();
    }

    private void menuJp_Click(object sender, EventArgs e) {
      lang = "jp";
      setLang();
      saveLang();
    }

    private void menuTc_Click(object sender, EventArgs e) {
      lang = "tc";
      setLang();
      saveLang();
    }

    private void menuSc_Click(object sender, EventArgs e) {
      lang = "sc";
      setLang();
      saveLang();
    }

    /// <summary>
    /// Hands the help address to `Process.Start`, which opens it with the shell's default handler.
    /// </summary>
    private void menuHowToUse_Click(object sender, EventArgs e) {
      System.Diagnostics.Process.Start("https://service.example/omamori/faq.php#windowsUsage");
    }

    /// <summary>
    /// Looks up message text by key and by `lang`; unknown `lang` values get English, and an
    /// unknown key returns "".
    /// </summary>
    private string getError(string err) {
      if (err.Equals("registry")) {
        if (lang.Equals("jp")) {
          return "レジストリの読み出す異常。右クリックして「管理者として起動」を選択してください。";
        } else if (lang.Equals("tc")) {
          return "存取系統登錄檔錯誤, 請以系統管理員身份開啟這程式。";
        } else if (lang.Equals("sc")) {
          return "存取系统注册表错误, 请以系统管理员身份开启这程序。";
        } else {
          return "Error reading Registry value. Please run Omamori as Administrator.";
        }
      } else if (err.Equals("registry2")) {
        if (lang.Equals("jp")) {
          return "レジストリの読み出す異常。「OmamoriService」はインストールしたことを確認してください。";
        } else if (lang.Equals("tc")) {
          return "存取系統登錄檔錯誤, 請確定 OmamoriService 已成功安裝。";
        } else if (lang.Equals("sc")) {
          return "存取系统注册表错误, 请确定 OmamoriService 已成功安装。";
        } else {
          return "Error reading Registry value. Please confirm OmamoriService had been installed properly.";
        }
      } else if (err.Equals("lockTime")) {
        if (lang.Equals("jp")) {
          return "時間範囲異常";
        } else if (lang.Equals("tc")) {
          return "時間範圍錯誤";
        } else if (lang.Equals("sc")) {
          return "時間范围錯誤";
        } else {
          return "Invalid time range.";
        }
      } else if (err.Equals("uUUID")) {
        if (lang.Equals("jp")) {
          return "ユーザーIDが間違った。";
        } else if (lang.Equals("tc")) {
          return "用戶ID錯誤。";
        } else if (lang.Equals("sc")) {
          return "用户ID";
        } else {
          return "Invalid User ID.";
        }
      } else if (err.Equals("network")) {
        if (lang.Equals("jp")) {
          return "サーバーとの通信にエラーが発生しました。";
        } else if (lang.Equals("tc")) {
          return "與伺服器連結異常。";
        } else if (lang.Equals("sc")) {
          return "与服务器连结异常";
        } else {
          return "Server Communication Error.";
        }
      } else if (err.Equals("register_fail")) {
        if (lang.Equals("jp")) {
          return "デバイス登録に失敗しました。ユーザーID をご確認ください。";
        } else if (lang.Equals("tc")) {
          return "電腦登錄失敗。請確認輸入的用戶ID是否正確。";
        } else if (lang.Equals("sc")) {
          return "电脑登录失敗。请确认输入的用户ID是否正确。";
        } else {
          return "Device Registration Failed. Please have a check on the User ID.";
        }
      } else if (err.Equals("register_fail2")) {
        if (lang.Equals("jp")) {
          return "デバイス登録に失敗しました。空いている Subscription は残りません。";
        } else if (lang.Equals("tc")) {
          return "電腦登錄失敗。你登記的機器已達上限。";
        } else if (lang.Equals("sc")) {
          return "电脑登录失敗。你登记的机器已达上限。";
        } else {
          return "Device Registration Failed. Your subscriptions had been used up.";
        }
      }
      return "";
    }

    /// <summary>
    /// Any type other than "info", "error" or "warn" also gets the error caption.
    /// </summary>
    private string getCaption(string type) {
      if (type.Equals("info")) {
        if (lang.Equals("jp")) {
          return "インフォメーション";
        } else if (lang.Equals("tc")) {
          return "系統信息";
        } else if (lang.Equals("sc")) {
          return "系统信息";
        } else {
          return "Information";
        }
      } else if (type.Equals("error")) {
        if (lang.Equals("jp")) {
          return "エラー";
        } else if (lang.Equals("tc")) {
          return "錯誤";
        } else if (lang.Equals("sc")) {
          return "错误";
        } else {
          return "Error";
        }
      } else if (type.Equals("warn")) {
        if (lang.Equals("jp")) {
          return "注意";
        } else if (lang.Equals("tc")) {
          return "警告";
        } else if (lang.Equals("sc")) {
          return "警告";
        } else {
          return "Warning";
        }
      } else {
        if (lang.Equals("jp")) {
          return "エラー";
        } else if (lang.Equals("tc")) {
          return "錯誤";
        } else if (lang.Equals("sc")) {
          return "错误";
        } else {
          return "Error";
        }
      }
    }
    /// <summary>
    /// Same lookup scheme as `getError`; an unknown key returns "".
    /// </summary>
    private string getText(string text) {
      if (text.Equals("register")) {
        if (lang.Equals("jp")) {
          return "デバイス登録中...";
        } else if (lang.Equals("tc")) {
          return "電腦登錄中...";
        } else if (lang.Equals("sc")) {
          return "电脑登录中...";
        } else {
          return "Registering device...";
        }
      } else if (text.Equals("register_complete")) {
        if (lang.Equals("jp")) {
          return "デバイス登録しました。";
        } else if (lang.Equals("tc")) {
          return "電腦登錄完成。";
        } else if (lang.Equals("sc")) {
          return "电脑登录完成。";
        } else {
          return "Device Registration Complete.";
        }
      } else if (text.Equals("register_fail")) {
        if (lang.Equals("jp")) {
          return "デバイス登録に失敗しました。";
        } else if (lang.Equals("tc")) {
          return "電腦登錄失敗。";
        } else if (lang.Equals("sc")) {
          return "电脑登录失敗。";
        } else {
          return "Device Registration Failed.";
        }
      } else if (text.Equals("warning")) {
        if (lang.Equals("jp")) {
          return "オートロックを使って時、もしインターネットと接続できない場合、あなたは Omamori のウェブサイトとアプリから開錠できません。使用前に是非ちゃんと確認してください。";
        } else if (lang.Equals("tc")) {
          return "啟用自動上鎖後若果你的電腦無法連線到互聯網, 你將不能透過 Omamori 網頁或手機程式進行解鎖, 請在啟用前再三確認你的電腦在開機後能自動連線上網。";
        } else if (lang.Equals("sc")) {
          return "启用自动上锁後若果你的电脑无法连线到互联网, 你将不能透过 Omamori 网页或手机程式进行解锁, 请在启用前再三确认你的电脑在开机後能自动连线上网。";
        } else {
          return "Enabling Autolock will make you unable to unlock the computer thru Omamori web and app when your computer cannot connect to internet. Please double confirm your computer could automatically connect to internet when startup before enabling this feature.";
        }
      } else if (text.Equals("secureLock")) {
        if (lang.Equals("jp")) {
          return "セキュロークを使って時、パソコンは Omamori に確認前に先にあなたをログアウトさせます。ログインは通常に二回必要です。";
        } else if (lang.Equals("tc")) {
          return "啟用安全鎖會讓電腦在用戶登入時先拒絕再檢查是否需要上鎖, 在大多數情況下用戶需要進行兩次登入才能進入桌面。";
        } else if (lang.Equals("sc")) {
          return "启用安全锁会让电脑在用户登入时先拒绝再检查是否需要上锁, 在大多数情况下用户需要进行两次登入才能进入桌面。";
        } else {
          return "Enabling Secure lock will log the user out before doing checking on Omamori website. You might probably need to login twice to get into your desktop.";
        }
      } else if (text.Equals("cancel")) {
        if (lang.Equals("jp")) {
          return "変更を元に戻していますか?";
        } else if (lang.Equals("tc")) {
          return "確定還原所作的變更?";
        } else if (lang.Equals("sc")) {
          return "确定还原所作的变更?";
        } else {
          return "Confirm reverting the changes?";
        }
      } else if (text.Equals("exit")) {
        if (lang.Equals("jp")) {
          return "変更しないで終了ですか?";
        } else if (lang.Equals("tc")) {
          return "確定不作變更並離開?";
        } else if (lang.Equals("sc")) {
          return "确定不作变更并离开?";
        } else {
          return "Confirm leaving without saving?";
        }
      } else if (text.Equals("24h")) {
        if (lang.Equals("jp")) {
          return "ロックは全日24時間に起動を設定されました！";
        } else if (lang.Equals("tc")) {
          return "自動上鎖已被設定成全日24小時生效！";
        } else if (lang.Equals("sc")) {
          return "自动上锁已被设定成全日24小时生效！";
        } else {
          return "AutoLock has been set to cover all 24 hours!";
        }
      } else if (text.Equals("noCancel")) {
        if (lang.Equals("jp")) {
          return "キャンセルしました。";
        } else if (lang.Equals("tc")) {
          return "取消完畢。";
        } else if (lang.Equals("sc")) {
          return "取消完毕。";
        } else {
          return "Cancel Complete.";
        }
      } else if (text.Equals("saveComplete")) {
        if (lang.Equals("jp")) {
          return "セーブが完了しました。";
        } else if (lang.Equals("tc")) {
          return "儲存完成。";
        } else if (lang.Equals("sc")) {
          return "储存完成。";
        } else {
          return "Save Complete.";
        }
      }
      return "";
    }

    /// <summary>
    /// Posts the registration form to `apiURL` and parses the JSON reply. It then accepts the
    /// result only if the server reports success and echoes the request token. On acceptance it
    /// stores the user ID and flags, sets `state` to 1, and relabels the form. Network and parse
    /// exceptions propagate to `saveBtn_Click`.
    /// </summary>
    private async Task registerDevice() {
      // A fresh 32-hex-digit value (Guid "N" format) for each request; the reply must return it
      // unchanged to be accepted.
      string token = Guid.NewGuid().ToString("N");
      string user = userUUID.Text;

      // The device ID, rescue key and version come from the fields loaded in the constructor; only
      // the user ID comes from the text box.
      Dictionary<string, string> values = new Dictionary<string, string>
                {
                   { "update_status", statusUpdate },
                   { "device", dUUID },
                   { "user", user },
                   { "type", "win" },
                   { "version", version },
                   { "rescue_key", rescueKey },
                   { "token", token }
                };

      var content = new FormUrlEncodedContent(values);

      var response = await client.PostAsync(apiURL, content);

      // A non-success HTTP status throws here and ends up in the catch in saveBtn_Click.
      response.EnsureSuccessStatusCode();
      string jsonStr = await response.Content.ReadAsStringAsync();

      JavaScriptSerializer serializer = new JavaScriptSerializer();
      // The reply is read as a flat map of string keys to string values; `JsonResponse` then picks
      // out the keys it knows.
      var dict = serializer.Deserialize<Dictionary<string, string>>(jsonStr);
      JsonResponse json = new JsonResponse(dict);

      if (json.result != null && json.result.Equals("success")) {
        // A success reply without the matching token is treated as a failure: nothing is stored,
        // and the network error is shown.
        if (json.token != null && token.Equals(json.token)) {
          key = Registry.LocalMachine.OpenSubKey(regKeyLoc, true);
          if (key != null) {
            // The flags are written as "true" and "false", the same text the constructor compares
            // on the next start.
            key.SetValue("uUUID", user);
            expired = json.expired;
            key.SetValue("expired", expired ? "true" : "false");
            active = json.active;
            key.SetValue("active", active ? "true" : "false");
            key.Close();
            MessageBox.Show(getText("register_complete"), getCaption("info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            statusLabel.Text = "";
            userUUID.ReadOnly = true;
            uUUID = user;
            // From now on Save takes the schedule path; `setLang` below switches the button
            // caption to match.
            state = 1;
            // Uses the same epoch-millisecond conversion as the constructor. A reply without
            // `expiredDt` keeps the default "0", and the label is left as it was.
            if (!json.expiredDt.Equals("0")) {
              try {
                System.DateTime date = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToDouble(json.expiredDt));
                expiredDt.Text = date.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
              } catch { }
            }
            setLang();
          }
        } else {
          statusLabel.Text = getText("register_fail");
          MessageBox.Show(getError("network"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      } else if (json.result != null && json.result.Equals("fail")) {
        statusLabel.Text = getText("register_fail");
        // Error code "2008" selects the message about the subscription limit; any other code gets
        // the generic registration failure.
        if (json.err.Equals("2008")) {
          MessageBox.Show(getError("register_fail2"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        } else {
          MessageBox.Show(getError("register_fail"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      } else {
        // Any `result` other than "success" or "fail", including none at all, is reported as a
        // communication error.
        statusLabel.Text = getText("register_fail");
        MessageBox.Show(getError("network"), getCaption("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Filled from the reply's string map. Keys that are not listed are ignored, and missing keys
    /// keep the defaults: `active` true, `expired` false, `expiredDt` "0".
    /// </summary>
    public class JsonResponse {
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

      public JsonResponse(Dictionary<string, string> dict) {
        foreach (var pair in dict) {
          switch (pair.Key) {
            case "result":
              result = pair.Value;
              break;

            case "actionFlag":
              // The reply key "actionFlag" is stored as `loginFlag`. `Convert.ToInt32` throws
              // `FormatException` on non-integer text, and that exception ends up in
              // `saveBtn_Click`'s catch.
              loginFlag = Convert.ToInt32(pair.Value);
              break;

            case "expired":
              // These flags are true only for "y" in any case. Any other value is false, so a
              // present `active` value other than "y" overrides its true default.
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

          }
        }
      }
    }

    /// <summary>
    /// True when the text parses as a 32-bit integer; `setLockTime` uses it to accept only numeric
    /// hour and minute parts.
    /// </summary>
    private static bool isNumeric(string str) {
      int n;
      return int.TryParse(str, out n);
    }
  }
}
