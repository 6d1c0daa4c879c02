/*
 * A Windows Forms diagnostic window for a ten-channel analog input device reached over a TCP
 * socket with Modbus TCP framing. On load it fills the channel list and combo boxes, then starts
 * one worker thread that keeps reconnecting the shared socket and another that copies the
 * cold-junction reading into a text box once a second. A UI timer first reads the device's
 * configuration block (function 3, registers 50–77) into the shared DevicePar object until that
 * succeeds, then polls live readings (function 4, registers 0–11) into the AI_Value, CJC_Value and
 * BK_Value buffers, which a second timer turns into list view text. Button handlers write type
 * codes, offsets, CJC settings and device settings with function 16, pausing the poll timer around
 * each exchange and following each transmitted write with a write to register 255. All exchanges
 * share TCPSoc's send and receive buffers and its bConnected flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.ComponentModel;

namespace WF2KUtility
{
    /// <summary>
    /// Per-channel state lives in parallel arrays indexed by channel number 0–9, which must line up
    /// with the list view rows created in the Load handler.
    /// </summary>
    public class formDiagnostic_2019 : Form
    {
        /// <summary>
        /// define dataColumn
        /// </summary>
        readonly string[] DataAreaColumnNames = new string[] { "Ch", "Type", "Value", "Ch Status" };

        /// <summary>
        /// Sets the length of every per-channel array and the number of list view rows; the set-all
        /// write frames also hard-code ten registers, so they must change together with this value.
        /// </summary>
        private static byte m_byAITotalCh           = 10; // 10 AI Channels
        /// <summary>
        /// True when the channel's bit is set in DP.AI_CH_Enable, recomputed on every value
        /// refresh; channels 0–7 come from DP.AI_CH_Enable[1] and channels 8–9 from
        /// DP.AI_CH_Enable[0].
        /// </summary>
        private bool[] m_byAIChEnable               = new bool[m_byAITotalCh];
        /// <summary>
        /// Display text of each channel's type code, pushed into the Type column on every value
        /// refresh; filled after each configuration read attempt and updated after a successful
        /// type write.
        /// </summary>
        private string[] szType                     = new string[m_byAITotalCh];

        /// <summary>
        /// Device address passed to TCP_connection by the reconnect thread and shown in the window
        /// and dialog titles.
        /// </summary>
        string _ipAddress;
        /// <summary>
        /// Shared parameter store: the configuration read fills it, the write handlers update it
        /// after a matching reply, and DP.NetID[0] is the unit id byte of every request.
        /// </summary>
        DevicePar DP;
        /// <summary>
        /// Shared connection object; the reconnect thread calls TCP_connection whenever bConnected
        /// is false, and the poll clears that flag after repeated failures.
        /// </summary>
        TCPSocket TCPSoc;
        PublicFun PubFun;
        /// <summary>
        /// Created anew on each Network Configuration click and disposed when its modal dialog
        /// closes.
        /// </summary>
        NetworkConfig Diagnostic_NetworkConfig;

        /// <summary>
        /// Type codes in the same order as the cbxTypeCode items, so a combo index maps straight to
        /// the code to write; RefreshType binary-searches it, so it must stay ascending.
        /// </summary>
        byte[] m_bySupportTypeCode;
        /// <summary>
        /// Indexed by a type code byte to get that code's display text.
        /// </summary>
        LANNOTRA_TypeCodeString m_TypeCodeStringTable;
        /// <summary>
        /// Type code currently held for each channel, used to select the combo entry when a row is
        /// clicked.
        /// </summary>
        private byte[] m_byAIChTypeCode;
        /// <summary>
        /// False until a configuration read returns a reply with the expected unit id, function
        /// code and byte count 56; while false, each request tick retries that read instead of
        /// polling values.
        /// </summary>
        private bool bFirstReadPar = false;
        public DataListViewCallback UpdateDataListView;
        public PictureBox[] RSSI;
        /// <summary>
        /// Raw reading per channel as received, [ch,0] the high byte and [ch,1] the low byte.
        /// </summary>
        private byte[,] AI_Value;
        /// <summary>
        /// Cold-junction word from the poll, high byte at index 0 and low byte at index 1, read
        /// once a second by the CJC thread.
        /// </summary>
        private byte[] CJC_Value;
        /// <summary>
        /// Register 11 of the poll reply: bit n of BK_Value[1] flags channel n for 0–7, and bits
        /// 0–1 of BK_Value[0] flag channels 8–9.
        /// </summary>
        private byte[] BK_Value;

        /// <summary>
        /// Worker threads started at the end of the Load handler and aborted in FormClosed.
        /// </summary>
        private Thread Thread_CJC;
        private Thread Thread_CntToTCP;
        /// <summary>
        /// Row index of the most recently selected channel, used as the register offset by
        /// single-channel writes; it starts at 0, so a write before any selection targets channel
        /// 0.
        /// </summary>
        private byte SelectedCH;
        /// <summary>
        /// Count of consecutive value polls whose exchange threw; a matching reply resets it.
        /// </summary>
        private byte ReadERIndex;

        /// <summary>
        /// The enum values index imgLEDList, so their order must match the image order LedB, LedR,
        /// LedY, LedG set in InitializeComponent.
        /// </summary>
        public enum ImgList { LED_Black, LED_Red, LED_Yellow, LED_Green };

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labPollInterval;
        private System.Windows.Forms.NumericUpDown numPollInterval;
        private System.Windows.Forms.CheckBox chbxShowHex;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gbxCJCOffset;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCJCTemp;
        private System.Windows.Forms.Label labCJCTemp;
        private System.Windows.Forms.Label labCJCOffset;
        private System.Windows.Forms.Button btnSetCJCOffset;
        private System.Windows.Forms.Label labelDegreeC;
        /// <summary>
        /// The designer's decimal bits {409,0,0,65536} mean 40.9, and the same with the sign bit
        /// set mean -40.9, so both offset boxes accept -40.9 to 40.9 in 0.1 steps; times ten this
        /// fits a signed 16-bit register as -409 to 409.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numCJCOffset;
        private System.Windows.Forms.CheckBox chbxCJCOffsetEnable;
        private System.Windows.Forms.GroupBox gbxSelCh;
        private System.Windows.Forms.CheckBox chbxSetAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labChCJCEnable;
        private System.Windows.Forms.NumericUpDown numChCJCOffset;
        private System.Windows.Forms.Label labChEnable;
        private System.Windows.Forms.Button btnChDisable;
        private System.Windows.Forms.Button btnChEnable;
        private System.Windows.Forms.Button btnSetChCJCOffset;
        private System.Windows.Forms.Button btnSetType;
        private System.Windows.Forms.ComboBox cbxTypeCode;
        private System.Windows.Forms.Label labType;
        private System.Windows.Forms.GroupBox gbxDeviceSetting;
        private System.Windows.Forms.Button btnSetDeviceSetting;
        private System.Windows.Forms.ComboBox cbxWireDetection;
        private System.Windows.Forms.ComboBox cbxFilterRejection;
        private System.Windows.Forms.Label labWireDetection;
        private System.Windows.Forms.Label labFilterRejection;
        private System.Windows.Forms.Label labDataFormat;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView lvChOverview;
        private System.Windows.Forms.Timer timerConnect;
        /// <summary>
        /// Drives every device read; it is enabled from the start with the WinForms default
        /// interval of 100 ms, which each configuration attempt sets to 1000 ms and numPollInterval
        /// changes to anywhere from 100 to 5000 ms.
        /// </summary>
        private System.Windows.Forms.Timer timerReqCmd;
        private System.Windows.Forms.Timer timerRefreshCNTStatus;
        /// <summary>
        /// Turns the latest raw buffers into list view text once a second, independent of how often
        /// the device is polled.
        /// </summary>
        private System.Windows.Forms.Timer timerRefreshAIValue;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.ComboBox cbxDataFormat;
        private System.Windows.Forms.ListBox lbLog;
        private System.Windows.Forms.Button LogClr;
        private System.Windows.Forms.Button btnGetRSSI;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtRSSI;
        private System.Windows.Forms.ImageList imgLEDList;

        /// <summary>
        /// Only designer components are disposed here; the socket and worker threads are handled in
        /// the FormClosed handler.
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
        /// Builds the controls and wires their events; the three timers enabled here start ticking
        /// once the form runs, and the LED images come from the form resources in the order the
        /// ImgList enum expects.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formDiagnostic_2019));
            this.labPollInterval = new System.Windows.Forms.Label();
            this.numPollInterval = new System.Windows.Forms.NumericUpDown();
            this.chbxShowHex = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbxCJCOffset = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCJCTemp = new System.Windows.Forms.TextBox();
            this.labCJCTemp = new System.Windows.Forms.Label();
            this.labCJCOffset = new System.Windows.Forms.Label();
            this.btnSetCJCOffset = new System.Windows.Forms.Button();
            this.labelDegreeC = new System.Windows.Forms.Label();
            this.numCJCOffset = new System.Windows.Forms.NumericUpDown();
            this.chbxCJCOffsetEnable = new System.Windows.Forms.CheckBox();
            this.gbxDeviceSetting = new System.Windows.Forms.GroupBox();
            this.btnSetDeviceSetting = new System.Windows.Forms.Button();
            this.cbxWireDetection = new System.Windows.Forms.ComboBox();
            this.cbxFilterRejection = new System.Windows.Forms.ComboBox();
            this.labWireDetection = new System.Windows.Forms.Label();
            this.labFilterRejection = new System.Windows.Forms.Label();
            this.cbxDataFormat = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lvChOverview = new System.Windows.Forms.ListView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labDataFormat = new System.Windows.Forms.Label();
            this.labChEnable = new System.Windows.Forms.Label();
            this.btnChEnable = new System.Windows.Forms.Button();
            this.btnChDisable = new System.Windows.Forms.Button();
            this.gbxSelCh = new System.Windows.Forms.GroupBox();
            this.chbxSetAll = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labChCJCEnable = new System.Windows.Forms.Label();
            this.numChCJCOffset = new System.Windows.Forms.NumericUpDown();
            this.btnSetChCJCOffset = new System.Windows.Forms.Button();
            this.btnSetType = new System.Windows.Forms.Button();
            this.cbxTypeCode = new System.Windows.Forms.ComboBox();
            this.labType = new System.Windows.Forms.Label();
            this.timerConnect = new System.Windows.Forms.Timer(this.components);
            this.timerReqCmd = new System.Windows.Forms.Timer(this.components);
            this.timerRefreshCNTStatus = new System.Windows.Forms.Timer(this.components);
            this.timerRefreshAIValue = new System.Windows.Forms.Timer(this.components);
            this.btnConfig = new System.Windows.Forms.Button();
            this.lbLog = new System.Windows.Forms.ListBox();
            this.LogClr = new System.Windows.Forms.Button();
            this.btnGetRSSI = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRSSI = new System.Windows.Forms.TextBox();
            this.imgLEDList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numPollInterval)).BeginInit();
            this.panel1.SuspendLayout();
            this.gbxCJCOffset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCJCOffset)).BeginInit();
            this.gbxDeviceSetting.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbxSelCh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numChCJCOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // labPollInterval
            // 
            this.labPollInterval.AutoSize = true;
            this.labPollInterval.Location = new System.Drawing.Point(6, 22);
            this.labPollInterval.Name = "labPollInterval";
            this.labPollInterval.Size = new System.Drawing.Size(62, 12);
            this.labPollInterval.TabIndex = 7;
            this.labPollInterval.Text = "Poll Interval";
            // 
            // numPollInterval
            // 
            this.numPollInterval.Location = new System.Drawing.Point(74, 18);
            this.numPollInterval.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.numPollInterval.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numPollInterval.Name = "numPollInterval";
            this.numPollInterval.Size = new System.Drawing.Size(63, 22);
            this.numPollInterval.TabIndex = 6;
            this.numPollInterval.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numPollInterval.ValueChanged += new System.EventHandler(this.numPollInterval_ValueChanged);
            // 
            // chbxShowHex
            // 
            this.chbxShowHex.AutoSize = true;
            this.chbxShowHex.Location = new System.Drawing.Point(180, 21);
            this.chbxShowHex.Name = "chbxShowHex";
            this.chbxShowHex.Size = new System.Drawing.Size(70, 16);
            this.chbxShowHex.TabIndex = 5;
            this.chbxShowHex.Text = "Show hex";
            this.chbxShowHex.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbxCJCOffset);
            this.panel1.Controls.Add(this.gbxDeviceSetting);
            this.panel1.Controls.Add(this.cbxDataFormat);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.labDataFormat);
            this.panel1.Controls.Add(this.labChEnable);
            this.panel1.Controls.Add(this.btnChEnable);
            this.panel1.Controls.Add(this.btnChDisable);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(663, 388);
            this.panel1.TabIndex = 8;
            // 
            // gbxCJCOffset
            // 
            this.gbxCJCOffset.Controls.Add(this.label2);
            this.gbxCJCOffset.Controls.Add(this.txtCJCTemp);
            this.gbxCJCOffset.Controls.Add(this.labCJCTemp);
            this.gbxCJCOffset.Controls.Add(this.labCJCOffset);
            this.gbxCJCOffset.Controls.Add(this.btnSetCJCOffset);
            this.gbxCJCOffset.Controls.Add(this.labelDegreeC);
            this.gbxCJCOffset.Controls.Add(this.numCJCOffset);
            this.gbxCJCOffset.Controls.Add(this.chbxCJCOffsetEnable);
            this.gbxCJCOffset.Location = new System.Drawing.Point(336, 291);
            this.gbxCJCOffset.Name = "gbxCJCOffset";
            this.gbxCJCOffset.Size = new System.Drawing.Size(300, 75);
            this.gbxCJCOffset.TabIndex = 11;
            this.gbxCJCOffset.TabStop = false;
            this.gbxCJCOffset.Text = "CJC";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(210, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 12);
            this.label2.TabIndex = 18;
            this.label2.Text = "'C";
            // 
            // txtCJCTemp
            // 
            this.txtCJCTemp.Enabled = false;
            this.txtCJCTemp.Location = new System.Drawing.Point(138, 16);
            this.txtCJCTemp.Name = "txtCJCTemp";
            this.txtCJCTemp.Size = new System.Drawing.Size(67, 22);
            this.txtCJCTemp.TabIndex = 17;
            // 
            // labCJCTemp
            // 
            this.labCJCTemp.AutoSize = true;
            this.labCJCTemp.Location = new System.Drawing.Point(6, 21);
            this.labCJCTemp.Name = "labCJCTemp";
            this.labCJCTemp.Size = new System.Drawing.Size(87, 12);
            this.labCJCTemp.TabIndex = 16;
            this.labCJCTemp.Text = "CJC Temperature";
            // 
            // labCJCOffset
            // 
            this.labCJCOffset.AutoSize = true;
            this.labCJCOffset.Location = new System.Drawing.Point(99, 48);
            this.labCJCOffset.Name = "labCJCOffset";
            this.labCJCOffset.Size = new System.Drawing.Size(33, 12);
            this.labCJCOffset.TabIndex = 15;
            this.labCJCOffset.Text = "Offset";
            // 
            // btnSetCJCOffset
            // 
            this.btnSetCJCOffset.Location = new System.Drawing.Point(239, 42);
            this.btnSetCJCOffset.Name = "btnSetCJCOffset";
            this.btnSetCJCOffset.Size = new System.Drawing.Size(55, 23);
            this.btnSetCJCOffset.TabIndex = 14;
            this.btnSetCJCOffset.Text = "Set";
            this.btnSetCJCOffset.UseVisualStyleBackColor = true;
            this.btnSetCJCOffset.Click += new System.EventHandler(this.btnSetCJCOffset_Click);
            // 
            // labelDegreeC
            // 
            this.labelDegreeC.AutoSize = true;
            this.labelDegreeC.Location = new System.Drawing.Point(211, 49);
            this.labelDegreeC.Name = "labelDegreeC";
            this.labelDegreeC.Size = new System.Drawing.Size(15, 12);
            this.labelDegreeC.TabIndex = 2;
            this.labelDegreeC.Text = "'C";
            // 
            // numCJCOffset
            // 
            this.numCJCOffset.DecimalPlaces = 1;
            this.numCJCOffset.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numCJCOffset.Location = new System.Drawing.Point(138, 44);
            this.numCJCOffset.Maximum = new decimal(new int[] { 409, 0, 0, 65536 });
            this.numCJCOffset.Minimum = new decimal(new int[] { 409, 0, 0, -2147418112 });
            this.numCJCOffset.Name = "numCJCOffset";
            this.numCJCOffset.Size = new System.Drawing.Size(67, 22);
            this.numCJCOffset.TabIndex = 13;
            // 
            // chbxCJCOffsetEnable
            // 
            this.chbxCJCOffsetEnable.AutoSize = true;
            this.chbxCJCOffsetEnable.Location = new System.Drawing.Point(8, 47);
            this.chbxCJCOffsetEnable.Name = "chbxCJCOffsetEnable";
            this.chbxCJCOffsetEnable.Size = new System.Drawing.Size(56, 16);
            this.chbxCJCOffsetEnable.TabIndex = 12;
            this.chbxCJCOffsetEnable.Text = "Enable";
            this.chbxCJCOffsetEnable.UseVisualStyleBackColor = true;
            // 
            // gbxDeviceSetting
            // 
            this.gbxDeviceSetting.Controls.Add(this.btnSetDeviceSetting);
            this.gbxDeviceSetting.Controls.Add(this.cbxWireDetection);
            this.gbxDeviceSetting.Controls.Add(this.cbxFilterRejection);
            this.gbxDeviceSetting.Controls.Add(this.labWireDetection);
            this.gbxDeviceSetting.Controls.Add(this.labFilterRejection);
            this.gbxDeviceSetting.Location = new System.Drawing.Point(336, 194);
            this.gbxDeviceSetting.Name = "gbxDeviceSetting";
            this.gbxDeviceSetting.Size = new System.Drawing.Size(300, 89);
            this.gbxDeviceSetting.TabIndex = 10;
            this.gbxDeviceSetting.TabStop = false;
            this.gbxDeviceSetting.Text = "Device Setting";
            // 
            // btnSetDeviceSetting
            // 
            this.btnSetDeviceSetting.Location = new System.Drawing.Point(240, 53);
            this.btnSetDeviceSetting.Name = "btnSetDeviceSetting";
            this.btnSetDeviceSetting.Size = new System.Drawing.Size(55, 23);
            this.btnSetDeviceSetting.TabIndex = 11;
            this.btnSetDeviceSetting.Text = "Set";
            this.btnSetDeviceSetting.UseVisualStyleBackColor = true;
            this.btnSetDeviceSetting.Click += new System.EventHandler(this.btnSetDeviceSetting_Click);
            // 
            // cbxWireDetection
            // 
            this.cbxWireDetection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWireDetection.FormattingEnabled = true;
            this.cbxWireDetection.Location = new System.Drawing.Point(88, 55);
            this.cbxWireDetection.Name = "cbxWireDetection";
            this.cbxWireDetection.Size = new System.Drawing.Size(144, 20);
            this.cbxWireDetection.TabIndex = 10;
            // 
            // cbxFilterRejection
            // 
            this.cbxFilterRejection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFilterRejection.FormattingEnabled = true;
            this.cbxFilterRejection.Location = new System.Drawing.Point(88, 23);
            this.cbxFilterRejection.Name = "cbxFilterRejection";
            this.cbxFilterRejection.Size = new System.Drawing.Size(144, 20);
            this.cbxFilterRejection.TabIndex = 9;
            // 
            // labWireDetection
            // 
            this.labWireDetection.AutoSize = true;
            this.labWireDetection.Location = new System.Drawing.Point(6, 58);
            this.labWireDetection.Name = "labWireDetection";
            this.labWireDetection.Size = new System.Drawing.Size(75, 12);
            this.labWireDetection.TabIndex = 0;
            this.labWireDetection.Text = "Wire Detection";
            // 
            // labFilterRejection
            // 
            this.labFilterRejection.AutoSize = true;
            this.labFilterRejection.Location = new System.Drawing.Point(6, 26);
            this.labFilterRejection.Name = "labFilterRejection";
            this.labFilterRejection.Size = new System.Drawing.Size(76, 12);
            this.labFilterRejection.TabIndex = 0;
            this.labFilterRejection.Text = "Filter Rejection";
            // 
            // cbxDataFormat
            // 
            this.cbxDataFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataFormat.FormattingEnabled = true;
            this.cbxDataFormat.Location = new System.Drawing.Point(164, 365);
            this.cbxDataFormat.Name = "cbxDataFormat";
            this.cbxDataFormat.Size = new System.Drawing.Size(144, 20);
            this.cbxDataFormat.TabIndex = 9;
            this.cbxDataFormat.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lvChOverview);
            this.groupBox2.Location = new System.Drawing.Point(16, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(298, 358);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Analog Input";
            // 
            // lvChOverview
            // 
            this.lvChOverview.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.lvChOverview.FullRowSelect = true;
            this.lvChOverview.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvChOverview.HideSelection = false;
            this.lvChOverview.Location = new System.Drawing.Point(16, 21);
            this.lvChOverview.Name = "lvChOverview";
            this.lvChOverview.Size = new System.Drawing.Size(267, 327);
            this.lvChOverview.TabIndex = 10;
            this.lvChOverview.UseCompatibleStateImageBehavior = false;
            this.lvChOverview.View = System.Windows.Forms.View.Details;
            this.lvChOverview.SelectedIndexChanged += new System.EventHandler(this.lvChOverview_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnGetRSSI);
            this.groupBox1.Controls.Add(this.labPollInterval);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.chbxShowHex);
            this.groupBox1.Controls.Add(this.txtRSSI);
            this.groupBox1.Controls.Add(this.numPollInterval);
            this.groupBox1.Location = new System.Drawing.Point(336, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(299, 75);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Display Setting";
            // 
            // labDataFormat
            // 
            this.labDataFormat.AutoSize = true;
            this.labDataFormat.Location = new System.Drawing.Point(96, 370);
            this.labDataFormat.Name = "labDataFormat";
            this.labDataFormat.Size = new System.Drawing.Size(62, 12);
            this.labDataFormat.TabIndex = 0;
            this.labDataFormat.Text = "Data Format";
            this.labDataFormat.Visible = false;
            // 
            // labChEnable
            // 
            this.labChEnable.AutoSize = true;
            this.labChEnable.Location = new System.Drawing.Point(336, 370);
            this.labChEnable.Name = "labChEnable";
            this.labChEnable.Size = new System.Drawing.Size(79, 12);
            this.labChEnable.TabIndex = 5;
            this.labChEnable.Text = "Channel Enable";
            this.labChEnable.Visible = false;
            // 
            // btnChEnable
            // 
            this.btnChEnable.Location = new System.Drawing.Point(418, 365);
            this.btnChEnable.Name = "btnChEnable";
            this.btnChEnable.Size = new System.Drawing.Size(55, 23);
            this.btnChEnable.TabIndex = 4;
            this.btnChEnable.Text = "Enable";
            this.btnChEnable.UseVisualStyleBackColor = true;
            this.btnChEnable.Visible = false;
            // 
            // btnChDisable
            // 
            this.btnChDisable.Location = new System.Drawing.Point(479, 365);
            this.btnChDisable.Name = "btnChDisable";
            this.btnChDisable.Size = new System.Drawing.Size(55, 23);
            this.btnChDisable.TabIndex = 5;
            this.btnChDisable.Text = "Disable";
            this.btnChDisable.UseVisualStyleBackColor = true;
            this.btnChDisable.Visible = false;
            // 
            // gbxSelCh
            // 
            this.gbxSelCh.Controls.Add(this.chbxSetAll);
            this.gbxSelCh.Controls.Add(this.label1);
            this.gbxSelCh.Controls.Add(this.labChCJCEnable);
            this.gbxSelCh.Controls.Add(this.numChCJCOffset);
            this.gbxSelCh.Controls.Add(this.btnSetChCJCOffset);
            this.gbxSelCh.Controls.Add(this.btnSetType);
            this.gbxSelCh.Controls.Add(this.cbxTypeCode);
            this.gbxSelCh.Controls.Add(this.labType);
            this.gbxSelCh.Location = new System.Drawing.Point(348, 101);
            this.gbxSelCh.Name = "gbxSelCh";
            this.gbxSelCh.Size = new System.Drawing.Size(300, 99);
            this.gbxSelCh.TabIndex = 9;
            this.gbxSelCh.TabStop = false;
            this.gbxSelCh.Text = "Selected Channel";
            // 
            // chbxSetAll
            // 
            this.chbxSetAll.AutoSize = true;
            this.chbxSetAll.Location = new System.Drawing.Point(8, 19);
            this.chbxSetAll.Name = "chbxSetAll";
            this.chbxSetAll.Size = new System.Drawing.Size(55, 16);
            this.chbxSetAll.TabIndex = 1;
            this.chbxSetAll.Text = "Set All";
            this.chbxSetAll.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(193, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(15, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "'C";
            // 
            // labChCJCEnable
            // 
            this.labChCJCEnable.AutoSize = true;
            this.labChCJCEnable.Location = new System.Drawing.Point(6, 71);
            this.labChCJCEnable.Name = "labChCJCEnable";
            this.labChCJCEnable.Size = new System.Drawing.Size(56, 12);
            this.labChCJCEnable.TabIndex = 5;
            this.labChCJCEnable.Text = "CJC Offset";
            // 
            // numChCJCOffset
            // 
            this.numChCJCOffset.DecimalPlaces = 1;
            this.numChCJCOffset.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numChCJCOffset.Location = new System.Drawing.Point(88, 67);
            this.numChCJCOffset.Maximum = new decimal(new int[] { 409, 0, 0, 65536 });
            this.numChCJCOffset.Minimum = new decimal(new int[] { 409, 0, 0, -2147418112 });
            this.numChCJCOffset.Name = "numChCJCOffset";
            this.numChCJCOffset.Size = new System.Drawing.Size(99, 22);
            this.numChCJCOffset.TabIndex = 6;
            // 
            // btnSetChCJCOffset
            // 
            this.btnSetChCJCOffset.Location = new System.Drawing.Point(239, 67);
            this.btnSetChCJCOffset.Name = "btnSetChCJCOffset";
            this.btnSetChCJCOffset.Size = new System.Drawing.Size(55, 23);
            this.btnSetChCJCOffset.TabIndex = 7;
            this.btnSetChCJCOffset.Text = "Set";
            this.btnSetChCJCOffset.UseVisualStyleBackColor = true;
            this.btnSetChCJCOffset.Click += new System.EventHandler(this.btnSetChCJCOffset_Click);
            // 
            // btnSetType
            // 
            this.btnSetType.Location = new System.Drawing.Point(239, 36);
            this.btnSetType.Name = "btnSetType";
            this.btnSetType.Size = new System.Drawing.Size(55, 23);
            this.btnSetType.TabIndex = 3;
            this.btnSetType.Text = "Set";
            this.btnSetType.UseVisualStyleBackColor = true;
            this.btnSetType.Click += new System.EventHandler(this.btnSetType_Click);
            // 
            // cbxTypeCode
            // 
            this.cbxTypeCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTypeCode.FormattingEnabled = true;
            this.cbxTypeCode.Location = new System.Drawing.Point(88, 38);
            this.cbxTypeCode.Name = "cbxTypeCode";
            this.cbxTypeCode.Size = new System.Drawing.Size(144, 20);
            this.cbxTypeCode.TabIndex = 2;
            // 
            // labType
            // 
            this.labType.AutoSize = true;
            this.labType.Location = new System.Drawing.Point(6, 41);
            this.labType.Name = "labType";
            this.labType.Size = new System.Drawing.Size(29, 12);
            this.labType.TabIndex = 0;
            this.labType.Text = "Type";
            // 
            // timerConnect
            // 
            this.timerConnect.Interval = 1000;
            this.timerConnect.Tick += new System.EventHandler(this.timerConnect_Tick);
            // 
            // timerReqCmd
            // 
            this.timerReqCmd.Enabled = true;
            this.timerReqCmd.Tick += new System.EventHandler(this.timerReqCmd_Tick);
            // 
            // timerRefreshCNTStatus
            // 
            this.timerRefreshCNTStatus.Enabled = true;
            this.timerRefreshCNTStatus.Interval = 1000;
            this.timerRefreshCNTStatus.Tick += new System.EventHandler(this.timerRefreshCNTStatus_Tick);
            // 
            // timerRefreshAIValue
            // 
            this.timerRefreshAIValue.Enabled = true;
            this.timerRefreshAIValue.Interval = 1000;
            this.timerRefreshAIValue.Tick += new System.EventHandler(this.timerRefreshAIValue_Tick);
            // 
            // btnConfig
            // 
            this.btnConfig.Location = new System.Drawing.Point(552, 395);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(96, 41);
            this.btnConfig.TabIndex = 3;
            this.btnConfig.Text = "Network\r\nConfiguration";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // lbLog
            // 
            this.lbLog.FormattingEnabled = true;
            this.lbLog.ItemHeight = 12;
            this.lbLog.Location = new System.Drawing.Point(28, 395);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new System.Drawing.Size(518, 100);
            this.lbLog.TabIndex = 10;
            // 
            // LogClr
            // 
            this.LogClr.Location = new System.Drawing.Point(552, 454);
            this.LogClr.Name = "LogClr";
            this.LogClr.Size = new System.Drawing.Size(96, 41);
            this.LogClr.TabIndex = 3;
            this.LogClr.Text = "Log Clear";
            this.LogClr.UseVisualStyleBackColor = true;
            this.LogClr.Click += new System.EventHandler(this.LogClr_Click);
            // 
            // btnGetRSSI
            // 
            this.btnGetRSSI.Location = new System.Drawing.Point(239, 47);
            this.btnGetRSSI.Name = "btnGetRSSI";
            this.btnGetRSSI.Size = new System.Drawing.Size(55, 23);
            this.btnGetRSSI.TabIndex = 21;
            this.btnGetRSSI.Text = "Get";
            this.btnGetRSSI.UseVisualStyleBackColor = true;
            this.btnGetRSSI.Click += new System.EventHandler(this.btnGetRSSI_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 23;
            this.label3.Text = "RSSI Value";
            // 
            // txtRSSI
            // 
            this.txtRSSI.Enabled = false;
            this.txtRSSI.Location = new System.Drawing.Point(74, 47);
            this.txtRSSI.Name = "txtRSSI";
            this.txtRSSI.Size = new System.Drawing.Size(63, 22);
            this.txtRSSI.TabIndex = 22;
            // 
            // imgLEDList
            // 
            this.imgLEDList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLEDList.ImageStream")));
            this.imgLEDList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLEDList.Images.SetKeyName(0, "LedB");
            this.imgLEDList.Images.SetKeyName(1, "LedR");
            this.imgLEDList.Images.SetKeyName(2, "LedY");
            this.imgLEDList.Images.SetKeyName(3, "LedG");
            // 
            // formDiagnostic_2019
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 518);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.lbLog);
            this.Controls.Add(this.gbxSelCh);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.LogClr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "formDiagnostic_2019";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WF-2019";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formDiagnostic_2019_FormClosed);
            this.Load += new System.EventHandler(this.formDiagnostic_2019_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numPollInterval)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbxCJCOffset.ResumeLayout(false);
            this.gbxCJCOffset.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCJCOffset)).EndInit();
            this.gbxDeviceSetting.ResumeLayout(false);
            this.gbxDeviceSetting.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbxSelCh.ResumeLayout(false);
            this.gbxSelCh.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numChCJCOffset)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Builds only the controls; DP, TCPSoc and _ipAddress stay unset, while the Load handler,
        /// timers and threads all dereference TCPSoc, so only the other constructor gives them what
        /// they need.
        /// </summary>
        public formDiagnostic_2019()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the caller's DevicePar and TCPSocket references, so values read or written here
        /// are seen by the caller and by the NetworkConfig dialog, which receives the same objects.
        /// </summary>
        public formDiagnostic_2019(string ip, DevicePar DP ,TCPSocket TCPSoc)
        {
            InitializeComponent();
            _ipAddress = ip;
            this.DP = DP;
            this.TCPSoc = TCPSoc;
        }

        #region Initialization
        /// <summary>
        /// Replaces all columns, and through Clear all rows, with one header per name, then lets
        /// AdjustListViewColumns size them; the ref parameter is never reassigned.
        /// </summary>
        static void SetListViewColumns(ref System.Windows.Forms.ListView listView, string[] columns)
        {
            // Clear column headers
            listView.Clear();

            // Add columns
            for (int i = 0; i < columns.Length; i++)
            {
                // The width of the column header text depends on the text length. 
                ColumnHeader c = new ColumnHeader();
                c.Text = columns[i];
                listView.Columns.Add(c);
            }

            // Set width of columns
            AdjustListViewColumns(ref listView);
        }

        // Set ComboBox
        private void SetComboBox(System.Windows.Forms.ComboBox cbxToSet, string[] szItem)
        {
            // BeginUpdate and EndUpdate avoid a redraw per item; the first item is preselected so
            // SelectedIndex is not -1 after filling a non-empty list.
            cbxToSet.BeginUpdate();
            cbxToSet.Items.Clear();
            for (int i = 0; i < szItem.Length; i++)
            {
                cbxToSet.Items.Add(szItem[i]);
            }

            if (cbxToSet.Items.Count > 0)
                cbxToSet.SelectedIndex = 0;

            cbxToSet.EndUpdate();
        }

        // Set Type ComboBox
        public void SetTypeComboBox(string[] szType, byte[] byCode)
        {
            // Combo items and the code array are parallel, index i of one describing index i of
            // the other; byCode is copied so later changes to the caller's array cannot shift that
            // mapping.
            SetComboBox(cbxTypeCode, szType);
            m_bySupportTypeCode = new byte[byCode.Length];
            Array.Copy(byCode, m_bySupportTypeCode, byCode.Length);
        }

        /// <summary>
        /// Column 0 is always auto-sized; any other column is auto-sized once one row has non-empty
        /// text in it, and collapsed to width 0 when all its cells are empty or there are no rows.
        /// Width -2 is the ListView auto-size value.
        /// </summary>
        private static void AdjustListViewColumns(ref System.Windows.Forms.ListView listView)
        {
            //The column will adjust length
            listView.BeginUpdate();

            for (int i = 0; i < listView.Columns.Count; i++)
            {
                // The first column is adjusted to fit the text exactly.
                if (i == 0)
                    listView.Columns[i].Width = -2;

                else
                {
                    // The other columns, if there are no non-empty data, column width is zero
                    bool hasData = true;

                    foreach (ListViewItem item in listView.Items)
                    {
                        // A non-empty cell sizes the column and clears hasData, which keeps the
                        // zero-width branch below from running.
                        if (item.SubItems[i].Text != "")
                        {
                            hasData = false;
                            listView.Columns[i].Width = -2;
                            break;
                        }
                    }
                    if (hasData)
                    {
                        listView.Columns[i].Width = 0;
                    }
                }
            }
            listView.EndUpdate();
        }

        /// <summary>
        /// Public wrapper so refresh code can resize the channel list after each update without
        /// passing the control.
        /// </summary>
        public void AdjustListViewColumns()
        {
            AdjustListViewColumns(ref lvChOverview);
        }

        /// <summary>
        /// Order matters: the type-code table and buffers are created before the rows are built,
        /// the rows exist before UpdateDataListView can write into them, and the threads start last
        /// because they read CJC_Value and TCPSoc.
        /// </summary>
        private void formDiagnostic_2019_Load(object sender, EventArgs e)
        {
            byte byIdx = 0;
            byte byCount = 18;
            string[] szItem;
            byte[] byValue;
            byte idx;
           
            m_TypeCodeStringTable = new LANNOTRA_TypeCodeString();

            m_byAIChTypeCode = new byte[m_byAITotalCh];
            // Four slots are allocated, but the loop below fills indices 0–2, the only ones
            // DisplayRSSI uses.
            RSSI = new PictureBox[4];
            PubFun = new PublicFun();
            AI_Value = new byte[m_byAITotalCh, 2];
            CJC_Value = new byte[2];
            BK_Value = new byte[2];

            /* RSSI LED */
            for (idx = 0; idx < 3; idx++)
            {
                RSSI[idx] = new PictureBox();
                RSSI[idx].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                // LEDs sit 30 pixels apart at x 146, 176 and 206 inside groupBox1, beside the RSSI
                // text box.
                RSSI[idx].Location = new Point(146 + 30 * idx, 45);
                RSSI[idx].Size = new Size(24, 24);
                RSSI[idx].Tag = idx;
                RSSI[idx].BringToFront();
                this.groupBox1.Controls.Add(RSSI[idx]);
            }

            /* AI */
            for (byIdx = 0; byIdx < m_byAITotalCh; byIdx++)
                m_byAIChTypeCode[byIdx] = (byte)LANNOTRA_TypeCode.CODE_DF_70_V;
            // Columns are set up after every channel's placeholder code is set to CODE_DF_70_V, so
            // the rows added below can show it until the first configuration read replaces it.
            SetListViewColumns(ref this.lvChOverview, DataAreaColumnNames);
            byValue = new byte[byCount];
            szItem = new string[byCount];
            // Tracing the ranges: byIdx 0–6 give codes 0–6, 7–8 give 8–9, and 9–17 give 14–22, so
            // the list is 0,1,2,3,4,5,6,8,9,14…22, ascending as RefreshType's binary search needs.
            for (byIdx = 0; byIdx < byCount; byIdx++)
            {
                if (byIdx <= 6)
                    byValue[byIdx] = byIdx;
                if ((byIdx >= 7) && (byIdx <= 8))
                    byValue[byIdx] = Convert.ToByte(byIdx + 1);
                if (byIdx >= 9)
                    byValue[byIdx] = Convert.ToByte(byIdx + 5);
            }
            for (byIdx = 0; byIdx < byCount; byIdx++)
            {
                szItem[byIdx] = m_TypeCodeStringTable[byValue[byIdx]];
            }
            // After this call, cbxTypeCode index i selects code m_bySupportTypeCode[i]; e.g. index
            // 7 writes code 8.
            SetTypeComboBox(szItem, byValue);

            /* Data Format */
            SetComboBox(this.cbxDataFormat, new string[] { "2'S Complement Hex", "Engineer Unit" });

            /* Filter Rejection */
            SetComboBox(this.cbxFilterRejection, new string[] { "60Hz", "50Hz" });

            /* Wire Detection */
            SetComboBox(this.cbxWireDetection, new string[] { "Disable", "Enable" });

            // One row per channel: its text is the channel number, followed by NUM_DATACOLUMN
            // blank cells so the column indexes used later exist; Value and Status show *****
            // until data arrives.
            lvChOverview.BeginUpdate();
            for (byIdx = 0; byIdx < m_byAITotalCh; byIdx++)
            {
                ListViewItem item = new ListViewItem(byIdx.ToString());
                for (int i = 0; i < MainForm.NUM_DATACOLUMN; i++)
                    item.SubItems.Add("");
                item.SubItems[MainForm.IDX_COLUMN_TYPE].Text = m_TypeCodeStringTable[m_byAIChTypeCode[byIdx]];
                item.SubItems[MainForm.IDX_COLUMN_VALUE].Text = "*****";
                item.SubItems[MainForm.IDX_COLUMN_CH_STATUS].Text = "*****";
                lvChOverview.Items.Add(item);
            }
            lvChOverview.EndUpdate();
            
            this.AdjustListViewColumns();

            timerConnect.Enabled = true;

            // Stored as a delegate so refresh code calls the list update the same way from any
            // thread; DataListView_ThreadUpdate marshals to the UI thread itself.
            UpdateDataListView = new DataListViewCallback(DataListView_ThreadUpdate);
            
            /* Thread */
            Thread_CJC = new Thread(RefreshCJCValue);
            // Both loops run until an exception, including the abort from FormClosed, ends them.
            Thread_CntToTCP = new Thread(ConnectToTCP);
            Thread_CJC.Start();
            Thread_CntToTCP.Start();
        }
        #endregion 

        private void timerConnect_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stops polling first, then tears the socket down; an exception during shutdown still
        /// marks the link as down. Aborting the two workers ends their endless loops.
        /// </summary>
        private void formDiagnostic_2019_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerReqCmd.Enabled = false;

            /* close connection */
            if (TCPSoc.bConnected)
            {
                try
                {
                    TCPSoc.TcpSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    TCPSoc.TcpSocket.Disconnect(false);
                    TCPSoc.TcpSocket.Close();
                    TCPSoc.bConnected = false;
                }
                catch { TCPSoc.bConnected = false; }
            }
            Thread_CJC.Abort();
            Thread_CntToTCP.Abort();
        }

        /// <summary>
        /// Shape of a one-column update: idxColumn selects the cell, and strVal[i] is the text for
        /// row i.
        /// </summary>
        public delegate void DataListViewCallback(
                Int32 idxColumn, string[] strVal);

        /// <summary>
        /// Sends one Modbus TCP read request, waits for one reply in place, and unpacks it into DP
        /// (function 3) or the value buffers (function 4); any other function code sends nothing.
        /// Because RefNum and Count are bytes, the high address and count bytes are always 0.
        /// </summary>
        private void SendModbusReqCMD(byte FC, byte RefNum, byte Count)
        {
            byte[] Header = new byte[6];
            byte[] Data = new byte[8];
            int i = 0;
            int dP = 0;
            // A fresh 255-byte buffer replaces the shared one on each call; Send transmits the
            // whole array, and Header[5] tells the receiver how many request bytes follow.
            TCPSoc.SendBufer = new byte[255];
            switch (FC)
            {
                case 3:
                    Header[0] = 0;
                    Header[1] = 0;
                    Header[2] = 0;
                    Header[3] = 0;
                    Header[4] = 0;
                    // Header bytes 0–4 stay zero and byte 5 is 6: unit id, function, two address
                    // bytes and two count bytes.
                    Header[5] = 6;
                    Data[0] = DP.NetID[0];
                    Data[1] = FC;
                    Data[2] = Convert.ToByte((RefNum >> 8) & 0xff);
                    Data[3] = Convert.ToByte(RefNum & 0xff);
                    Data[4] = Convert.ToByte((Count >> 8) & 0xff);
                    Data[5] = Convert.ToByte(Count & 0xff);
                    Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                    Array.Copy(Data, 0, TCPSoc.SendBufer, 6, 6);
                    try
                    {
                        // Send and Receive block the calling UI thread, and the reply is taken
                        // from a single Receive call.
                        TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                        TCPSoc.ReceiveBufer = new byte[256];
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        // The reply is accepted only if the unit id and function echo the request
                        // and the byte count is 56, i.e. 28 registers × 2 covering registers
                        // 50–77; register n's high and low bytes sit at offsets 9+2(n−50) and
                        // 10+2(n−50).
                        if (TCPSoc.ReceiveBufer[6] == DP.NetID[0] && TCPSoc.ReceiveBufer[7] == FC && TCPSoc.ReceiveBufer[8] == 56)
                        {
                            // Register 50 is the channel enable mask, high byte then low byte.
                            DP.AI_CH_Enable[0] = TCPSoc.ReceiveBufer[9];
                            DP.AI_CH_Enable[1] = TCPSoc.ReceiveBufer[10];
                            for (i = 0; i < m_byAITotalCh; i++)
                            {
                                // Registers 51–60: channel i's type code is the low byte of
                                // register 51+i at offset 12+2i, e.g. channel 3 at offset 18;
                                // btnSetType writes these same registers.
                                DP.AI_CH_TypeCode[i] = TCPSoc.ReceiveBufer[12 + i * 2];
                            }
                            // Register 62's low byte (offset 34) is the CJC enable flag; register
                            // 63 (offsets 35–36) is the global CJC offset, stored low byte at
                            // index 0 and high byte at index 1.
                            DP.AI_CJC_Enable[0] = TCPSoc.ReceiveBufer[34];
                            DP.AI_CJC_OFS[1] = TCPSoc.ReceiveBufer[35];
                            DP.AI_CJC_OFS[0] = TCPSoc.ReceiveBufer[36];
                            for (i = 0; i < m_byAITotalCh; i++)
                            {
                                // Registers 64–73 are per-channel offsets, high byte in [i,0] and
                                // low byte in [i,1]; channel i starts at offset 37+2i, and
                                // btnSetChCJCOffset writes the same registers.
                                DP.AI_CH_TC_OFS[i, 0] = TCPSoc.ReceiveBufer[37 + dP];
                                DP.AI_CH_TC_OFS[i, 1] = TCPSoc.ReceiveBufer[38 + dP];
                                dP = dP + 2;
                            }
                            // Low bytes of registers 75, 76 and 77 (offsets 60, 62, 64) hold data
                            // format, filter rejection and wire detection, the registers
                            // btnSetDeviceSetting writes; registers 61 and 74 are not read.
                            DP.AI_MOD_FMT[0] = TCPSoc.ReceiveBufer[60];
                            DP.AI_ADC_FLT[0] = TCPSoc.ReceiveBufer[62];
                            DP.AI_BRK_DET[0] = TCPSoc.ReceiveBufer[64];
                            // Only a matching reply switches the timer over to value polling; an
                            // exception clears the flag, and a non-matching reply leaves it as it
                            // was.
                            bFirstReadPar = true;
                        }
                    }
                    catch { bFirstReadPar = false; }
                    break;
                case 4:
                    Header[0] = 0;
                    Header[1] = 0;
                    Header[2] = 0;
                    Header[3] = 0;
                    Header[4] = 0;
                    Header[5] = 6;
                    Data[0] = DP.NetID[0];
                    Data[1] = FC;
                    Data[2] = Convert.ToByte((RefNum >> 8) & 0xff);
                    Data[3] = Convert.ToByte(RefNum & 0xff);
                    Data[4] = Convert.ToByte((Count >> 8) & 0xff);
                    Data[5] = Convert.ToByte(Count & 0xff);
                    Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                    Array.Copy(Data, 0, TCPSoc.SendBufer, 6, 6);
                    try
                    {
                        TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                        TCPSoc.ReceiveBufer = new byte[256];
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        // 24 bytes is 12 registers × 2 from register 0: ten channel words, then
                        // the CJC word and the break-flag word.
                        if (TCPSoc.ReceiveBufer[6] == DP.NetID[0] && TCPSoc.ReceiveBufer[7] == FC && TCPSoc.ReceiveBufer[8] == 24)
                        {
                            for (i = 0; i < m_byAITotalCh; i++)
                            {
                                // Channel i's word sits at offsets 9+2i and 10+2i; e.g. channel 9
                                // uses offsets 27 and 28.
                                AI_Value[i,0] = TCPSoc.ReceiveBufer[9 + dP];
                                AI_Value[i,1] = TCPSoc.ReceiveBufer[10 + dP];
                                dP = dP + 2;
                            }
                            // Offsets 29–30 carry register 10 and offsets 31–32 carry register 11.
                            CJC_Value[0] = TCPSoc.ReceiveBufer[29];
                            CJC_Value[1] = TCPSoc.ReceiveBufer[30];
                            BK_Value[0] = TCPSoc.ReceiveBufer[31];
                            BK_Value[1] = TCPSoc.ReceiveBufer[32];
                            ReadERIndex = 0;
                        }
                    }
                    catch
                    {
                        // Only exchanges that threw are counted; a reply with wrong header bytes
                        // leaves the count unchanged.
                        ReadERIndex++;
                    }
                    break;
            }
            // On the 21st consecutive failure the link is marked down, which lets the ConnectToTCP
            // thread reconnect, and the count starts again from 0.
            if (ReadERIndex > 20)
            {
                TCPSoc.bConnected = false;
                ReadERIndex = 0;
            }
        }

        /// <summary>
        /// Enable is offered only while the channel is disabled and Disable only while it is
        /// enabled; both buttons are hidden in the designer.
        /// </summary>
        public void RefreshChEnable(bool bEnable)
        {
            btnChEnable.Enabled = !bEnable;
            btnChDisable.Enabled = bEnable;
        } // public void RefreshChEnable()


        /// <summary>
        /// fOffset is in degrees with one decimal and must lie within the box's -40.9 to 40.9
        /// range, or setting Value throws.
        /// </summary>
        public void RefreshChCJCOffset(float fOffset)
        {
            numChCJCOffset.Value = Convert.ToDecimal(fOffset);
        }//public void RefreshChCJCOffset()

        /// <summary>
        /// Until the configuration read has succeeded, every tick retries it; after that every tick
        /// polls values.
        /// </summary>
        private void timerReqCmd_Tick(object sender, EventArgs e)
        {
            if (TCPSoc.bConnected)
            {
                if (!bFirstReadPar)
                {
                    SendModbusReqCMD(3, 50, 28);
                    // Reset to 1000 ms on every configuration attempt, replacing the designer
                    // default and any poll interval chosen before the first successful read.
                    timerReqCmd.Interval = 1000;
                    // These copies run after every attempt, so before a matching reply they show
                    // whatever DP already holds.
                    for (byte i = 0; i < m_byAITotalCh; i++)
                    {
                        m_byAIChTypeCode[i] = DP.AI_CH_TypeCode[i];
                        szType[i] = m_TypeCodeStringTable[DP.AI_CH_TypeCode[i]];
                    }
                    UpdateDataListView(MainForm.IDX_COLUMN_TYPE, szType);
                    chbxCJCOffsetEnable.Checked = Convert.ToBoolean(DP.AI_CJC_Enable[0]);
                    // The 16-bit offset from BAToInt16 is in tenths of a degree; e.g. 25 shows as
                    // 2.5.
                    numCJCOffset.Value = Convert.ToDecimal(PubFun.BAToInt16(DP.AI_CJC_OFS, 0) / 10.0f);
                    cbxDataFormat.SelectedIndex = DP.AI_MOD_FMT[0];
                    RefreshFilterRejection(DP.AI_ADC_FLT[0]);
                    RefreshWireDetection(DP.AI_BRK_DET[0]);
                }
                else
                {
                    // Reads input registers 0–11: ten channel words, the CJC word and the break
                    // flags.
                    SendModbusReqCMD(4, 0, 12);
                }
            }
            
        }

        /// <summary>
        /// Takes effect at once, but while the configuration read is still pending the next attempt
        /// sets the interval back to 1000.
        /// </summary>
        private void numPollInterval_ValueChanged(object sender, EventArgs e)
        {
            timerReqCmd.Interval = Convert.ToInt32(numPollInterval.Value);
        }

        /// <summary>
        /// Expects at least one channel; e.g. {3} builds " (3, ", drops the trailing ", " and
        /// closes to give "Selected Channel (3)".
        /// </summary>
        public void RefreshChSelectString(int[] i_iSelCh)
        {
            string strText = "Selected Channel";
            string strCh = " (";
            for (int i = 0; i < i_iSelCh.Length; i++)
                strCh += i_iSelCh[i].ToString() + ", ";
            strCh = strCh.Substring(0, strCh.Length - 2);
            strCh += ")";
            gbxSelCh.Text = strText + strCh;
        }

        public void RefreshType(byte byTypeCode)
        {
            // Array.BinarySearch needs m_bySupportTypeCode ascending, which the Load order gives;
            // a code not in the list yields a negative index and leaves the combo unchanged.
            int index = Array.BinarySearch(m_bySupportTypeCode, byTypeCode);
            if (index >= 0)
            {
                cbxTypeCode.SelectedIndex = index;
            }
        }  // public void RefreshType()

        /// <summary>
        /// Acts on the first selected row only, and a click that clears the selection changes
        /// nothing. That row becomes SelectedCH for later writes, and the type, enable state and
        /// offset shown come from cached and DP values, not from a new read.
        /// </summary>
        private void lvChOverview_SelectedIndexChanged(object sender, EventArgs e)
        {
            int[] iSelIdx = new int[1];
            byte[] byvalue = new byte[2];
            for (byte by_LVIdx = 0; by_LVIdx < lvChOverview.Items.Count; by_LVIdx++)
            {
                if (lvChOverview.Items[by_LVIdx].Selected)
                {
                    SelectedCH = by_LVIdx;
                    iSelIdx[0] = by_LVIdx;
                    RefreshChSelectString(iSelIdx);
                    RefreshType(m_byAIChTypeCode[lvChOverview.SelectedIndices[0]]);
                    RefreshChEnable(m_byAIChEnable[by_LVIdx]);
                    // DP keeps the offset high byte first, so the bytes are swapped into low-first
                    // order before BAToInt16, the order used for the global CJC offset too.
                    byvalue[0] = DP.AI_CH_TC_OFS[by_LVIdx, 1];
                    byvalue[1] = DP.AI_CH_TC_OFS[by_LVIdx, 0];
                    RefreshChCJCOffset(PubFun.BAToInt16(byvalue, 0) / 10.0f);
                    break;
                }
            }
        } // private void lvChOverview_SelectedIndexChanged()

        /// <summary>
        /// May be called from any thread: off the UI thread it re-invokes itself synchronously
        /// through Invoke. Null input is ignored, values beyond the row count are skipped, and a
        /// cell is written only when its text differs.
        /// </summary>
        private void DataListView_ThreadUpdate(Int32 idxColumn, string[] strVal)
        {
            if (this.lvChOverview.InvokeRequired)
            {
                DataListViewCallback d = new DataListViewCallback(DataListView_ThreadUpdate);
                this.lvChOverview.Invoke(d, new object[] { idxColumn, strVal });
            }
            else
            {
                if (strVal == null)
                    return;
                for (int iIdx = 0; iIdx < strVal.Length; iIdx++)
                {
                    if (iIdx >= lvChOverview.Items.Count)
                        break;
                    //If the content is not the same，update it again.
                    if (lvChOverview.Items[iIdx].SubItems[idxColumn].Text != strVal[iIdx])
                        lvChOverview.Items[iIdx].SubItems[idxColumn].Text = strVal[iIdx];
                }
            }
        } // private void DataListView_ThreadUpdate()

        private void timerRefreshCJCValue_Tick(object sender, EventArgs e)
        {
        }

        private bool IschbxSetAll
        {
            get { return chbxSetAll.Checked; }
        }

        private bool IsShowHex
        {
            get { return chbxShowHex.Checked; }
        }

        private bool IsEnableCJC
        {
            get { return chbxCJCOffsetEnable.Checked; }
        }

        /// <summary>
        /// Tests one bit counted from the least significant; e.g. GetBit(0x05, 2) is true and
        /// GetBit(0x05, 1) is false.
        /// </summary>
        private static bool GetBit(byte b, int bitNumber)
        {
            return (b & (1 << bitNumber)) != 0;
        }

        /// <summary>
        /// Rebuilds the Type, Value and Status columns from the last received buffers, so the
        /// numbers stay as last read if polling stops, and Value and Status show ***** while
        /// disconnected. The two branches differ only in how the value text is made.
        /// </summary>
        private void RefreshAIValue()
        {
            //Refresh AI Value
            string[] szValue = new string[m_byAITotalCh];
            string[] szChStatus = new string[m_byAITotalCh];
            UInt32[] i_iADValue = new UInt32[m_byAITotalCh]; /* return unsigned 16 bit AD value */
            float[] i_fEngADValue = new float[m_byAITotalCh]; /* return floating point (32 bit) AD value */
            byte[] Temp = new byte[2]; /* temp */

            // The checkbox is read on each refresh, so toggling it switches the value format on
            // the next tick.
            if (IsShowHex)
            {
                for (Int32 i = 0; i < m_byAITotalCh; i++)
                {
                     if (TCPSoc.bConnected)
                     {
                         // Break status is shown only when wire detection is 1, otherwise N/A;
                         // channels 0–7 read bit i of BK_Value[1] and channels 8–9 read bits 0–1
                         // of BK_Value[0].
                         if (DP.AI_BRK_DET[0] == 1)
                         {
                             if (i < 8)
                                 szChStatus[i] = GetBit(BK_Value[1], i) ? "Break" : "Good";
                             else
                                 szChStatus[i] = GetBit(BK_Value[0], (i - 8)) ? "Break" : "Good";
                         }
                         else
                             szChStatus[i] = "N/A";
                     }
                     else
                         szChStatus[i] = "*****";

                    //Refresh the enable of type code to adjust the content of channel status
                    if (i < 8)
                        m_byAIChEnable[i] = GetBit(DP.AI_CH_Enable[1], i);
                    else
                        m_byAIChEnable[i] = GetBit(DP.AI_CH_Enable[0], (i-8));

                    // Joins the two bytes into an unsigned word; e.g. 0x12 and 0x34 give 0x1234,
                    // printed as "0x1234", while 0x00 and 0x7F print as "0x7F" because {0:X} adds
                    // no padding.
                    i_iADValue[i] = Convert.ToUInt32(AI_Value[i, 0] << 8) + AI_Value[i, 1];

                    if (TCPSoc.bConnected)
                        szValue[i] = "0x" + String.Format("{0:X}", i_iADValue[i]);
                    else
                        szValue[i] = "*****";
                }//for (i = 0; i < m_byAITotalCh; i++)

                // The Type column is pushed too, so codes changed by a configuration read or a
                // type write show within a second.
                UpdateDataListView(
                    MainForm.IDX_COLUMN_TYPE,
                    szType);

                this.UpdateDataListView(
                    MainForm.IDX_COLUMN_VALUE,
                    szValue);

                this.UpdateDataListView(
                    MainForm.IDX_COLUMN_CH_STATUS,
                    szChStatus);

            }//if (IsShowHex)
            else//not HexDisplay
            {
                for (Int32 i = 0; i < m_byAITotalCh; i++)
                {
                    if (TCPSoc.bConnected)
                    {
                        if (DP.AI_BRK_DET[0] == 1)
                        {
                            if (i < 8)
                                szChStatus[i] = GetBit(BK_Value[1], i) ? "Break" : "Good";
                            else
                                szChStatus[i] = GetBit(BK_Value[0], (i - 8)) ? "Break" : "Good";
                        }
                        else
                            szChStatus[i] = "N/A";
                    }
                    else
                        szChStatus[i] = "*****";

                    //Refresh the enable of type code to adjust the content of channel status
                    if (i < 8)
                        m_byAIChEnable[i] = GetBit(DP.AI_CH_Enable[1], i);
                    else
                        m_byAIChEnable[i] = GetBit(DP.AI_CH_Enable[0], (i-8));

                    // Builds a low-byte-first pair for BAToInt16, the same order used for the
                    // offsets.
                    Temp[0] = AI_Value[i, 1];
                    Temp[1] = AI_Value[i, 0];
                    // The 16-bit reading is taken as tenths, then scaled by the
                    // ADC_ENG_FORMAT_COEF entry for the channel's type code, so DP.AI_CH_TypeCode
                    // must be a valid index into that table; the result is printed with four
                    // decimals.
                    i_fEngADValue[i] = (float)Convert.ToDecimal(PubFun.BAToInt16(Temp, 0) / 10.0f) * (float)PubFun.ADC_ENG_FORMAT_COEF[DP.AI_CH_TypeCode[i]];

                    if (TCPSoc.bConnected)
                        szValue[i] = i_fEngADValue[i].ToString("0.0000");
                    else
                        szValue[i] = "*****";
                }//for (i = 0; i < m_byAITotalCh; i++)

                UpdateDataListView(
                    MainForm.IDX_COLUMN_TYPE,
                    szType);

                this.UpdateDataListView(
                    MainForm.IDX_COLUMN_VALUE,
                    szValue);

                this.UpdateDataListView(
                    MainForm.IDX_COLUMN_CH_STATUS,
                    szChStatus);
            }//if (IsShowHex)
            // Resizing after every refresh makes a column visible as soon as it first gets text.
            this.AdjustListViewColumns();
        }

        private void timerRefreshAIValue_Tick(object sender, EventArgs e)
        {
            RefreshAIValue();
        }

        /// <summary>
        /// An index past the last item clears the selection, which btnSetDeviceSetting then treats
        /// as keeping DP's value.
        /// </summary>
        public void RefreshFilterRejection(Int32 i_iIdx)
        {
            if (i_iIdx > cbxFilterRejection.Items.Count - 1)
            {
                cbxFilterRejection.SelectedIndex = -1;
                return;
            }
            else
                cbxFilterRejection.SelectedIndex = i_iIdx;
        }

        /// <summary>
        /// Same rule for wire detection: 0 is Disable, 1 is Enable, and anything larger clears the
        /// selection.
        /// </summary>
        public void RefreshWireDetection(Int32 i_iIdx)
        {
            if (i_iIdx > cbxWireDetection.Items.Count - 1)
            {
                cbxWireDetection.SelectedIndex = -1;
                return;
            }
            else
                cbxWireDetection.SelectedIndex = i_iIdx;
        }

        /// <summary>
        /// Polling and value refresh stop while the modal dialog, which gets the same DP and
        /// TCPSoc, is open, and restart once it closes; timerRefreshCNTStatus keeps running.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            timerRefreshAIValue.Enabled = false;
            TCPSoc.DirectConfig = false;
            Diagnostic_NetworkConfig = new NetworkConfig(_ipAddress, DP, TCPSoc);
            Diagnostic_NetworkConfig.Text = "WF-2019 NetworkConfig" + " (" + _ipAddress + ")";
            Diagnostic_NetworkConfig.ShowDialog();
            Diagnostic_NetworkConfig.Dispose();
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            timerRefreshAIValue.Enabled = true;
        }

        /// <summary>
        /// Runs on a worker thread: once a second it calls TCP_connection whenever the link is
        /// marked down, such as after the 21-failure limit in SendModbusReqCMD. Any exception,
        /// including the abort from FormClosed, ends the loop.
        /// </summary>
        private void ConnectToTCP()
        {
            // BeginCriticalRegion tells the host that an abort or unhandled exception here could
            // affect other tasks in the application domain.
            System.Threading.Thread.BeginCriticalRegion();
            while (true)
            {
                try
                {
                    if (!TCPSoc.bConnected)
                    {
                        TCPSoc.TCP_connection(_ipAddress);
                    }
                }
                catch (Exception)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            System.Threading.Thread.EndCriticalRegion();
        }

        private delegate void UICallBack(string myStr, Control ctl);
        /// <summary>
        /// Updates the CJC text box once a second from CJC_Value, whether or not new data has
        /// arrived, and stops at the first exception, including the abort from FormClosed.
        /// </summary>
        private void RefreshCJCValue()
        {
            System.Threading.Thread.BeginCriticalRegion();
            while (true)
            {
                try
                {
                    // Joins high and low bytes and casts to short so values above 0x7FFF turn
                    // negative, then divides by 10; e.g. 0x00,0xFA gives 250, i.e. 25.0 degrees,
                    // and 0xFF,0x9C gives -100, i.e. -10.0.
                    ThreadUI(string.Format("{0:N}", (short)(CJC_Value[0] * 256 + CJC_Value[1]) / 10f), txtCJCTemp);
                }
                catch (Exception)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            System.Threading.Thread.EndCriticalRegion();
        }
        /// <summary>
        /// Sets a control's text from any thread; off the UI thread it calls itself again through
        /// the form's Invoke, which waits for the UI thread to run it.
        /// </summary>
        private void ThreadUI(string Str, Control ctl)
        {
            if (this.InvokeRequired)
            {
                UICallBack d = new UICallBack(ThreadUI);
                this.Invoke(d, Str, ctl);
            }
            else
                ctl.Text = Str;
        }
        /// <summary>
        /// Writes the selected type code to one channel, or with Set All to all ten in one function
        /// 16 request, and updates the local copies only after a reply that echoes the unit id and
        /// function 16.
        /// </summary>
        private void btnSetType_Click(object sender, EventArgs e)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            // The poll timer is paused for the exchange and restarted at the end on every path,
            // which also restarts its interval.
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            Array.Clear(Data, 0, 255);
            if (!IschbxSetAll)
            {
                // A single-channel frame is 9 bytes: unit id, function, start address (2),
                // register count (2), byte count and one register (2).
                TxLength = 9;
                Data[0] = DP.NetID[0];
                Data[1] = 16;//FC
                Data[2] = 0;//StartAddr
                // Register 51 plus the channel, e.g. channel 4 writes register 55, the register
                // the configuration read takes that channel's type from.
                Data[3] = (Byte)(51 + SelectedCH);
                Data[4] = 0;//No. of Registers
                Data[5] = 1;
                Data[6] = 2;//Byte count
                Data[7] = 0;//Data
                // The code goes in the low byte with a zero high byte; cbxTypeCode.SelectedIndex
                // must be valid, which SetComboBox ensures by preselecting item 0.
                Data[8] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
            }
            else
            {
                // A set-all frame is 7 fixed bytes plus 10 registers × 2, i.e. 27, starting at
                // register 51.
                TxLength = 27;
                Data[0] = DP.NetID[0];
                Data[1] = 16;//FC
                Data[2] = 0;//StartAddr
                Data[3] = 51;
                Data[4] = 0;//No. of Registers
                Data[5] = 10;
                Data[6] = 10 * 2;//Byte count
                for (int i = 0; i < m_byAITotalCh; i++)
                {
                    Data[7 + i * 2] = 0;
                    Data[8 + i * 2] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                }
            }

            // Nothing is sent while the link is down, but the timer is still restarted below.
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                // Header bytes 0–4 stay zero and byte 5 carries the frame length, the same 6-byte
                // prefix used on every request.
                Header[0] = 0x00;//Unit ID Hi
                Header[1] = 0x00;//Unit ID Lo
                Header[2] = 0;
                Header[3] = 0;
                Header[4] = 0;
                Header[5] = TxLength;
                Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                // Only the first 6 + TxLength bytes of the shared buffer are written here; Send
                // still transmits the whole array.
                Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    res = 1;
                }
                catch
                {
                    res = 0;
                }
                if (res == 0)
                    PutMeesageToLog("Configuration Error !");
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        // A reply is accepted only if it echoes the unit id and function 16;
                        // anything else is logged and leaves local state unchanged.
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 16)
                        {
                            PutMeesageToLog("Configuration Error !");
                        }
                        else
                        {
                            // szType, DP and m_byAIChTypeCode are all updated so the list, later
                            // row selections and value scaling use the new code.
                            if (!IschbxSetAll)
                            {
                                szType[SelectedCH] = m_TypeCodeStringTable[m_bySupportTypeCode[cbxTypeCode.SelectedIndex]];
                                DP.AI_CH_TypeCode[SelectedCH] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                                m_byAIChTypeCode[SelectedCH] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                            }
                            else
                            {
                                for (int i = 0; i < m_byAITotalCh; i++)
                                {
                                    szType[i] = m_TypeCodeStringTable[m_bySupportTypeCode[cbxTypeCode.SelectedIndex]];
                                    DP.AI_CH_TypeCode[i] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                                    m_byAIChTypeCode[i] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                                }
                            }
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Configuration Error !");
                    }
                    // Every transmitted write is followed by a single-register write of 0x504A to
                    // register 255, even when its own reply was rejected.
                    SendConfirmCMD(255, 0x504A);
                }
            }
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
        }

        /// <summary>
        /// Writes one 16-bit Value to register RefNum with function 16, checks the echo and logs
        /// any failure; it leaves the poll timer alone, which its callers have already paused.
        /// RefNum is a byte, so the high address byte is always 0.
        /// </summary>
        private void SendConfirmCMD(byte RefNum, UInt16 Value)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            Array.Clear(Data, 0, 255);
            TxLength = 9;
            Data[0] = DP.NetID[0];
            Data[1] = 16;//FC
            Data[2] = Convert.ToByte((RefNum >> 8) & 0xff);
            Data[3] = Convert.ToByte(RefNum & 0xff);//StartAddr
            Data[4] = 0;//No. of Registers
            Data[5] = 1;
            Data[6] = 2;//Byte count
            // The value goes out high byte first.
            Data[7] = Convert.ToByte((Value >> 8) & 0xff);//Data
            Data[8] = Convert.ToByte(Value & 0xff);
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
                return;
            }
            Header[0] = 0x00;//Unit ID Hi
            Header[1] = 0x00;//Unit ID Lo
            Header[2] = 0;
            Header[3] = 0;
            Header[4] = 0;
            Header[5] = TxLength;
            Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
            Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);
            try
            {
                TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                res = 1;
            }
            catch
            {
                res = 0;
            }
            if (res == 0)
            {
                PutMeesageToLog("Configuration Error !");
                return;
            }
            TCPSoc.ReceiveBufer = new byte[256];
            try
            {
                TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 16)
                {
                    PutMeesageToLog("Configuration Error !");
                }
            }
            catch
            {
                PutMeesageToLog("Configuration Error !");
            }
        }

        /// <summary>
        /// Same flow as btnSetType for the per-channel offset registers 64–73; on a matching reply
        /// DP.AI_CH_TC_OFS is updated in its high-byte-first order.
        /// </summary>
        private void btnSetChCJCOffset_Click(object sender, EventArgs e)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            // Degrees become tenths; e.g. -12.3 becomes -123, sent as 0xFF and 0x85 in two's
            // complement.
            int iSetOffsetVal = Convert.ToInt32(Convert.ToSingle(numChCJCOffset.Value) * 10);
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            Array.Clear(Data, 0, 255);
            if (!IschbxSetAll)
            {
                TxLength = 9;
                Data[0] = DP.NetID[0];
                Data[1] = 16;//FC
                Data[2] = 0;//StartAddr
                // Register 64 plus the channel, e.g. channel 9 writes register 73.
                Data[3] = (Byte)(64 + SelectedCH);
                Data[4] = 0;//No. of Registers
                Data[5] = 1;
                Data[6] = 2;//Byte count
                Data[7] = Convert.ToByte((iSetOffsetVal >> 8) & 0xff);//Data
                Data[8] = Convert.ToByte(iSetOffsetVal & 0xff);
            }
            else
            {
                // Set All writes the same offset into all ten registers 64–73.
                TxLength = 27;
                Data[0] = DP.NetID[0];
                Data[1] = 16;//FC
                Data[2] = 0;//StartAddr
                Data[3] = 64;
                Data[4] = 0;//No. of Registers
                Data[5] = 10;
                Data[6] = 10 * 2;//Byte count
                for (int i = 0; i < m_byAITotalCh; i++)
                {
                    Data[7 + i * 2] = Convert.ToByte((iSetOffsetVal >> 8) & 0xff);//Data
                    Data[8 + i * 2] = Convert.ToByte(iSetOffsetVal & 0xff);
                }
            }
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//Unit ID Hi
                Header[1] = 0x00;//Unit ID Lo
                Header[2] = 0;
                Header[3] = 0;
                Header[4] = 0;
                Header[5] = TxLength;
                Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    res = 1;
                }
                catch
                {
                    res = 0;
                }
                if (res == 0)
                    PutMeesageToLog(string.Format("Set CJC CH {0} Offset Error !",SelectedCH));
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 16)
                        {
                            PutMeesageToLog(string.Format("Set CJC CH {0} Offset Error !",SelectedCH));
                        }
                        else
                        {
                            if (!IschbxSetAll)
                            {
                                DP.AI_CH_TC_OFS[SelectedCH, 0] = Convert.ToByte((iSetOffsetVal >> 8) & 0xff);
                                DP.AI_CH_TC_OFS[SelectedCH, 1] = Convert.ToByte(iSetOffsetVal & 0xff);
                            }
                            else
                            {
                                for (int i = 0; i < m_byAITotalCh; i++)
                                {
                                    DP.AI_CH_TC_OFS[i, 0] = Convert.ToByte((iSetOffsetVal >> 8) & 0xff);
                                    DP.AI_CH_TC_OFS[i, 1] = Convert.ToByte(iSetOffsetVal & 0xff);
                                }
                            }
                        }
                    }
                    catch
                    {
                        PutMeesageToLog(string.Format("Set CJC CH {0} Offset Error !", SelectedCH));
                    }
                    SendConfirmCMD(255, 0x504A);
                }
            }
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
        }

        /// <summary>
        /// Writes the global CJC enable flag, 0 or 1, to register 62, whose low byte the
        /// configuration read takes as DP.AI_CJC_Enable; DP is not updated here on success.
        /// </summary>
        private void SetCJCEnable(byte by_CJCEnable)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            Array.Clear(Data, 0, 255);
            TxLength = 9;
            Data[0] = DP.NetID[0];
            Data[1] = 16;//FC
            Data[2] = 0;//StartAddr
            Data[3] = 62;
            Data[4] = 0;//No. of Registers
            Data[5] = 1;
            Data[6] = 2;//Byte count
            Data[7] = 0;//Data
            Data[8] = by_CJCEnable;
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//Unit ID Hi
                Header[1] = 0x00;//Unit ID Lo
                Header[2] = 0;
                Header[3] = 0;
                Header[4] = 0;
                Header[5] = TxLength;
                Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    res = 1;
                }
                catch
                {
                    res = 0;
                }
                if (res == 0)
                    PutMeesageToLog("Set CJC enable failure !");
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 16)
                        {
                            PutMeesageToLog("Set CJC enable failure !");
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Set CJC enable failure !");
                    }
                    SendConfirmCMD(255, 0x504A);
                }
            }
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
        }

        /// <summary>
        /// Writes the global CJC offset in tenths to register 63 as a signed 16-bit value, high
        /// byte first; DP.AI_CJC_OFS is not updated here.
        /// </summary>
        private void SetCJCOffset(int SetCJCOffset)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            Array.Clear(Data, 0, 255);
            TxLength = 9;
            Data[0] = DP.NetID[0];
            Data[1] = 16;//FC
            Data[2] = 0;//StartAddr
            Data[3] = 63;
            Data[4] = 0;//No. of Registers
            Data[5] = 1;
            Data[6] = 2;//Byte count
            Data[7] = Convert.ToByte((SetCJCOffset >> 8) & 0xff);//Data
            Data[8] = Convert.ToByte(SetCJCOffset & 0xff);
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//Unit ID Hi
                Header[1] = 0x00;//Unit ID Lo
                Header[2] = 0;
                Header[3] = 0;
                Header[4] = 0;
                Header[5] = TxLength;
                Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    res = 1;
                }
                catch
                {
                    res = 0;
                }
                if (res == 0)
                    PutMeesageToLog("Set CJC offset failure !");
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 16)
                        {
                            PutMeesageToLog("Set CJC offset failure !");
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Set CJC offset failure !");
                    }
                    SendConfirmCMD(255, 0x504A);
                }
            }
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
        }

        /// <summary>
        /// Two separate writes, each followed by its own register-255 write; the offset is sent
        /// even if the enable write failed.
        /// </summary>
        private void CJCSetting(bool bCJCEnable, int iCJCOffset)
        {
            SetCJCEnable(Convert.ToByte(bCJCEnable));
            SetCJCOffset(iCJCOffset);
        }

        private void btnSetCJCOffset_Click(object sender, EventArgs e)
        {
            // Converts the box's degrees to tenths the same way as the per-channel offset, e.g.
            // 2.5 becomes 25.
            int iSetOffsetVal = Convert.ToInt32(Convert.ToSingle(numCJCOffset.Value) * 10);
            CJCSetting(IsEnableCJC, iSetOffsetVal);
        }

        /// <summary>
        /// Writes registers 75–77 in one request: data format is always sent as 0, followed by
        /// filter rejection and wire detection from their combo indexes.
        /// </summary>
        private void btnSetDeviceSetting_Click(object sender, EventArgs e)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            Array.Clear(Data, 0, 255);
            TxLength = 13;
            Data[0] = DP.NetID[0];
            Data[1] = 16;//FC
            Data[2] = 0;//StartAddr
            Data[3] = 75;
            Data[4] = 0;//No. of Registers
            Data[5] = 3;
            Data[6] = 3 * 2;//Byte count
            Data[7] = 0;//Data
            Data[8] = 0;
            Data[9] = 0;
            // With no selection, the value last read from the device is sent back unchanged; 60Hz
            // is index 0 and 50Hz index 1.
            Data[10] = cbxFilterRejection.SelectedIndex < 0 ? DP.AI_ADC_FLT[0] : Convert.ToByte(cbxFilterRejection.SelectedIndex);
            Data[11] = 0;
            Data[12] = cbxWireDetection.SelectedIndex < 0 ? DP.AI_BRK_DET[0] : Convert.ToByte(cbxWireDetection.SelectedIndex);
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//Unit ID Hi
                Header[1] = 0x00;//Unit ID Lo
                Header[2] = 0;
                Header[3] = 0;
                Header[4] = 0;
                Header[5] = TxLength;
                Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    res = 1;
                }
                catch
                {
                    res = 0;
                }
                if (res == 0)
                    PutMeesageToLog("Device Setting Error !");
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 16)
                        {
                            PutMeesageToLog("Device Setting Error !");
                        }
                        else
                        {
                            // DP is updated only after a matching reply, and RefreshAIValue reads
                            // AI_BRK_DET to decide whether break status is shown.
                            DP.AI_MOD_FMT[0] = 0;
                            DP.AI_ADC_FLT[0] = Data[10];
                            DP.AI_BRK_DET[0] = Data[12];
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Device Setting Error !");
                    }
                    SendConfirmCMD(255, 0x504A);
                }
            }
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
        }

        /// <summary>
        /// The title follows bConnected once a second, so a link marked down by the failure counter
        /// shows Disconnect until the reconnect thread succeeds.
        /// </summary>
        private void timerRefreshCNTStatus_Tick(object sender, EventArgs e)
        {
            if (TCPSoc.bConnected)
            {
                this.Text = "WF-2019 Diagnostic" + " (" + _ipAddress + ")" + " - Connect";
            }
            else
            {
                this.Text = "WF-2019 Diagnostic" + " (" + _ipAddress + ")" + " - Disconnect";
            }
        }

        /// <summary>
        /// Appends a timestamped line and selects it so the list scrolls to the newest entry; it
        /// touches controls, so it must run on the UI thread.
        /// </summary>
        private void PutMeesageToLog(string i_szLog)
        {
            lbLog.Items.Add(DateTime.Now.ToString() + " : " + i_szLog);
            lbLog.SelectedIndex = lbLog.Items.Count - 1;
        }

        private void LogClr_Click(object sender, EventArgs e)
        {
            lbLog.Items.Clear();
        }

        /// <summary>
        /// Shows the raw value and lights the three LEDs by range: 0 all black; 1–40 green, yellow,
        /// red; 41–60 black, yellow, red; 61–80 black, black, red; above 80 all black. A higher
        /// number lights fewer LEDs, e.g. 50 lights yellow and red.
        /// </summary>
        private void DisplayRSSI(byte RSSIval)
        {
            txtRSSI.Text = RSSIval.ToString();
            if (RSSIval == 0)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Black];
            }
            else if (RSSIval > 0 && RSSIval <= 40)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Green];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Yellow];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Red];
            }
            else if (RSSIval > 40 && RSSIval <= 60)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Yellow];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Red];
            }
            else if (RSSIval > 60 && RSSIval <= 80)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Red];
            }
            else if (RSSIval > 80)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Black];
            }
        }

        /// <summary>
        /// Reads the single holding register 246 with function 3 and passes its low byte (reply
        /// offset 10) to DisplayRSSI; the high byte at offset 9 is not used.
        /// </summary>
        private void btnGetRSSI_Click(object sender, EventArgs e)
        {
            byte TxLength = 0;
            byte[] Data = new byte[255];
            byte[] Header = new byte[8];
            UInt16 res = 0;
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            Array.Clear(Data, 0, 255);
            TxLength = 6;
            Data[0] = DP.NetID[0];
            Data[1] = 3;//FC
            Data[2] = 0;//StartAddr
            Data[3] = 246;
            Data[4] = 0;//No. of Registers
            Data[5] = 1;
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//Unit ID Hi
                Header[1] = 0x00;//Unit ID Lo
                Header[2] = 0;
                Header[3] = 0;
                Header[4] = 0;
                Header[5] = TxLength;
                Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                Array.Copy(Data, 0, TCPSoc.SendBufer, 6, TxLength);
                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    res = 1;
                }
                catch
                {
                    res = 0;
                }
                if (res == 0)
                {
                    PutMeesageToLog("Configuration Error !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 3)
                        {
                            PutMeesageToLog("Get RSSI Error !");
                        }
                        else
                        {
                            DisplayRSSI(TCPSoc.ReceiveBufer[10]);
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Get RSSI Error !");
                    }
                }
            }
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
        }
    }
}
