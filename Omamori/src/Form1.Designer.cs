namespace Omamori {
  partial class Form1 {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.label2 = new System.Windows.Forms.Label();
      this.userLabel = new System.Windows.Forms.Label();
      this.userUUID = new System.Windows.Forms.TextBox();
      this.expiredLabel = new System.Windows.Forms.Label();
      this.expiredDt = new System.Windows.Forms.Label();
      this.saveBtn = new System.Windows.Forms.Button();
      this.cancelBtn = new System.Windows.Forms.Button();
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.err5 = new System.Windows.Forms.Label();
      this.err4 = new System.Windows.Forms.Label();
      this.err3 = new System.Windows.Forms.Label();
      this.err2 = new System.Windows.Forms.Label();
      this.err1 = new System.Windows.Forms.Label();
      this.m52 = new System.Windows.Forms.ComboBox();
      this.hm52 = new System.Windows.Forms.Label();
      this.h52 = new System.Windows.Forms.ComboBox();
      this.tt5 = new System.Windows.Forms.Label();
      this.m51 = new System.Windows.Forms.ComboBox();
      this.hm51 = new System.Windows.Forms.Label();
      this.h51 = new System.Windows.Forms.ComboBox();
      this.autoLock5 = new System.Windows.Forms.CheckBox();
      this.m42 = new System.Windows.Forms.ComboBox();
      this.hm42 = new System.Windows.Forms.Label();
      this.h42 = new System.Windows.Forms.ComboBox();
      this.tt4 = new System.Windows.Forms.Label();
      this.m41 = new System.Windows.Forms.ComboBox();
      this.hm41 = new System.Windows.Forms.Label();
      this.h41 = new System.Windows.Forms.ComboBox();
      this.autoLock4 = new System.Windows.Forms.CheckBox();
      this.m32 = new System.Windows.Forms.ComboBox();
      this.hm32 = new System.Windows.Forms.Label();
      this.h32 = new System.Windows.Forms.ComboBox();
      this.tt3 = new System.Windows.Forms.Label();
      this.m31 = new System.Windows.Forms.ComboBox();
      this.hm31 = new System.Windows.Forms.Label();
      this.h31 = new System.Windows.Forms.ComboBox();
      this.autoLock3 = new System.Windows.Forms.CheckBox();
      this.m22 = new System.Windows.Forms.ComboBox();
      this.hm22 = new System.Windows.Forms.Label();
      this.h22 = new System.Windows.Forms.ComboBox();
      this.tt2 = new System.Windows.Forms.Label();
      this.m21 = new System.Windows.Forms.ComboBox();
      this.hm21 = new System.Windows.Forms.Label();
      this.h21 = new System.Windows.Forms.ComboBox();
      this.autoLock2 = new System.Windows.Forms.CheckBox();
      this.m12 = new System.Windows.Forms.ComboBox();
      this.hm12 = new System.Windows.Forms.Label();
      this.h12 = new System.Windows.Forms.ComboBox();
      this.tt1 = new System.Windows.Forms.Label();
      this.m11 = new System.Windows.Forms.ComboBox();
      this.hm11 = new System.Windows.Forms.Label();
      this.h11 = new System.Windows.Forms.ComboBox();
      this.autoLock1 = new System.Windows.Forms.CheckBox();
      this.statusLabel = new System.Windows.Forms.Label();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.languageMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEn = new System.Windows.Forms.ToolStripMenuItem();
      this.menuJp = new System.Windows.Forms.ToolStripMenuItem();
      this.menuTc = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSc = new System.Windows.Forms.ToolStripMenuItem();
      this.manualMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.menuHowToUse = new System.Windows.Forms.ToolStripMenuItem();
      this.secureLock = new System.Windows.Forms.CheckBox();
      this.groupBox.SuspendLayout();
      this.menuStrip1.SuspendLayout();
      this.SuspendLayout();

      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label2.Location = new System.Drawing.Point(219, 70);
      this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(314, 75);
      this.label2.TabIndex = 1;
      this.label2.Text = "Omamori";

      this.userLabel.AutoSize = true;
      this.userLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.userLabel.Location = new System.Drawing.Point(27, 214);
      this.userLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.userLabel.MaximumSize = new System.Drawing.Size(122, 33);
      this.userLabel.MinimumSize = new System.Drawing.Size(122, 33);
      this.userLabel.Name = "userLabel";
      this.userLabel.Size = new System.Drawing.Size(122, 33);
      this.userLabel.TabIndex = 3;
      this.userLabel.Text = "User ID:";

      this.userUUID.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.userUUID.Location = new System.Drawing.Point(186, 213);
      this.userUUID.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.userUUID.MaximumSize = new System.Drawing.Size(506, 38);
      this.userUUID.MaxLength = 32;
      this.userUUID.MinimumSize = new System.Drawing.Size(506, 38);
      this.userUUID.Name = "userUUID";
      this.userUUID.Size = new System.Drawing.Size(506, 38);
      this.userUUID.TabIndex = 4;

      this.expiredLabel.AutoSize = true;
      this.expiredLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.expiredLabel.Location = new System.Drawing.Point(27, 284);
      this.expiredLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.expiredLabel.MaximumSize = new System.Drawing.Size(106, 33);
      this.expiredLabel.MinimumSize = new System.Drawing.Size(106, 33);
      this.expiredLabel.Name = "expiredLabel";
      this.expiredLabel.Size = new System.Drawing.Size(106, 33);
      this.expiredLabel.TabIndex = 5;
      this.expiredLabel.Text = "Expire:";

      this.expiredDt.AutoSize = true;
      this.expiredDt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.expiredDt.Location = new System.Drawing.Point(190, 284);
      this.expiredDt.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.expiredDt.MaximumSize = new System.Drawing.Size(494, 33);
      this.expiredDt.MinimumSize = new System.Drawing.Size(494, 33);
      this.expiredDt.Name = "expiredDt";
      this.expiredDt.Size = new System.Drawing.Size(494, 33);
      this.expiredDt.TabIndex = 6;
      this.expiredDt.Text = "-";

      this.saveBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.saveBtn.Location = new System.Drawing.Point(400, 873);
      this.saveBtn.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.saveBtn.Name = "saveBtn";
      this.saveBtn.Size = new System.Drawing.Size(288, 51);
      this.saveBtn.TabIndex = 50;
      this.saveBtn.Text = "Save";
      this.saveBtn.UseVisualStyleBackColor = true;
      this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);

      this.cancelBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cancelBtn.Location = new System.Drawing.Point(32, 873);
      this.cancelBtn.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.cancelBtn.Name = "cancelBtn";
      this.cancelBtn.Size = new System.Drawing.Size(288, 51);
      this.cancelBtn.TabIndex = 0;
      this.cancelBtn.Text = "Cancel";
      this.cancelBtn.UseVisualStyleBackColor = true;
      this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);

      this.groupBox.Controls.Add(this.err5);
      this.groupBox.Controls.Add(this.err4);
      this.groupBox.Controls.Add(this.err3);
      this.groupBox.Controls.Add(this.err2);
      this.groupBox.Controls.Add(this.err1);
      this.groupBox.Controls.Add(this.m52);
      this.groupBox.Controls.Add(this.hm52);
      this.groupBox.Controls.Add(this.h52);
      this.groupBox.Controls.Add(this.tt5);
      this.groupBox.Controls.Add(this.m51);
      this.groupBox.Controls.Add(this.hm51);
      this.groupBox.Controls.Add(this.h51);
      this.groupBox.Controls.Add(this.autoLock5);
      this.groupBox.Controls.Add(this.m42);
      this.groupBox.Controls.Add(this.hm42);
      this.groupBox.Controls.Add(this.h42);
      this.groupBox.Controls.Add(this.tt4);
      this.groupBox.Controls.Add(this.m41);
      this.groupBox.Controls.Add(this.hm41);
      this.groupBox.Controls.Add(this.h41);
      this.groupBox.Controls.Add(this.autoLock4);
      this.groupBox.Controls.Add(this.m32);
      this.groupBox.Controls.Add(this.hm32);
      this.groupBox.Controls.Add(this.h32);
      this.groupBox.Controls.Add(this.tt3);
      this.groupBox.Controls.Add(this.m31);
      this.groupBox.Controls.Add(this.hm31);
      this.groupBox.Controls.Add(this.h31);
      this.groupBox.Controls.Add(this.autoLock3);
      this.groupBox.Controls.Add(this.m22);
      this.groupBox.Controls.Add(this.hm22);
      this.groupBox.Controls.Add(this.h22);
      this.groupBox.Controls.Add(this.tt2);
      this.groupBox.Controls.Add(this.m21);
      this.groupBox.Controls.Add(this.hm21);
      this.groupBox.Controls.Add(this.h21);
      this.groupBox.Controls.Add(this.autoLock2);
      this.groupBox.Controls.Add(this.m12);
      this.groupBox.Controls.Add(this.hm12);
      this.groupBox.Controls.Add(this.h12);
      this.groupBox.Controls.Add(this.tt1);
      this.groupBox.Controls.Add(this.m11);
      this.groupBox.Controls.Add(this.hm11);
      this.groupBox.Controls.Add(this.h11);
      this.groupBox.Controls.Add(this.autoLock1);
      this.groupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox.Location = new System.Drawing.Point(32, 428);
      this.groupBox.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.groupBox.MaximumSize = new System.Drawing.Size(662, 365);
      this.groupBox.MinimumSize = new System.Drawing.Size(662, 365);
      this.groupBox.Name = "groupBox";
      this.groupBox.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.groupBox.Size = new System.Drawing.Size(662, 365);
      this.groupBox.TabIndex = 8;
      this.groupBox.TabStop = false;
      this.groupBox.Text = "Auto Lock when Offline";

      this.err5.AutoSize = true;
      this.err5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.err5.ForeColor = System.Drawing.Color.FromArgb(239, 111, 98);
      this.err5.Location = new System.Drawing.Point(602, 278);
      this.err5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.err5.MaximumSize = new System.Drawing.Size(30, 33);
      this.err5.MinimumSize = new System.Drawing.Size(30, 33);
      this.err5.Name = "err5";
      this.err5.Size = new System.Drawing.Size(30, 33);
      this.err5.TabIndex = 53;
      this.err5.Text = "x";

      this.err4.AutoSize = true;
      this.err4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.err4.ForeColor = System.Drawing.Color.FromArgb(239, 111, 98);
      this.err4.Location = new System.Drawing.Point(602, 224);
      this.err4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.err4.MaximumSize = new System.Drawing.Size(30, 33);
      this.err4.MinimumSize = new System.Drawing.Size(30, 33);
      this.err4.Name = "err4";
      this.err4.Size = new System.Drawing.Size(30, 33);
      this.err4.TabIndex = 52;
      this.err4.Text = "x";

      this.err3.AutoSize = true;
      this.err3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.err3.ForeColor = System.Drawing.Color.FromArgb(239, 111, 98);
      this.err3.Location = new System.Drawing.Point(602, 170);
      this.err3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.err3.MaximumSize = new System.Drawing.Size(36, 33);
      this.err3.MinimumSize = new System.Drawing.Size(36, 33);
      this.err3.Name = "err3";
      this.err3.Size = new System.Drawing.Size(36, 33);
      this.err3.TabIndex = 51;
      this.err3.Text = "x";

      this.err2.AutoSize = true;
      this.err2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.err2.ForeColor = System.Drawing.Color.FromArgb(239, 111, 98);
      this.err2.Location = new System.Drawing.Point(602, 115);
      this.err2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.err2.MaximumSize = new System.Drawing.Size(36, 33);
      this.err2.MinimumSize = new System.Drawing.Size(36, 33);
      this.err2.Name = "err2";
      this.err2.Size = new System.Drawing.Size(36, 33);
      this.err2.TabIndex = 50;
      this.err2.Text = "x";

      this.err1.AutoSize = true;
      this.err1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.err1.ForeColor = System.Drawing.Color.FromArgb(239, 111, 98);
      this.err1.Location = new System.Drawing.Point(602, 61);
      this.err1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.err1.MaximumSize = new System.Drawing.Size(36, 33);
      this.err1.MinimumSize = new System.Drawing.Size(36, 33);
      this.err1.Name = "err1";
      this.err1.Size = new System.Drawing.Size(36, 33);
      this.err1.TabIndex = 49;
      this.err1.Text = "x";

      this.m52.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m52.FormattingEnabled = true;
      this.m52.Location = new System.Drawing.Point(491, 275);
      this.m52.Margin = new System.Windows.Forms.Padding(5);
      this.m52.Name = "m52";
      this.m52.Size = new System.Drawing.Size(94, 39);
      this.m52.TabIndex = 48;

      this.hm52.AutoSize = true;
      this.hm52.Location = new System.Drawing.Point(462, 278);
      this.hm52.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm52.Name = "hm52";
      this.hm52.Size = new System.Drawing.Size(23, 33);
      this.hm52.TabIndex = 47;
      this.hm52.Text = ":";

      this.h52.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h52.FormattingEnabled = true;
      this.h52.Location = new System.Drawing.Point(362, 275);
      this.h52.Margin = new System.Windows.Forms.Padding(5);
      this.h52.Name = "h52";
      this.h52.Size = new System.Drawing.Size(95, 39);
      this.h52.TabIndex = 46;

      this.tt5.AutoSize = true;
      this.tt5.Location = new System.Drawing.Point(322, 278);
      this.tt5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.tt5.Name = "tt5";
      this.tt5.Size = new System.Drawing.Size(25, 33);
      this.tt5.TabIndex = 45;
      this.tt5.Text = "-";

      this.m51.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m51.FormattingEnabled = true;
      this.m51.Location = new System.Drawing.Point(211, 277);
      this.m51.Margin = new System.Windows.Forms.Padding(5);
      this.m51.Name = "m51";
      this.m51.Size = new System.Drawing.Size(94, 39);
      this.m51.TabIndex = 44;

      this.hm51.AutoSize = true;
      this.hm51.Location = new System.Drawing.Point(182, 278);
      this.hm51.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm51.Name = "hm51";
      this.hm51.Size = new System.Drawing.Size(23, 33);
      this.hm51.TabIndex = 43;
      this.hm51.Text = ":";

      this.h51.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h51.FormattingEnabled = true;
      this.h51.Location = new System.Drawing.Point(83, 277);
      this.h51.Margin = new System.Windows.Forms.Padding(5);
      this.h51.Name = "h51";
      this.h51.Size = new System.Drawing.Size(94, 39);
      this.h51.TabIndex = 42;

      this.autoLock5.AutoSize = true;
      this.autoLock5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.autoLock5.Location = new System.Drawing.Point(26, 277);
      this.autoLock5.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.autoLock5.Name = "autoLock5";
      this.autoLock5.Size = new System.Drawing.Size(56, 40);
      this.autoLock5.TabIndex = 41;
      this.autoLock5.Text = " ";
      this.autoLock5.UseVisualStyleBackColor = true;
      this.autoLock5.CheckedChanged += new System.EventHandler(this.autoLock5_CheckedChanged);

      this.m42.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m42.FormattingEnabled = true;
      this.m42.Location = new System.Drawing.Point(491, 221);
      this.m42.Margin = new System.Windows.Forms.Padding(5);
      this.m42.Name = "m42";
      this.m42.Size = new System.Drawing.Size(94, 39);
      this.m42.TabIndex = 40;

      this.hm42.AutoSize = true;
      this.hm42.Location = new System.Drawing.Point(462, 224);
      this.hm42.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm42.Name = "hm42";
      this.hm42.Size = new System.Drawing.Size(23, 33);
      this.hm42.TabIndex = 39;
      this.hm42.Text = ":";

      this.h42.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h42.FormattingEnabled = true;
      this.h42.Location = new System.Drawing.Point(362, 221);
      this.h42.Margin = new System.Windows.Forms.Padding(5);
      this.h42.Name = "h42";
      this.h42.Size = new System.Drawing.Size(95, 39);
      this.h42.TabIndex = 38;

      this.tt4.AutoSize = true;
      this.tt4.Location = new System.Drawing.Point(322, 224);
      this.tt4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.tt4.Name = "tt4";
      this.tt4.Size = new System.Drawing.Size(25, 33);
      this.tt4.TabIndex = 37;
      this.tt4.Text = "-";

      this.m41.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m41.FormattingEnabled = true;
      this.m41.Location = new System.Drawing.Point(211, 222);
      this.m41.Margin = new System.Windows.Forms.Padding(5);
      this.m41.Name = "m41";
      this.m41.Size = new System.Drawing.Size(94, 39);
      this.m41.TabIndex = 36;

      this.hm41.AutoSize = true;
      this.hm41.Location = new System.Drawing.Point(182, 224);
      this.hm41.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm41.Name = "hm41";
      this.hm41.Size = new System.Drawing.Size(23, 33);
      this.hm41.TabIndex = 35;
      this.hm41.Text = ":";

      this.h41.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h41.FormattingEnabled = true;
      this.h41.Location = new System.Drawing.Point(83, 222);
      this.h41.Margin = new System.Windows.Forms.Padding(5);
      this.h41.Name = "h41";
      this.h41.Size = new System.Drawing.Size(94, 39);
      this.h41.TabIndex = 34;

      this.autoLock4.AutoSize = true;
      this.autoLock4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.autoLock4.Location = new System.Drawing.Point(26, 222);
      this.autoLock4.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.autoLock4.Name = "autoLock4";
      this.autoLock4.Size = new System.Drawing.Size(56, 40);
      this.autoLock4.TabIndex = 33;
      this.autoLock4.Text = " ";
      this.autoLock4.UseVisualStyleBackColor = true;
      this.autoLock4.CheckedChanged += new System.EventHandler(this.autoLock4_CheckedChanged);

      this.m32.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m32.FormattingEnabled = true;
      this.m32.Location = new System.Drawing.Point(491, 166);
      this.m32.Margin = new System.Windows.Forms.Padding(5);
      this.m32.Name = "m32";
      this.m32.Size = new System.Drawing.Size(94, 39);
      this.m32.TabIndex = 32;

      this.hm32.AutoSize = true;
      this.hm32.Location = new System.Drawing.Point(462, 170);
      this.hm32.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm32.Name = "hm32";
      this.hm32.Size = new System.Drawing.Size(23, 33);
      this.hm32.TabIndex = 31;
      this.hm32.Text = ":";

      this.h32.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h32.FormattingEnabled = true;
      this.h32.Location = new System.Drawing.Point(362, 166);
      this.h32.Margin = new System.Windows.Forms.Padding(5);
      this.h32.Name = "h32";
      this.h32.Size = new System.Drawing.Size(95, 39);
      this.h32.TabIndex = 30;

      this.tt3.AutoSize = true;
      this.tt3.Location = new System.Drawing.Point(322, 170);
      this.tt3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.tt3.Name = "tt3";
      this.tt3.Size = new System.Drawing.Size(25, 33);
      this.tt3.TabIndex = 29;
      this.tt3.Text = "-";

      this.m31.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m31.FormattingEnabled = true;
      this.m31.Location = new System.Drawing.Point(211, 168);
      this.m31.Margin = new System.Windows.Forms.Padding(5);
      this.m31.Name = "m31";
      this.m31.Size = new System.Drawing.Size(94, 39);
      this.m31.TabIndex = 28;

      this.hm31.AutoSize = true;
      this.hm31.Location = new System.Drawing.Point(182, 170);
      this.hm31.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm31.Name = "hm31";
      this.hm31.Size = new System.Drawing.Size(23, 33);
      this.hm31.TabIndex = 27;
      this.hm31.Text = ":";

      this.h31.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h31.FormattingEnabled = true;
      this.h31.Location = new System.Drawing.Point(83, 168);
      this.h31.Margin = new System.Windows.Forms.Padding(5);
      this.h31.Name = "h31";
      this.h31.Size = new System.Drawing.Size(94, 39);
      this.h31.TabIndex = 26;

      this.autoLock3.AutoSize = true;
      this.autoLock3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.autoLock3.Location = new System.Drawing.Point(26, 168);
      this.autoLock3.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.autoLock3.Name = "autoLock3";
      this.autoLock3.Size = new System.Drawing.Size(56, 40);
      this.autoLock3.TabIndex = 25;
      this.autoLock3.Text = " ";
      this.autoLock3.UseVisualStyleBackColor = true;
      this.autoLock3.CheckedChanged += new System.EventHandler(this.autoLock3_CheckedChanged);

      this.m22.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m22.FormattingEnabled = true;
      this.m22.Location = new System.Drawing.Point(491, 112);
      this.m22.Margin = new System.Windows.Forms.Padding(5);
      this.m22.Name = "m22";
      this.m22.Size = new System.Drawing.Size(94, 39);
      this.m22.TabIndex = 24;

      this.hm22.AutoSize = true;
      this.hm22.Location = new System.Drawing.Point(462, 115);
      this.hm22.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm22.Name = "hm22";
      this.hm22.Size = new System.Drawing.Size(23, 33);
      this.hm22.TabIndex = 23;
      this.hm22.Text = ":";

      this.h22.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h22.FormattingEnabled = true;
      this.h22.Location = new System.Drawing.Point(362, 112);
      this.h22.Margin = new System.Windows.Forms.Padding(5);
      this.h22.Name = "h22";
      this.h22.Size = new System.Drawing.Size(95, 39);
      this.h22.TabIndex = 22;

      this.tt2.AutoSize = true;
      this.tt2.Location = new System.Drawing.Point(322, 115);
      this.tt2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.tt2.Name = "tt2";
      this.tt2.Size = new System.Drawing.Size(25, 33);
      this.tt2.TabIndex = 21;
      this.tt2.Text = "-";

      this.m21.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m21.FormattingEnabled = true;
      this.m21.Location = new System.Drawing.Point(211, 114);
      this.m21.Margin = new System.Windows.Forms.Padding(5);
      this.m21.Name = "m21";
      this.m21.Size = new System.Drawing.Size(94, 39);
      this.m21.TabIndex = 20;

      this.hm21.AutoSize = true;
      this.hm21.Location = new System.Drawing.Point(182, 115);
      this.hm21.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm21.Name = "hm21";
      this.hm21.Size = new System.Drawing.Size(23, 33);
      this.hm21.TabIndex = 19;
      this.hm21.Text = ":";

      this.h21.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h21.FormattingEnabled = true;
      this.h21.Location = new System.Drawing.Point(83, 114);
      this.h21.Margin = new System.Windows.Forms.Padding(5);
      this.h21.Name = "h21";
      this.h21.Size = new System.Drawing.Size(94, 39);
      this.h21.TabIndex = 18;

      this.autoLock2.AutoSize = true;
      this.autoLock2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.autoLock2.Location = new System.Drawing.Point(26, 114);
      this.autoLock2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.autoLock2.Name = "autoLock2";
      this.autoLock2.Size = new System.Drawing.Size(56, 40);
      this.autoLock2.TabIndex = 17;
      this.autoLock2.Text = " ";
      this.autoLock2.UseVisualStyleBackColor = true;
      this.autoLock2.CheckedChanged += new System.EventHandler(this.autoLock2_CheckedChanged);

      this.m12.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m12.FormattingEnabled = true;
      this.m12.Location = new System.Drawing.Point(491, 58);
      this.m12.Margin = new System.Windows.Forms.Padding(5);
      this.m12.Name = "m12";
      this.m12.Size = new System.Drawing.Size(94, 39);
      this.m12.TabIndex = 16;

      this.hm12.AutoSize = true;
      this.hm12.Location = new System.Drawing.Point(462, 61);
      this.hm12.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm12.Name = "hm12";
      this.hm12.Size = new System.Drawing.Size(23, 33);
      this.hm12.TabIndex = 15;
      this.hm12.Text = ":";

      this.h12.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h12.FormattingEnabled = true;
      this.h12.Location = new System.Drawing.Point(362, 58);
      this.h12.Margin = new System.Windows.Forms.Padding(5);
      this.h12.Name = "h12";
      this.h12.Size = new System.Drawing.Size(95, 39);
      this.h12.TabIndex = 14;

      this.tt1.AutoSize = true;
      this.tt1.Location = new System.Drawing.Point(322, 61);
      this.tt1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.tt1.Name = "tt1";
      this.tt1.Size = new System.Drawing.Size(25, 33);
      this.tt1.TabIndex = 13;
      this.tt1.Text = "-";

      this.m11.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m11.FormattingEnabled = true;
      this.m11.Location = new System.Drawing.Point(211, 59);
      this.m11.Margin = new System.Windows.Forms.Padding(5);
      this.m11.Name = "m11";
      this.m11.Size = new System.Drawing.Size(94, 39);
      this.m11.TabIndex = 12;

      this.hm11.AutoSize = true;
      this.hm11.Location = new System.Drawing.Point(182, 61);
      this.hm11.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.hm11.Name = "hm11";
      this.hm11.Size = new System.Drawing.Size(23, 33);
      this.hm11.TabIndex = 11;
      this.hm11.Text = ":";

      this.h11.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.h11.FormattingEnabled = true;
      this.h11.Location = new System.Drawing.Point(83, 59);
      this.h11.Margin = new System.Windows.Forms.Padding(5);
      this.h11.Name = "h11";
      this.h11.Size = new System.Drawing.Size(94, 39);
      this.h11.TabIndex = 10;

      this.autoLock1.AutoSize = true;
      this.autoLock1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.autoLock1.Location = new System.Drawing.Point(26, 59);
      this.autoLock1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.autoLock1.Name = "autoLock1";
      this.autoLock1.Size = new System.Drawing.Size(56, 40);
      this.autoLock1.TabIndex = 9;
      this.autoLock1.Text = " ";
      this.autoLock1.UseVisualStyleBackColor = true;
      this.autoLock1.CheckedChanged += new System.EventHandler(this.autoLock1_CheckedChanged);

      this.statusLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.statusLabel.Location = new System.Drawing.Point(27, 809);
      this.statusLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new System.Drawing.Size(672, 37);
      this.statusLabel.TabIndex = 49;

      this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageMenu,
            this.manualMenu});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Padding = new System.Windows.Forms.Padding(10, 3, 0, 3);
      this.menuStrip1.Size = new System.Drawing.Size(743, 42);
      this.menuStrip1.TabIndex = 51;
      this.menuStrip1.Text = "menuStrip1";

      this.languageMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEn,
            this.menuJp,
            this.menuTc,
            this.menuSc});
      this.languageMenu.Name = "languageMenu";
      this.languageMenu.Size = new System.Drawing.Size(131, 36);
      this.languageMenu.Text = "Language";

      this.menuEn.Name = "menuEn";
      this.menuEn.Size = new System.Drawing.Size(214, 38);
      this.menuEn.Text = "English";
      this.menuEn.Click += new System.EventHandler(this.menuEn_Click);

      this.menuJp.Name = "menuJp";
      this.menuJp.Size = new System.Drawing.Size(214, 38);
      this.menuJp.Text = "日本語";
      this.menuJp.Click += new System.EventHandler(this.menuJp_Click);

      this.menuTc.Name = "menuTc";
      this.menuTc.Size = new System.Drawing.Size(214, 38);
      this.menuTc.Text = "繁體中文";
      this.menuTc.Click += new System.EventHandler(this.menuTc_Click);

      this.menuSc.Name = "menuSc";
      this.menuSc.Size = new System.Drawing.Size(214, 38);
      this.menuSc.Text = "简体中文";
      this.menuSc.Click += new System.EventHandler(this.menuSc_Click);

      this.manualMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHowToUse});
      this.manualMenu.Name = "manualMenu";
      this.manualMenu.Size = new System.Drawing.Size(107, 36);
      this.manualMenu.Text = "Manual";

      this.menuHowToUse.Name = "menuHowToUse";
      this.menuHowToUse.Size = new System.Drawing.Size(237, 38);
      this.menuHowToUse.Text = "How to Use";
      this.menuHowToUse.Click += new System.EventHandler(this.menuHowToUse_Click);

      this.secureLock.AutoSize = true;
      this.secureLock.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.secureLock.Location = new System.Drawing.Point(33, 354);
      this.secureLock.Name = "secureLock";
      this.secureLock.Size = new System.Drawing.Size(205, 37);
      this.secureLock.TabIndex = 7;
      this.secureLock.Text = "Secure First";
      this.secureLock.UseVisualStyleBackColor = true;
      this.secureLock.CheckedChanged += new System.EventHandler(this.secureLock_CheckedChanged);

      this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
      this.ClientSize = new System.Drawing.Size(743, 955);
      this.Controls.Add(this.secureLock);
      this.Controls.Add(this.statusLabel);
      this.Controls.Add(this.groupBox);
      this.Controls.Add(this.cancelBtn);
      this.Controls.Add(this.saveBtn);
      this.Controls.Add(this.expiredDt);
      this.Controls.Add(this.expiredLabel);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.userUUID);
      this.Controls.Add(this.userLabel);
      this.Controls.Add(this.menuStrip1);
      this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
      this.Name = "Form1";
      this.Text = "Omamori";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
      this.groupBox.ResumeLayout(false);
      this.groupBox.PerformLayout();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label userLabel;
    private System.Windows.Forms.TextBox userUUID;
    private System.Windows.Forms.Label expiredLabel;
    private System.Windows.Forms.Label expiredDt;
    private System.Windows.Forms.Button saveBtn;
    private System.Windows.Forms.Button cancelBtn;
    private System.Windows.Forms.Label statusLabel;
    private System.Windows.Forms.GroupBox groupBox;
    private System.Windows.Forms.CheckBox autoLock1;
    private System.Windows.Forms.ComboBox h11;
    private System.Windows.Forms.Label hm11;
    private System.Windows.Forms.ComboBox m11;
    private System.Windows.Forms.Label tt1;
    private System.Windows.Forms.ComboBox h12;
    private System.Windows.Forms.Label hm12;
    private System.Windows.Forms.ComboBox m12;
    private System.Windows.Forms.CheckBox autoLock2;
    private System.Windows.Forms.ComboBox h21;
    private System.Windows.Forms.Label hm21;
    private System.Windows.Forms.ComboBox m21;
    private System.Windows.Forms.Label tt2;
    private System.Windows.Forms.ComboBox h22;
    private System.Windows.Forms.Label hm22;
    private System.Windows.Forms.ComboBox m22;
    private System.Windows.Forms.CheckBox autoLock3;
    private System.Windows.Forms.ComboBox h31;
    private System.Windows.Forms.Label hm31;
    private System.Windows.Forms.ComboBox m31;
    private System.Windows.Forms.Label tt3;
    private System.Windows.Forms.ComboBox h32;
    private System.Windows.Forms.Label hm32;
    private System.Windows.Forms.ComboBox m32;
    private System.Windows.Forms.CheckBox autoLock4;
    private System.Windows.Forms.ComboBox h41;
    private System.Windows.Forms.Label hm41;
    private System.Windows.Forms.ComboBox m41;
    private System.Windows.Forms.Label tt4;
    private System.Windows.Forms.ComboBox h42;
    private System.Windows.Forms.Label hm42;
    private System.Windows.Forms.ComboBox m42;
    private System.Windows.Forms.CheckBox autoLock5;
    private System.Windows.Forms.ComboBox h51;
    private System.Windows.Forms.Label hm51;
    private System.Windows.Forms.ComboBox m51;
    private System.Windows.Forms.Label tt5;
    private System.Windows.Forms.ComboBox h52;
    private System.Windows.Forms.Label hm52;
    private System.Windows.Forms.ComboBox m52;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem languageMenu;
    private System.Windows.Forms.ToolStripMenuItem menuEn;
    private System.Windows.Forms.ToolStripMenuItem menuJp;
    private System.Windows.Forms.ToolStripMenuItem menuTc;
    private System.Windows.Forms.ToolStripMenuItem menuSc;
    private System.Windows.Forms.Label err5;
    private System.Windows.Forms.Label err4;
    private System.Windows.Forms.Label err3;
    private System.Windows.Forms.Label err2;
    private System.Windows.Forms.Label err1;
    private System.Windows.Forms.ToolStripMenuItem manualMenu;
    private System.Windows.Forms.ToolStripMenuItem menuHowToUse;
    private System.Windows.Forms.CheckBox secureLock;
  }
}
