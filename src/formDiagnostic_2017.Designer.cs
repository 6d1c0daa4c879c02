namespace WF2KUtility
{
    partial class formDiagnostic_2017
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formDiagnostic_2017));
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lvChOverview = new System.Windows.Forms.ListView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRSSI = new System.Windows.Forms.TextBox();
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
            this.imgLEDList = new System.Windows.Forms.ImageList(this.components);
            this.btnGetRSSI = new System.Windows.Forms.Button();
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
            this.numPollInterval.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.numPollInterval.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numPollInterval.Name = "numPollInterval";
            this.numPollInterval.Size = new System.Drawing.Size(63, 22);
            this.numPollInterval.TabIndex = 6;
            this.numPollInterval.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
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
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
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
            this.gbxCJCOffset.Visible = false;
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
            this.numCJCOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numCJCOffset.Location = new System.Drawing.Point(138, 44);
            this.numCJCOffset.Maximum = new decimal(new int[] {
            409,
            0,
            0,
            65536});
            this.numCJCOffset.Minimum = new decimal(new int[] {
            409,
            0,
            0,
            -2147418112});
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
            this.btnSetDeviceSetting.Location = new System.Drawing.Point(239, 21);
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
            this.cbxWireDetection.Visible = false;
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
            this.labWireDetection.Visible = false;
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
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtRSSI);
            this.groupBox1.Controls.Add(this.labPollInterval);
            this.groupBox1.Controls.Add(this.chbxShowHex);
            this.groupBox1.Controls.Add(this.numPollInterval);
            this.groupBox1.Location = new System.Drawing.Point(336, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(299, 75);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Display Setting";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 20;
            this.label3.Text = "RSSI Value";
            // 
            // txtRSSI
            // 
            this.txtRSSI.Enabled = false;
            this.txtRSSI.Location = new System.Drawing.Point(74, 45);
            this.txtRSSI.Name = "txtRSSI";
            this.txtRSSI.Size = new System.Drawing.Size(63, 22);
            this.txtRSSI.TabIndex = 19;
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
            this.label1.Visible = false;
            // 
            // labChCJCEnable
            // 
            this.labChCJCEnable.AutoSize = true;
            this.labChCJCEnable.Location = new System.Drawing.Point(6, 71);
            this.labChCJCEnable.Name = "labChCJCEnable";
            this.labChCJCEnable.Size = new System.Drawing.Size(56, 12);
            this.labChCJCEnable.TabIndex = 5;
            this.labChCJCEnable.Text = "CJC Offset";
            this.labChCJCEnable.Visible = false;
            // 
            // numChCJCOffset
            // 
            this.numChCJCOffset.DecimalPlaces = 1;
            this.numChCJCOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numChCJCOffset.Location = new System.Drawing.Point(88, 67);
            this.numChCJCOffset.Maximum = new decimal(new int[] {
            409,
            0,
            0,
            65536});
            this.numChCJCOffset.Minimum = new decimal(new int[] {
            409,
            0,
            0,
            -2147418112});
            this.numChCJCOffset.Name = "numChCJCOffset";
            this.numChCJCOffset.Size = new System.Drawing.Size(99, 22);
            this.numChCJCOffset.TabIndex = 6;
            this.numChCJCOffset.Visible = false;
            // 
            // btnSetChCJCOffset
            // 
            this.btnSetChCJCOffset.Location = new System.Drawing.Point(239, 67);
            this.btnSetChCJCOffset.Name = "btnSetChCJCOffset";
            this.btnSetChCJCOffset.Size = new System.Drawing.Size(55, 23);
            this.btnSetChCJCOffset.TabIndex = 7;
            this.btnSetChCJCOffset.Text = "Set";
            this.btnSetChCJCOffset.UseVisualStyleBackColor = true;
            this.btnSetChCJCOffset.Visible = false;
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
            // imgLEDList
            // 
            this.imgLEDList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLEDList.ImageStream")));
            this.imgLEDList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLEDList.Images.SetKeyName(0, "LedB");
            this.imgLEDList.Images.SetKeyName(1, "LedR");
            this.imgLEDList.Images.SetKeyName(2, "LedY");
            this.imgLEDList.Images.SetKeyName(3, "LedG");
            // 
            // btnGetRSSI
            // 
            this.btnGetRSSI.Location = new System.Drawing.Point(239, 45);
            this.btnGetRSSI.Name = "btnGetRSSI";
            this.btnGetRSSI.Size = new System.Drawing.Size(55, 23);
            this.btnGetRSSI.TabIndex = 11;
            this.btnGetRSSI.Text = "Get";
            this.btnGetRSSI.UseVisualStyleBackColor = true;
            this.btnGetRSSI.Click += new System.EventHandler(this.btnGetRSSI_Click);
            // 
            // formDiagnostic_2017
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
            this.Name = "formDiagnostic_2017";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WF-2017";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formDiagnostic_2017_FormClosed);
            this.Load += new System.EventHandler(this.formDiagnostic_2017_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numPollInterval)).EndInit();
            this.panel1.ResumeLayout(false);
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
        private System.Windows.Forms.NumericUpDown numCJCOffset;
        private System.Windows.Forms.CheckBox chbxCJCOffsetEnable;
        private System.Windows.Forms.GroupBox gbxSelCh;
        private System.Windows.Forms.CheckBox chbxSetAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labChCJCEnable;
        private System.Windows.Forms.NumericUpDown numChCJCOffset;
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
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView lvChOverview;
        private System.Windows.Forms.Timer timerConnect;
        private System.Windows.Forms.Timer timerReqCmd;
        private System.Windows.Forms.Timer timerRefreshCNTStatus;
        private System.Windows.Forms.Timer timerRefreshAIValue;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.ListBox lbLog;
        private System.Windows.Forms.Button LogClr;
        private System.Windows.Forms.ImageList imgLEDList;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtRSSI;
        private System.Windows.Forms.Button btnGetRSSI;
    }
}
