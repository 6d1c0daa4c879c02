using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace WF2KUtility
{
    /// <summary>
    /// Diagnostic of an EtherNet/IP module: reads its configure data through mMainForm.mTcpSocketHoster,
    /// sets it back, reboots it and opens the Firmware Download
    /// </summary>
    public class formDiagnostic_EIP : Form
    {
        public MainForm mMainForm;

        private string _ipAddress;

        private TextBox txtDate;
        private TextBox txtSerialNumber;
        private TextBox txtMAC;
        private TextBox txtInputLength;
        private TextBox txtOutputLength;
        private TextBox txtHWMode;
        private TextBox txtByteOrder;
        private TextBox txtCurrentValue;
        private TextBox txtIP;
        private TextBox txtMask;
        private TextBox txtGateway;
        private CheckBox chbxDHCP;
        protected NumericUpDown numPwrOnValue;
        protected NumericUpDown numSafeValue;
        protected NumericUpDown numSafeDelay;
        private Button btnSet;
        private Button btnReboot;
        private Button btnDownload;
        private ListBox lbLog;

        public formDiagnostic_EIP(string ip, string model, int doMaximum)
        {
            InitializeComponent();
            _ipAddress = ip;
            Text = model;
            // Set after InitializeComponent creates the controls and before Load fills them.
            // Assigning a device value above Maximum throws, and the NumericUpDown default Maximum
            // is 100.
            numPwrOnValue.Maximum = doMaximum;
            numSafeValue.Maximum = doMaximum;
        }

        protected EipEncapsulationPack Pack
        {
            get { return mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack; }
        }

        // TcpSocketHoster takes the address as the uint that IPEndPoint reads in network order
        private uint IP
        {
            // Only the first four bytes are read, so this assumes an IPv4 string. An unparsable
            // string throws FormatException.
            get { return BitConverter.ToUInt32(IPAddress.Parse(_ipAddress).GetAddressBytes(), 0); }
        }

        private void formDiagnostic_EIP_Load(object sender, EventArgs e)
        {
            if (!mMainForm.mTcpSocketHoster.TcpGetConfigureDat(IP))
            {
                PutMeesageToLog("Read Configure Data Error !");
                return;
            }
            EipEncapsulationPack.ConfigureData cd = Pack.mConfigureData;
            txtDate.Text = cd.Year + "/" + cd.Month + "/" + cd.Day;
            txtSerialNumber.Text = cd.SerialNumber.ToString();
            // Bytes 0x00, 0x1A give "00-1A", shown as "00:1A".
            txtMAC.Text = BitConverter.ToString(cd.Mac).Replace('-', ':');
            txtIP.Text = String.Join(".", cd.IPAddress);
            txtMask.Text = String.Join(".", cd.IPNetMask);
            txtGateway.Text = String.Join(".", cd.IPGWAddr);
            chbxDHCP.Checked = cd.DHCPEnable != 0;
            txtInputLength.Text = cd.EIPInputLength.ToString();
            txtOutputLength.Text = cd.EIPOutputLength.ToString();
            txtHWMode.Text = cd.HWMode.ToString();
            txtByteOrder.Text = cd.ByteOrder.ToString();
            ShowDOValues();
            PutMeesageToLog("Read Configure Data OK");
        }

        protected void ShowDOValues(int current, int pwrOn, int safe, int delay)
        {
            txtCurrentValue.Text = current.ToString();
            numPwrOnValue.Value = pwrOn;
            numSafeValue.Value = safe;
            numSafeDelay.Value = delay;
        }

        protected virtual void ShowDOValues()
        {
            EipEncapsulationPack.ConfigureData cd = Pack.mConfigureData;
            ShowDOValues(cd.Current_Value, cd.PWR_On_Value, cd.Safe_Value, cd.Safe_Delay);
        }

        // The edited network values are already in mConfigureData
        protected virtual void TakeDOValues()
        {
            EipEncapsulationPack.ConfigureData cd = Pack.mConfigureData;
            // The casts cannot overflow because Maximum is 255 here and the NumericUpDown minimum
            // stays 0.
            cd.PWR_On_Value = (byte)numPwrOnValue.Value;
            cd.Safe_Value = (byte)numSafeValue.Value;
            cd.Safe_Delay = (byte)numSafeDelay.Value;
            // Only this write-back keeps the edits when ConfigureData is a struct.
            Pack.mConfigureData = cd;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            if (Pack == null)
            {
                PutMeesageToLog("Read Configure Data Error !"); return;
            }
            EipEncapsulationPack.ConfigureData cd = Pack.mConfigureData;
            // Checking stops at the first field that fails, and nothing is sent in that case.
            if (!NetworkConfig.StringToAddress(txtIP.Text, cd.IPAddress, false)
                || !NetworkConfig.StringToAddress(txtMask.Text, cd.IPNetMask, false)
                || !NetworkConfig.StringToAddress(txtGateway.Text, cd.IPGWAddr, false))
            {
                PutMeesageToLog("Invalid IP Address !"); return;
            }
            // True gives 1 and false gives 0.
            cd.DHCPEnable = Convert.ToByte(chbxDHCP.Checked);
            // Must be stored before TakeDOValues, which reads Pack.mConfigureData again; otherwise
            // the older copy would overwrite the DHCP change, and the 2042 would copy stale
            // network fields.
            Pack.mConfigureData = cd;
            TakeDOValues();

            if (mMainForm.mTcpSocketHoster.TcpSetConfigureDat(IP))
                PutMeesageToLog("Set Configure Data OK");
            else
                PutMeesageToLog("Set Configure Data Error !");
        }

        private void btnReboot_Click(object sender, EventArgs e)
        {
            if (Pack == null)
            {
                PutMeesageToLog("Read Configure Data Error !"); return;
            }
            if (mMainForm.mTcpSocketHoster.TcpReboot(IP))
                PutMeesageToLog("Reboot OK");
            else
                PutMeesageToLog("Reboot Error !");
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            Update update = new Update();
            update.mMainForm = mMainForm;
            update.ShowDialog();
            // ShowDialog does not dispose the form when it closes.
            update.Dispose();
        }

        private void PutMeesageToLog(string i_szLog)
        {
            lbLog.Items.Add(DateTime.Now.ToString() + " : " + i_szLog);
            // Selecting the newest entry scrolls it into view.
            lbLog.SelectedIndex = lbLog.Items.Count - 1;
        }

        private T AddRow<T>(string text, T ctl, int column, int row) where T : Control
        {
            // Rows are 28 px apart, so row 7 sits at y 208, above the buttons at 240. Column 1
            // labels start at x 342 and inputs at 450.
            NetworkConfig.AddLabel(this, text, 12 + 330 * column, 12 + 28 * row);
            TextBox txt = ctl as TextBox;
            // Column 0 only shows device data, so its text boxes cannot be edited.
            if (txt != null && column == 0)
                txt.ReadOnly = true;
            return NetworkConfig.AddInput(this, ctl, 120 + 330 * column, 12 + 28 * row);
        }

        private Button AddButton(string text, int column, EventHandler click)
        {
            Button btn = new Button();
            btn.Location = new Point(12 + 110 * column, 240);
            btn.Size = new Size(100, 28);
            btn.Text = text;
            btn.UseVisualStyleBackColor = true;
            btn.Click += click;
            this.Controls.Add(btn);
            return btn;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txtDate = AddRow("Production Date", new TextBox(), 0, 0);
            this.txtSerialNumber = AddRow("Serial Number", new TextBox(), 0, 1);
            this.txtMAC = AddRow("MAC Address", new TextBox(), 0, 2);
            this.txtInputLength = AddRow("EIP Input Length", new TextBox(), 0, 3);
            this.txtOutputLength = AddRow("EIP Output Length", new TextBox(), 0, 4);
            this.txtHWMode = AddRow("Hardware Mode", new TextBox(), 0, 5);
            this.txtByteOrder = AddRow("Byte Order", new TextBox(), 0, 6);
            this.txtCurrentValue = AddRow("DO Current Value", new TextBox(), 0, 7);
            this.txtIP = AddRow("IP Address", new TextBox(), 1, 0);
            this.txtMask = AddRow("Mask", new TextBox(), 1, 1);
            this.txtGateway = AddRow("Gateway", new TextBox(), 1, 2);
            this.chbxDHCP = AddRow("DHCP", new CheckBox(), 1, 3);
            this.chbxDHCP.Text = "Enable";
            this.numPwrOnValue = AddRow("DO Power-on Value", new NumericUpDown(), 1, 4);
            this.numSafeValue = AddRow("DO Safe Value", new NumericUpDown(), 1, 5);
            this.numSafeDelay = AddRow("DO Safe Delay", new NumericUpDown(), 1, 6);
            this.numSafeDelay.Maximum = 255;
            this.btnSet = AddButton("Set", 0, this.btnSet_Click);
            this.btnReboot = AddButton("Reboot", 1, this.btnReboot_Click);
            this.btnDownload = AddButton("Firmware Download", 2, this.btnDownload_Click);
            // 
            // lbLog
            // 
            this.lbLog = new ListBox();
            this.lbLog.Location = new Point(12, 280);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new Size(638, 80);
            this.Controls.Add(this.lbLog);
            // 
            // formDiagnostic_EIP
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(662, 372);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "formDiagnostic_EIP";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.formDiagnostic_EIP_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class formDiagnostic_2051 : formDiagnostic_EIP
    {
        /// <summary>
        /// 255 is the byte maximum for the 8-bit DO values.
        /// </summary>
        public formDiagnostic_2051(string ip) : base(ip, "EIP_2051", 255) { }
    }

    public class formDiagnostic_2055 : formDiagnostic_EIP
    {
        public formDiagnostic_2055(string ip) : base(ip, "EIP_2055", 255) { }
    }

    public class formDiagnostic_2060 : formDiagnostic_EIP
    {
        public formDiagnostic_2060(string ip) : base(ip, "EIP_2060", 255) { }
    }

    /// <summary>
    /// The 2042's DO values are 16-bit: they stand in mConfigureData_2042, which SendEncapsulation sends for it
    /// </summary>
    public class formDiagnostic_2042 : formDiagnostic_EIP
    {
        public formDiagnostic_2042(string ip) : base(ip, "EIP_2042", 65535) { }

        protected override void ShowDOValues()
        {
            EipEncapsulationPack.ConfigureData_2042 cd = Pack.mConfigureData_2042;
            ShowDOValues(cd.Current_Value, cd.PWR_On_Value, cd.Safe_Value, cd.Safe_Delay);
        }

        protected override void TakeDOValues()
        {
            // Set writes the network fields only into mConfigureData, so they are copied into the
            // 2042 record before it is stored.
            EipEncapsulationPack.ConfigureData net = Pack.mConfigureData;
            EipEncapsulationPack.ConfigureData_2042 cd = Pack.mConfigureData_2042;
            cd.IPAddress = net.IPAddress;
            cd.IPNetMask = net.IPNetMask;
            cd.IPGWAddr = net.IPGWAddr;
            cd.DHCPEnable = net.DHCPEnable;
            // The 65535 maximum given to the base constructor keeps these ushort casts in range.
            cd.PWR_On_Value = (ushort)numPwrOnValue.Value;
            cd.Safe_Value = (ushort)numSafeValue.Value;
            // The delay stays 8-bit, matching numSafeDelay.Maximum of 255.
            cd.Safe_Delay = (byte)numSafeDelay.Value;
            Pack.mConfigureData_2042 = cd;
        }
    }
}
