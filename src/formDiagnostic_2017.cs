/*
 * Runs a diagnostic window for a 16-channel analog input device over Modbus TCP. A background
 * thread keeps the shared TCPSoc connected. timerReqCmd polls the device and timerRefreshAIValue
 * turns the cached register bytes into list view text. Polling reads the configuration block
 * (function 3, 28 registers from 50) until one reply matches, then reads 17 input registers from 0
 * on each tick. The write routines stop timerReqCmd, send one hand-built function 16 request,
 * check only the echoed unit and function bytes, follow any sent write with a fixed confirm write,
 * and restart the timer. DP holds the settings that reads fill and writes update.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;

namespace WF2KUtility
{
    public partial class formDiagnostic_2017 : Form
    {
        // Private followings  
        private NetworkConfig   Diagnostic_NetworkConfig;
        /// <summary>
        /// Type codes parallel to the cbxTypeCode items. Item n of the combo box maps to
        /// m_bySupportTypeCode[n], which is the code btnSetType_Click writes and RefreshType
        /// searches for.
        /// </summary>
        private byte[]          m_bySupportTypeCode;
        /// <summary>
        /// Indexer from type code to display string; it supplies the combo box items, the Type
        /// column and szType.
        /// </summary>
        private LANNOTRA_TypeCodeString   m_TypeCodeStringTable;
        /// <summary>
        /// Channel count behind the per-channel arrays, the loops and the expected reply byte
        /// counts 2*(16+12)=56 and 2*(16+1)=34. It is static so the field initializers below can
        /// use it to size arrays.
        /// </summary>
        private static byte     m_byAITotalCh = 16;
        private readonly string[]       DataAreaColumnNames = { "Ch", "Type", "Value", "Ch Status" };    // Name of column of data area
        /// <summary>
        /// Becomes true after the first configuration read whose reply passes the check. While it
        /// is false, timerReqCmd_Tick re-reads parameters instead of values. Only the catch on the
        /// function 3 path clears it.
        /// </summary>
        private bool            bFirstReadPar;

        /// <summary>
        /// Created in Load. The refresh code passes a whole column of per-row strings through it,
        /// and DataListView_ThreadUpdate moves the update to the UI thread when needed.
        /// </summary>
        public DataListViewCallback UpdateDataListView;

        /// <summary>
        /// Last known type code per channel; lvChOverview_SelectedIndexChanged hands the selected
        /// channel's code to RefreshType.
        /// </summary>
        private byte[]          m_byAIChTypeCode;
        private bool[]          m_byAIChEnable = new bool[m_byAITotalCh];
        /// <summary>
        /// Raw input register bytes per channel in wire order. [ch,0] is the first (high, in Modbus
        /// byte order) byte and [ch,1] is the second.
        /// </summary>
        private byte[,]         AI_Value;
        /// <summary>
        /// Low byte of the 17th input register from the value poll. 0x01 is treated as
        /// single-ended, with all 16 channels shown as SE. Any other value is treated as
        /// differential, with only channels 0 to 7 usable and 8 to 15 shown as N/A.
        /// </summary>
        private byte            AI_Select_Type;
        /// <summary>
        /// Two bytes, high first, that RefreshCJCValue divides by 10 for display.
        /// </summary>
        private byte[]          CJC_Value;
        private byte[]          BK_Value;
        /// <summary>
        /// Type display strings per channel. They are refreshed from DP on parameter reads and
        /// after a type write whose reply matches.
        /// </summary>
        private string[]        szType = new string[m_byAITotalCh];
        /// <summary>
        /// Values equal the indices given to imgLEDList's images by SetKeyName, so
        /// (int)ImgList.LED_Green selects "LedG".
        /// </summary>
        public enum ImgList : int
        {
            LED_Black   = 0,
            LED_Red     = 1,
            LED_Yellow  = 2,
            LED_Green   = 3
        }

        /// <summary>
        /// Signature ThreadUI uses to re-invoke itself on the UI thread.
        /// </summary>
        delegate void UICallBack(string myStr, Control ctl);
        Thread Thread_CntToTCP; 
        /// <summary>
        /// Row picked in lvChOverview (0 to 15). Per-channel write addresses are offset by it.
        /// </summary>
        private byte            SelectedCH;
        /// <summary>
        /// Count of consecutive value polls that threw; SendModbusReqCMD clears the connection flag
        /// once it passes 20.
        /// </summary>
        private byte            ReadERIndex;
        private string          _ipAddress;
        /// <summary>
        /// Device settings shared with the caller and with NetworkConfig; reads fill it and
        /// successful writes update it.
        /// </summary>
        private DevicePar       DP;
        /// <summary>
        /// Socket wrapper shared with ConnectToTCP's thread; its bConnected flag gates the requests
        /// made here.
        /// </summary>
        private TCPSocket       TCPSoc;
        private PublicFun       PubFun;
        /// <summary>
        /// Three lamp PictureBoxes built in Load and recoloured by DisplayRSSI.
        /// </summary>
        public PictureBox[]     RSSI;
        public formDiagnostic_2017()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the window for one device. The address, device record and socket wrapper stored
        /// here are read by the requests, refreshes and reconnect loop below.
        /// </summary>
        public formDiagnostic_2017(string ip,DevicePar DP,TCPSocket TCPSoc)
        {
            InitializeComponent();

            this._ipAddress = ip;
            this.DP = DP;
            this.TCPSoc = TCPSoc;
        }
        /// <summary>
        /// idxColumn picks the subitem column; strVal[i] is the text for row i.
        /// </summary>
        public delegate void DataListViewCallback(int idxColumn, string[] strVal);
        /// <summary>
        /// ListView.Clear removes items as well as columns, so this must run before rows are added.
        /// With no items, the AdjustListViewColumns call below sets every column but the first to
        /// width 0 until rows exist and the columns are re-fitted.
        /// </summary>
        private static void SetListViewColumns(ref ListView listView, string[] columns)
        {
            listView.Clear();
            for (int i = 0; i < columns.Length; i++)
            {
                ColumnHeader ch = new ColumnHeader();
                ch.Text = columns[i];
                listView.Columns.Add(ch);
            }
            AdjustListViewColumns(ref listView);
        }
        /// <summary>
        /// Replaces all items and then selects the first one if any. BeginUpdate and EndUpdate hold
        /// back repainting while the list changes.
        /// </summary>
        private void SetComboBox(ComboBox cbxToSet, string[] szItem)
        {
            cbxToSet.BeginUpdate();
            cbxToSet.Items.Clear();
            for (int i = 0; i < szItem.Length; i++)
            {
                cbxToSet.Items.Add(szItem[i]);
            }
            if (cbxToSet.Items.Count > 0) cbxToSet.SelectedIndex = 0;
            cbxToSet.EndUpdate();
        }
        /// <summary>
        /// The copy keeps cbxTypeCode items and codes matched index for index, so szType and byCode
        /// must have the same length and order.
        /// </summary>
        public void SetTypeComboBox(string[] szType, byte[] byCode)
        {
            SetComboBox(this.cbxTypeCode, szType);

            // Save support code into an array
            m_bySupportTypeCode = new byte[byCode.Length];
            Array.Copy(byCode, m_bySupportTypeCode, byCode.Length);
        }
        /// <summary>
        /// Column 0 always auto-sizes. Each other column auto-sizes if any row has text in that
        /// subitem, and otherwise collapses to width 0, which hides it. Width -2 is the WinForms
        /// setting that sizes a column to fit its header. Each row must have at least as many
        /// subitems as there are columns, or SubItems[i] throws.
        /// </summary>
        private static void AdjustListViewColumns(ref ListView listView)
        {
            listView.BeginUpdate();
            for (int i = 0; i < listView.Columns.Count; i++)
            {
                if (i == 0)
                {
                    listView.Columns[i].Width = -2;
                    continue;
                }
                bool bColumnIsEmpty = true;
                foreach (ListViewItem lvi in listView.Items)
                {
                    if (lvi.SubItems[i].Text != "")
                    {
                        bColumnIsEmpty = false;
                        listView.Columns[i].Width = -2;
                        break;
                    }
                }
                if (bColumnIsEmpty == true) listView.Columns[i].Width = 0;
            }
            listView.EndUpdate();
        }
        /// <summary>
        /// Public entry point that re-fits lvChOverview after its text changes.
        /// </summary>
        public void AdjustListViewColumns()
        {
            AdjustListViewColumns(ref lvChOverview);
        }
        private void formDiagnostic_2017_Load(object sender, EventArgs e)
        {
            // Load order matters. The arrays, PubFun and the type table are created first, then
            // the list and combo boxes are filled, then UpdateDataListView is bound for the
            // refresh code, and the reconnect thread starts last.
            byte            byIndex = 0;
            byte            bySupportTypeCode = 8;
            string[]        szSupportTypeString;
            byte[]          bySupportTypeCodeTable;
            
            //++++ Initialize some object here ++++//
            // Generate the table of Type String
            m_TypeCodeStringTable = new LANNOTRA_TypeCodeString();
            // Create an array to store each channel type code
            m_byAIChTypeCode = new byte[m_byAITotalCh];
            // Create RSSI image
            RSSI = new PictureBox[4];
            //++++ Initialize some object here ++++//
            
            PubFun = new PublicFun();
            
            // Two raw bytes per channel, one 16-bit input register each.
            AI_Value = new byte[m_byAITotalCh, 2];
            CJC_Value = new byte[2];
            BK_Value = new byte[2];
            
            
            
            // Three lamps sit at x = 146, 176 and 206, all at y = 45 in groupBox1 beside txtRSSI.
            // They start black until DisplayRSSI recolours them.
            for(byte byLopCnt=0; byLopCnt < 3 ;byLopCnt++)
            {
                RSSI[byLopCnt] = new PictureBox();
                RSSI[byLopCnt].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[byLopCnt].Location = new System.Drawing.Point(146 + (30 * byLopCnt) , 45);
                RSSI[byLopCnt].Size = new System.Drawing.Size(24, 24);
                RSSI[byLopCnt].Tag = byLopCnt;
                RSSI[byLopCnt].BringToFront();
                groupBox1.Controls.Add(RSSI[byLopCnt]);
            }
            
            // Initialize type code to each channel
            for (byIndex = 0; byIndex < m_byAITotalCh; byIndex++)
            {
                // Placeholder type for all channels until the first parameter read copies the real
                // codes from DP.
                m_byAIChTypeCode[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_70_V;
            }

            // Initialize the ListView Done;
            SetListViewColumns(ref lvChOverview, DataAreaColumnNames);

            #region Type related
            // Eight supported codes. The order of this table becomes the order of cbxTypeCode and
            // must stay in step with szSupportTypeString.
            bySupportTypeCodeTable = new byte[bySupportTypeCode];
            szSupportTypeString = new string[bySupportTypeCode];

            // Each case fills one slot and continues the loop; byIndex stops at 7, so the default
            // branch is not reached.
            for (byIndex = 0; byIndex < bySupportTypeCode; byIndex++)
            {
                switch (byIndex)
                {
                    case 0:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DFCV_20_MA;
                        continue;
                    case 1:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_70_V;
                        continue;
                    case 2:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_80_V;
                        continue;
                    case 3:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_150_V;
                        continue;
                    case 4:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_300_V;
                        continue;
                    case 5:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_600_V;
                        continue;
                    case 6:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_DF_10_AMP;
                        continue;
                    case 7:
                        bySupportTypeCodeTable[byIndex] = (byte)LANNOTRA_TypeCode.CODE_S_MA_CUR;
                        continue;
                    default:
                        continue;
                }
            }

            // Turns each supported code into its display string, in the same order.
            for (byIndex = 0; byIndex < bySupportTypeCode; byIndex++)
            {
                szSupportTypeString[byIndex] = m_TypeCodeStringTable[bySupportTypeCodeTable[byIndex]];
            }
            SetTypeComboBox(szSupportTypeString, bySupportTypeCodeTable);
            #endregion
            
            // The item index is the value sent to the device: filter 0 = "60Hz", 1 = "50Hz"; wire
            // detection 0 = "Disable", 1 = "Enable". RefreshFilterRejection and
            // RefreshWireDetection rely on the same mapping.
            SetComboBox(this.cbxFilterRejection, new string[] { "60Hz", "50Hz" });
            SetComboBox(this.cbxWireDetection, new string[] { "Disable", "Enable" });

            // Fill em 
            lvChOverview.BeginUpdate();
            // One row per channel. The item text is the channel number, and NUM_DATACOLUMN blank
            // subitems are added so the Type, Value and Ch Status indices exist before they are
            // written. Value and Ch Status show "*****" until data arrives.
            for (byIndex = 0; byIndex < m_byAITotalCh; byIndex++)
            {
                ListViewItem lvi = new ListViewItem(byIndex.ToString());
                for (int j = 0; j < MainForm.NUM_DATACOLUMN; j++)
                {
                    lvi.SubItems.Add("");
                }
                // Type
                lvi.SubItems[MainForm.IDX_COLUMN_TYPE].Text = m_TypeCodeStringTable[m_byAIChTypeCode[byIndex]]; 
                // Value
                lvi.SubItems[MainForm.IDX_COLUMN_VALUE].Text = "*****";
                // Ch Status
                lvi.SubItems[MainForm.IDX_COLUMN_CH_STATUS].Text = "*****";
                lvChOverview.Items.Add(lvi);
            }
            lvChOverview.EndUpdate();

            // Re-fit now that rows exist, so the filled columns get widths again.
            this.AdjustListViewColumns();
            timerConnect.Enabled = true;

            UpdateDataListView = new DataListViewCallback(DataListView_ThreadUpdate);

            // The reconnect loop runs off the UI thread, checking bConnected once a second.
            Thread_CntToTCP = new Thread(new ThreadStart(ConnectToTCP));
            Thread_CntToTCP.Start(); 
        }
        private void timerConnect_Tick(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Stops polling, then tries an orderly shutdown, disconnect and close of the socket. Any
        /// exception along the way still clears bConnected, so later code does not treat the socket
        /// as live.
        /// </summary>
        private void formDiagnostic_2017_FormClosed(object sender, FormClosedEventArgs e)
        {
             timerReqCmd.Enabled = false;

            #region Use TCP_connection Thread
            if (TCPSoc.bConnected)
            {
                try
                {
                    TCPSoc.TcpSocket.Shutdown(SocketShutdown.Both);
                    TCPSoc.TcpSocket.Disconnect(false);
                    TCPSoc.TcpSocket.Close();
                    TCPSoc.bConnected = false;
                }
                catch
                {
                    TCPSoc.bConnected = false;
                }
                
            }
            Thread_CntToTCP.Abort();
            #endregion
        }        
        #region Transmission Payload
        //TID(2)/FID(2)/Length(2)/UID(1)/Fun(1)/Ref_No_H(1)/Ref_No_L(1)/Count_No_H(1)/Count_No_L(1)
        private void SendModbusReqCMD(byte FC,byte RefNum,byte Count)
        {
            // Builds one Modbus TCP read and waits for one reply into a fresh 256-byte buffer. The
            // header has transaction and protocol IDs 0 and length 6 (unit ID plus five PDU
            // bytes), followed by unit = DP.NetID[0], function, start register and count. FC 3
            // parses configuration into DP, FC 4 parses channel values into AI_Value, and any
            // other FC sends nothing.
            byte[]   Header = new byte[6];
            byte[]   Data = new byte[8];
            int Lop1,Lop2;
            Lop1 = 0;
            Lop2 = 0;
            // A new zeroed 255-byte send buffer for each poll, of which this method fills the
            // first 12 bytes. The write handlers later copy their requests into this same buffer.
            TCPSoc.SendBufer = new byte[255];
    
            switch(FC)
            {
                case 3:
                        #region Read Parameter
                        Header[0] = 0x00;//TID
                        Header[1] = 0x00;//TID
                        Header[2] = 0x00;//FID
                        Header[3] = 0x00;//FID
                        Header[4] = 0x00;//length
                        Header[5] = 0x06;//length
                        Data[0] = DP.NetID[0];
                        Data[1] = FC;
                        // RefNum and Count are bytes, so the high byte is always 0: start 50 goes
                        // out as 0x00 0x32.
                        Data[2] = Convert.ToByte((RefNum >> 8) & 0xff);
                        Data[3] = Convert.ToByte(RefNum & 0xff);
                        Data[4] = Convert.ToByte((Count >> 8) & 0xff);
                        Data[5] = Convert.ToByte(Count & 0xff);
                        Array.Copy(Header,0,TCPSoc.SendBufer,0,6);
                        Array.Copy(Data,0,TCPSoc.SendBufer,6,6);
                        
                        try
                        {
                            TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);

                            TCPSoc.ReceiveBufer = new byte[256];
                            TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);

                            // The reply is accepted only if the unit ID and function echo the
                            // request and the byte count is 56 (28 registers × 2). A reply failing
                            // this check changes nothing, so bFirstReadPar stays false and the
                            // next tick repeats the read.
                            if(TCPSoc.ReceiveBufer[6]==DP.NetID[0] && TCPSoc.ReceiveBufer[7]==FC
                                && TCPSoc.ReceiveBufer[8]== 2*(m_byAITotalCh+12))
                            {
                                // Read Channel Enable
                                DP.AI_CH_Enable[0] = TCPSoc.ReceiveBufer[9];
                                // Register 50 arrives at bytes 9 and 10 and is kept whole as the
                                // channel-enable pair.
                                DP.AI_CH_Enable[1] = TCPSoc.ReceiveBufer[10];
                                // Read Channel Type
                                for (Lop1 = 0; Lop1 < m_byAITotalCh; Lop1++)
                                {
                                    DP.AI_CH_TypeCode[Lop1] = TCPSoc.ReceiveBufer[12 + (Lop1 * 2)];
                                }

                                // Bytes 60, 62 and 64 are the low bytes of registers 75, 76 and 77
                                // (0x4B to 0x4D), the same three that btnSetDeviceSetting_Click
                                // writes.
                                DP.AI_MOD_FMT[0] = TCPSoc.ReceiveBufer[60];//AI_MOD_FMT
                                DP.AI_ADC_FLT[0] = TCPSoc.ReceiveBufer[62];//AI_ADC_FLT
                                DP.AI_BRK_DET[0] = TCPSoc.ReceiveBufer[64];//AI_BRK_DET

                                bFirstReadPar = true;
                                
                            }
                            
                        }
                        catch
                        {
                            // A send or receive exception leaves the parameters unread, so the
                            // next tick tries again.
                            bFirstReadPar = false;
                        }
                        #endregion
                        break;
                case 4:
                        #region Read Value
                        Header[0] = 0x00;//TID
                        Header[1] = 0x00;//TID
                        Header[2] = 0x00;//FID
                        Header[3] = 0x00;//FID
                        Header[4] = 0x00;//length
                        Header[5] = 0x06;//length
                        Data[0] = DP.NetID[0];
                        Data[1] = FC;
                        Data[2] = Convert.ToByte((RefNum >> 8) & 0xff);
                        Data[3] = Convert.ToByte(RefNum & 0xff);
                        Data[4] = Convert.ToByte((Count >> 8) & 0xff);
                        Data[5] = Convert.ToByte(Count & 0xff);
                        Array.Copy(Header,0,TCPSoc.SendBufer,0,6);
                        Array.Copy(Data,0,TCPSoc.SendBufer,6,6);
                        
                        try
                        {
                            TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);

                            TCPSoc.ReceiveBufer = new byte[256];
                            TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);

                            // Expected byte count is 34: 16 channel registers plus one mode
                            // register.
                            if(TCPSoc.ReceiveBufer[6]==DP.NetID[0] && TCPSoc.ReceiveBufer[7]==FC
                                && TCPSoc.ReceiveBufer[8]== 2*(m_byAITotalCh+1))
                            {
                                // Lop2 steps two bytes per channel from byte 9: channel 0 takes
                                // bytes 9 and 10, channel 15 takes 39 and 40, and Lop2 ends at 32.
                                for (Lop1 = 0; Lop1 < m_byAITotalCh; Lop1++)
                                {
                                    
                                    AI_Value[Lop1, 0] = TCPSoc.ReceiveBufer[9 + Lop2];
                                    AI_Value[Lop1, 1] = TCPSoc.ReceiveBufer[10 + Lop2];
                                    Lop2 += 2;
                                }

                                // 10 + 32 = byte 42, the low byte of the 17th register, which
                                // holds the channel mode.
                                AI_Select_Type = TCPSoc.ReceiveBufer[10 + Lop2];

                                // A matching reply resets the failure count. A reply that does not
                                // match neither resets nor increments it.
                                ReadERIndex = 0;
                            }   
                        }
                        catch
                        {
                            // Only exceptions count toward a disconnect.
                            ReadERIndex++;
                        }
                        #endregion
                        break;
                    default:
                        break;
            } 
   
            // After 21 consecutive exceptions the link is marked down, and ConnectToTCP's loop
            // reconnects on its next pass.
            if(ReadERIndex>20)
            {
                TCPSoc.bConnected = false;
                ReadERIndex = 0;
            }
        }
        #endregion
        /// <summary>
        /// NumericUpDown.Value throws ArgumentOutOfRangeException outside the control's range of
        /// -40.9 to 40.9; a stored 500 (50.0) would throw.
        /// </summary>
        public void RefreshChCJCOffset(float fOffset)
        {
            numChCJCOffset.Value = Convert.ToDecimal(fOffset);
        }
        private void timerReqCmd_Tick(object sender, EventArgs e)
        {
            #region Refresh the Channel Infomation / AI Value
            // Nothing is requested while disconnected.
            if (TCPSoc.bConnected)
            {
                if (!bFirstReadPar)
                {
                    //Read Correspond Parameters
                    SendModbusReqCMD(0x03, 50,28);
                    // Each parameter-read tick sets the interval back to 1000 ms. Polling then
                    // runs at that rate until numPollInterval's value changes again.
                    timerReqCmd.Interval = 1000;

                    // This copy runs even if the read failed; in that case DP's previous codes are
                    // shown.
                    for (byte Lop1 = 0; Lop1 < m_byAITotalCh; Lop1++)
                    {
                        m_byAIChTypeCode[Lop1] = DP.AI_CH_TypeCode[Lop1];
                        szType[Lop1] = m_TypeCodeStringTable[DP.AI_CH_TypeCode[Lop1]];
                    }
                    
                    #region Update ListView item
                    this.UpdateDataListView(MainForm.IDX_COLUMN_TYPE, szType);
                    #endregion

                    #region Refresh the CJC Info.
                    // These show whatever DP already holds, since the read above does not fill
                    // AI_CJC_Enable or AI_CJC_OFS. The offset is in tenths, so 25 shows as 2.5.
                    chbxCJCOffsetEnable.Checked = Convert.ToBoolean(DP.AI_CJC_Enable[0]);
                    numCJCOffset.Value = Convert.ToDecimal(PubFun.BAToInt16(DP.AI_CJC_OFS, 0) / 10.0f);
                    #endregion

                    #region Refresh the Device Setting Info.
                    // A value past the end of the item list clears the selection.
                    RefreshFilterRejection(DP.AI_ADC_FLT[0]);
                    RefreshWireDetection(DP.AI_BRK_DET[0]);
                    #endregion
                }
                else
                {
                    #region Read Parameter
                    // Reads 17 input registers from 0: one per channel plus the mode register.
                    SendModbusReqCMD(0x04, 0, 17);
                    #endregion
                }

            }
            #endregion
        }
        private void numPollInterval_ValueChanged(object sender, EventArgs e)
        {
            // The control limits the interval to 100–5000 ms.
            timerReqCmd.Interval = Convert.ToInt32(numPollInterval.Value);
        }
        /// <summary>
        /// Puts the channel list in the group title. {3} builds " (3, ", the trailing ", " is cut,
        /// and ")" is added, giving "Selected Channel (3)". An empty array leaves only ")" after
        /// the title.
        /// </summary>
        public void RefreshChSelectString(int[] i_iSelCh)
        {     
            string tmpStr = "Selected Channel";
            string chanStr = " (";
            for (int i = 0; i < i_iSelCh.Length; i++)
            {
                chanStr = chanStr + i_iSelCh[i].ToString() + ", ";
            }
            chanStr = chanStr.Substring(0, chanStr.Length - 2);
            chanStr += ")";
            gbxSelCh.Text = tmpStr + chanStr;
        }
        /// <summary>
        /// Selects the combo box item whose code matches. Array.BinarySearch expects
        /// m_bySupportTypeCode in ascending order; a negative result leaves the selection as it
        /// was.
        /// </summary>
        public void RefreshType(byte byTypeCode)
        {
            int i = Array.BinarySearch(m_bySupportTypeCode, byTypeCode);
            if(i>= 0)
            {
                cbxTypeCode.SelectedIndex = i;
            }
        }
        private void lvChOverview_SelectedIndexChanged(object sender, EventArgs e)
        {
            int[] SelCh = new int[1];

            byte[] btmp = new byte[2];

            // Only the first selected row is used. When the selection is cleared, no row matches
            // and nothing is refreshed.
            for (byte Lop1 = 0; Lop1 < lvChOverview.Items.Count; Lop1++)
            {
                if (lvChOverview.Items[Lop1].Selected == true)
                {
                    SelectedCH = Lop1;
                    SelCh[0] = Lop1;
                    RefreshChSelectString(SelCh);
                    // In this single-selection use, SelectedIndices[0] is the same row as Lop1.
                    RefreshType(m_byAIChTypeCode[lvChOverview.SelectedIndices[0]]);
                    // DP keeps the high byte at [ch,0]. The pair goes low-first into btmp for
                    // BAToInt16, the same order RefreshAIValue uses, and the result is divided by
                    // 10.
                    btmp[0] = DP.AI_CH_TC_OFS[Lop1,1];
                    btmp[1] = DP.AI_CH_TC_OFS[Lop1,0];
                    RefreshChCJCOffset(PubFun.BAToInt16(btmp,0) / 10.0f);
                    break;
                }
            }
        }
        /// <summary>
        /// May be called from any thread. Off the UI thread it re-invokes itself through Invoke and
        /// returns, so the list is only touched on the UI thread.
        /// </summary>
        private void DataListView_ThreadUpdate(int idxColumn, string[] strVal)
        {
            int i;

            if (lvChOverview.InvokeRequired)
            {
                lvChOverview.Invoke(new DataListViewCallback(DataListView_ThreadUpdate), idxColumn, strVal);
                return;
            }

            // A null column is ignored. Entries beyond the row count are skipped, and rows beyond
            // the array keep their text.
            if (strVal == null)
                return;

            for (i = 0; i < strVal.Length; i++)
            {
                if (i >= lvChOverview.Items.Count)
                    break;
                // Only changed text is written, so unchanged cells are not redrawn on every
                // refresh.
                if (lvChOverview.Items[i].SubItems[idxColumn].Text != strVal[i])
                    lvChOverview.Items[i].SubItems[idxColumn].Text = strVal[i];
            }
        }
        private void timerRefreshCJCValue_Tick(object sender, EventArgs e)
        {
        }
        private bool IschbxSetAll
        {
            get
            {
                return chbxSetAll.Checked;
            }
        }
        private bool IsShowHex
        {
            get
            {
                // Read on each refresh, so toggling the check box takes effect at the next
                // timerRefreshAIValue tick.
                return chbxShowHex.Checked;
            }
        }
        private bool IsEnableCJC
        {
            get
            {
                return chbxCJCOffsetEnable.Checked;
            }
        }
        #region Public Method

        private static bool GetBit(byte b, int bitNumber)
        {
            return ((b & (1 << bitNumber)) != 0);
        }
        #endregion

        /// <summary>
        /// Rebuilds the Type, Value and Ch Status columns for all rows from AI_Value, szType and
        /// AI_Select_Type, in hex or in engineering units according to chbxShowHex, then re-fits
        /// the columns. It works only on cached data; timerReqCmd_Tick does the network reads.
        /// </summary>
        private void RefreshAIValue()
        {
            string[] Value = new string[m_byAITotalCh];
            string[] ChStatus = new string[m_byAITotalCh];
            uint[] temp = new uint[m_byAITotalCh];
            float[] tempFloat = new float[m_byAITotalCh];
            byte[] temp4Float = new byte[2];
            string[] szTypeTmp = new string[m_byAITotalCh];

            if (IsShowHex)
            {
                for (int i = 0; i < m_byAITotalCh; i++)
                {
                    if (TCPSoc.bConnected)
                    {
                        // In single-ended mode all 16 rows are live (SE). Otherwise rows 0 to 7
                        // are DF, and rows 8 to 15 show N/A in the Type and Status columns.
                        if (AI_Select_Type == 0x01)
                        {
                            ChStatus[i] = "SE";
                            szTypeTmp[i] = szType[i];
                        }
                        else
                        {
                            if (i <= 7)
                            {
                                ChStatus[i] = "DF";
                                szTypeTmp[i] = szType[i];
                            }
                            else
                            {
                                ChStatus[i] = "N/A";
                                szTypeTmp[i] = "N/A";
                            }                      
                        }
                    }
                    else
                    {
                        // While disconnected, the row's Type entry is left unset and its status
                        // shows "*****".
                        ChStatus[i] = "*****";
                    }
                    // Rebuilds the register value high byte first: bytes 0x01, 0x2C give 300,
                    // which shows as "0x12C".
                    temp[i] = Convert.ToUInt32((AI_Value[i, 0] << 8) + AI_Value[i, 1]);
                    if (TCPSoc.bConnected)
                    {
                        if (AI_Select_Type == 0x01)
                        {
                            Value[i] = "0x" + String.Format("{0:X}", temp[i]);
                        }
                        else
                        {
                            if (i <= 7)
                                Value[i] = "0x" + String.Format("{0:X}", temp[i]);
                            else
                                Value[i] = "N/A";  
                        }
                    }
                    else
                        Value[i] = "*****"; 
                }
                #region Update the ListView
                UpdateDataListView(MainForm.IDX_COLUMN_TYPE, szTypeTmp);
                UpdateDataListView(MainForm.IDX_COLUMN_VALUE, Value);
                UpdateDataListView(MainForm.IDX_COLUMN_CH_STATUS, ChStatus);
                #endregion
            }
            else
            {
                for (int i = 0; i < m_byAITotalCh; i++)
                {
                    if (TCPSoc.bConnected)
                    {
                        if (AI_Select_Type == 0x01)
                        {
                            ChStatus[i] = "SE";
                            szTypeTmp[i] = szType[i];
                        }
                        else
                        {
                            if (i <= 7)
                            {
                                ChStatus[i] = "DF";
                                szTypeTmp[i] = szType[i];
                            }
                            else
                            {
                                ChStatus[i] = "N/A";
                                szTypeTmp[i] = "N/A";
                            }                           
                        }
                    }
                    else
                    {
                        ChStatus[i] = "*****";
                    }

                    // The bytes go low-first into temp4Float. The two current types rebuild an
                    // unsigned value, (high << 8) + low, from 0 to 65535; the other types go
                    // through PubFun.BAToInt16.
                    temp4Float[0] = AI_Value[i, 1];
                    temp4Float[1] = AI_Value[i, 0];

                    // Scaled values are raw / 10 × the coefficient indexed by type code. The 20 mA
                    // type then adds 4.0: raw 100 gives 10.0 × coefficient + 4.0. The other
                    // current type has no offset.
                    if ((DP.AI_CH_TypeCode[i] == (byte)LANNOTRA_TypeCode.CODE_DFCV_20_MA) || (DP.AI_CH_TypeCode[i] == (byte)LANNOTRA_TypeCode.CODE_S_MA_CUR))
                    {
                        if (DP.AI_CH_TypeCode[i] == (byte)LANNOTRA_TypeCode.CODE_DFCV_20_MA)
                            tempFloat[i] = (((temp4Float[1] << 8) + temp4Float[0]) / 10.0f) * (float)PubFun.ADC_ENG_FORMAT_COEF[DP.AI_CH_TypeCode[i]] + 4.0f;
                        else
                            tempFloat[i] = (((temp4Float[1] << 8) + temp4Float[0]) / 10.0f) * (float)PubFun.ADC_ENG_FORMAT_COEF[DP.AI_CH_TypeCode[i]];
                    }
                    else
                    {
                        tempFloat[i] = (float)Convert.ToDecimal(PubFun.BAToInt16(temp4Float, 0) / 10.0f) * (float)PubFun.ADC_ENG_FORMAT_COEF[DP.AI_CH_TypeCode[i]];
                    }
                        

                    if (TCPSoc.bConnected)
                    {
                        // Four decimals: 14.0 shows as "14.0000".
                        if (AI_Select_Type == 0x01)
                            Value[i] = tempFloat[i].ToString("0.0000");
                        else
                        {
                            if (i <= 7)
                                Value[i] = tempFloat[i].ToString("0.0000");
                            else
                                Value[i] = "N/A";
                        }
                    }
                    else
                        Value[i] = "*****"; 
                }
                #region Update the ListView
                UpdateDataListView(MainForm.IDX_COLUMN_TYPE, szTypeTmp);
                UpdateDataListView(MainForm.IDX_COLUMN_VALUE, Value);
                UpdateDataListView(MainForm.IDX_COLUMN_CH_STATUS, ChStatus);
                #endregion
            }

            // Re-fit in case a column went from empty to filled or back.
            AdjustListViewColumns();
        }
        private void timerRefreshAIValue_Tick(object sender, EventArgs e)
        {
            RefreshAIValue();
        }
        /// <summary>
        /// Indices past the last item clear the selection (-1), and btnSetDeviceSetting_Click then
        /// falls back to the value in DP. The DP bytes passed in are 0–255, so the index is never
        /// negative.
        /// </summary>
        public void RefreshFilterRejection(int i_iIdx)
        {
            if (i_iIdx > (cbxFilterRejection.Items.Count - 1))
            {
                cbxFilterRejection.SelectedIndex = -1;
            }
            else
            {
                cbxFilterRejection.SelectedIndex = i_iIdx;
            }
        }
        /// <summary>
        /// Same rule as RefreshFilterRejection, applied to the wire detection list.
        /// </summary>
        public void RefreshWireDetection(int i_iIdx)
        {
            if (i_iIdx > (cbxWireDetection.Items.Count - 1))
            {
                cbxWireDetection.SelectedIndex = -1;
            }
            else
            {
                cbxWireDetection.SelectedIndex = i_iIdx;
            }
        }
        /// <summary>
        /// Pauses polling and value refresh while the modal NetworkConfig dialog uses the same DP
        /// and TCPSoc, then resumes both.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            #region Stop the Input Module's Infomation
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            timerRefreshAIValue.Enabled = false;
            #endregion

            #region Network Configuration
            TCPSoc.DirectConfig = false;
            Diagnostic_NetworkConfig = new NetworkConfig(_ipAddress,DP,TCPSoc);
            Diagnostic_NetworkConfig.Text = "WF-2017 NetworkConfig ("+ _ipAddress + ")";
            // ShowDialog blocks until the dialog closes, so polling stays off for the whole
            // session; Dispose releases the dialog afterwards.
            Diagnostic_NetworkConfig.ShowDialog();
            Diagnostic_NetworkConfig.Dispose();
            #endregion

            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            timerRefreshAIValue.Enabled = true;
            #endregion
        }
        
        #region Use Thread for TCP_Connect
        /// <summary>
        /// Reconnect loop: about once a second it calls TCP_connection if bConnected is false.
        /// </summary>
        private void ConnectToTCP()
        {
            Thread.BeginCriticalRegion();

            while (true)
            {
                try{
                    if (!TCPSoc.bConnected)
                    {
                        TCPSoc.TCP_connection(_ipAddress);
                    }
                }
                catch(Exception)
                {
                    // Any exception ends the loop and the thread, after which this loop does not
                    // reconnect again.
                    break;
                }
                Thread.Sleep(1000);
            }
            Thread.EndCriticalRegion();
        }
        /// <summary>
        /// Once a second, formats the two CJC bytes (high first) in tenths into txtCJCTemp through
        /// ThreadUI; an exception ends the loop.
        /// </summary>
        private void RefreshCJCValue()
        {
            Thread.BeginCriticalRegion();
            while (true)
            {
                try
                {
                    // 0x00 0xFA gives 250 / 10 = 25, shown with the N format as "25.00".
                    ThreadUI(string.Format("{0:N}", ((CJC_Value[0] << 8) + CJC_Value[1]) / 10.0f), txtCJCTemp);
                }
                catch(Exception)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            Thread.EndCriticalRegion();
        }
        /// <summary>
        /// Sets a control's text, re-invoking itself on the form's thread when called from another
        /// thread.
        /// </summary>
        private void ThreadUI(string Str, Control ctl)
        {
            if (this.InvokeRequired)
            {
                UICallBack back = ThreadUI;
                this.Invoke(back, Str, ctl);
            }
            else
            {
                ctl.Text = Str;
            }
        }
        #endregion

        #region Set Type
        /// <summary>
        /// Writes the chosen type to the selected channel, or to all channels when Set All is
        /// checked. Mode rules are checked first: single-ended mode refuses the current types, and
        /// differential mode refuses channels above 7. Rejected requests log a message and restart
        /// polling without sending.
        /// </summary>
        private void btnSetType_Click(object sender, EventArgs e)
        {
            byte    Length = 0;
            byte[]  Data = new byte[255];
            byte[]  Header = new byte[8];
            ushort  uResult = 0;
            
            #region Stop the Input Module's Infomation

            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            #endregion

            #region Payload Clear
            Array.Clear(Data,0,255);
            #endregion
            
            if (IschbxSetAll == false)
            {
                // Nine bytes follow the length field: unit, function, address (2), quantity (2),
                // byte count, and one 16-bit value.
                Length = 9;

                Data[0] = DP.NetID[0];
                Data[1] = 0x10;
                Data[2] = 0x00;
                // Type registers start at 0x33 (51), the same block the parameter read parses;
                // channel 5 writes 0x38.
                Data[3] = (byte)(0x33 + SelectedCH);
                Data[4] = 0x00;
                Data[5] = 0x01;
                Data[6] = 0x02;
                Data[7] = 0x00;
                Data[8] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];

                if (AI_Select_Type == 0x01)
                {
                    if ((m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_10_AMP) ||
                        (m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_DFCV_20_MA) ||
                        (m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_DF_10_AMP) ||
                        (m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_S_MA_CUR))
                    {
                        PutMeesageToLog("In Single-Ended mode, it doesn't support the current measurement!");
                        // Start alone re-enables the timer, since Timer.Start sets Enabled.
                        timerReqCmd.Start(); return;
                    }
                }
                else
                {
                    if (SelectedCH > 7)
                    {
                        PutMeesageToLog("In Differential mode, this channel doesn't support !");
                        timerReqCmd.Start(); return;
                    }
                }
            }
            else
            {
                // Set All writes 16 registers (32 data bytes) from 0x33, so 7 + 32 = 39 bytes
                // follow the length field.
                Length = 39;

                Data[0] = DP.NetID[0];
                Data[1] = 0x10;
                Data[2] = 0x00;
                Data[3] = 0x33;
                Data[4] = 0x00;
                Data[5] = 16;
                Data[6] = 32;

                if (AI_Select_Type == 0x01)
                {
                    if ((m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_10_AMP) ||
                        (m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_DFCV_20_MA) ||
                        (m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_DF_10_AMP) ||
                        (m_bySupportTypeCode[cbxTypeCode.SelectedIndex] == (byte)LANNOTRA_TypeCode.CODE_S_MA_CUR))
                    {
                        PutMeesageToLog("In Single-Ended mode, it doesn't support the current measurement!");
                        timerReqCmd.Start(); return;
                    }
                    for (int i = 0; i < m_byAITotalCh; i++)
                    {
                        Data[7+(i*2)] = 0x00;
                        Data[8+(i*2)] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                    }
                }
                else
                {
                    // In differential mode, channels 8 to 15 are rewritten with their current DP
                    // codes, so only channels 0 to 7 change.
                    for (int i = 0; i < m_byAITotalCh; i++)
                    {
                        if (i < (m_byAITotalCh / 2))
                        {
                            Data[7 + (i * 2)] = 0x00;
                            Data[8 + (i * 2)] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                        }
                        else
                        {
                            Data[7 + (i * 2)] = 0x00;
                            Data[8 + (i * 2)] = DP.AI_CH_TypeCode[i];
                        }
                    }
                }
            }

            if (!TCPSoc.bConnected)
            {
                // Nothing is sent, but polling is still restarted below.
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//transaction
                Header[1] = 0x00;//transaction
                Header[2] = 0x00;//free
                Header[3] = 0x00;//free
                Header[4] = 0x00;//length
                Header[5] = Length;//length
                // Copies into the existing TCPSoc.SendBufer; only the first 6 + Length bytes are
                // overwritten.
                System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

                try
                {
                     TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                     uResult = 1;
                }
                catch
                {
                    uResult = 0;
                }

                if (uResult== 0)
                {
                    PutMeesageToLog("Configuration Error !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                       TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                       // Success is judged only by the echoed unit ID and function 0x10. On
                       // success, szType, DP and m_byAIChTypeCode change for the same channels the
                       // request covered.
                       if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x10)
                        {
                            PutMeesageToLog("Configuration Error !");
                        }
                        else if (!IschbxSetAll)
                        {
                            szType[SelectedCH] = m_TypeCodeStringTable[m_bySupportTypeCode[cbxTypeCode.SelectedIndex]];
                            DP.AI_CH_TypeCode[SelectedCH] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];

                            m_byAIChTypeCode[SelectedCH] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                        }
                        else
                        {
                            if (AI_Select_Type == 0x01)
                            {
                                for (int i = 0; i < m_byAITotalCh; i++)
                                {
                                    szType[i] = m_TypeCodeStringTable[m_bySupportTypeCode[cbxTypeCode.SelectedIndex]];
                                    DP.AI_CH_TypeCode[i] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];

                                    m_byAIChTypeCode[i] = m_bySupportTypeCode[cbxTypeCode.SelectedIndex];
                                }
                            }
                            else
                            {
                                for (int i = 0; i < (m_byAITotalCh / 2); i++)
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

                    // The confirm write follows whenever the send itself succeeded, even if the
                    // reply check failed.
                    SendConfirmCMD(0xFF, 0x504A);
                }
            }

            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;

            #endregion
        }
        #endregion

        #region Sent Confirmation CMD
        private void SendConfirmCMD(byte RefNum,ushort Value)
        {
            // Writes one register: address RefNum, whose high byte is 0 since it is a byte, with
            // Value split high then low. Callers pass 0xFF and 0x504A. Failures are logged and not
            // returned.
            byte      Length = 0;
            byte[]   Data = new byte[255];
            byte[]    Header = new byte[8];
            ushort      uResult = 0;
          
            #region Payload Clear
            Array.Clear(Data, 0, 255);
            #endregion
            Length = 9;
            Data[0] = DP.NetID[0];
            Data[1] = 0x10;
            Data[2] = Convert.ToByte((RefNum >> 8) & 0xff);
            Data[3] = Convert.ToByte(RefNum & 0xff);  
            Data[4] = 0x00;
            Data[5] = 0x01;
            Data[6] = 0x02;
            Data[7] = Convert.ToByte((Value >> 8) & 0xff);
            Data[8] = Convert.ToByte(Value & 0xff); 
            
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !"); return;
            }

            Header[0] = 0x00;//transaction
            Header[1] = 0x00;//transaction
            Header[2] = 0x00;//free
            Header[3] = 0x00;//free
            Header[4] = 0x00;//length
            Header[5] = Length;//length
            System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
            System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

            try
            {
                TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                uResult = 1;
            }
            catch
            {
                uResult = 0;
            }

            if (uResult == 0)
            {
                PutMeesageToLog("Configuration Error !");
                return;
            }
            
            TCPSoc.ReceiveBufer = new byte[256];

            try
            {
                TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x10)
                {
                    PutMeesageToLog("Configuration Error !");
                }
            }
            catch
            {
                PutMeesageToLog("Configuration Error !"); 
            }    
        }
        #endregion
        #region Set Ch CJC Offset
        private void btnSetChCJCOffset_Click(object sender, EventArgs e)
        {
            byte    Length = 0;
            byte[]  Data = new byte[255];
            byte[]  Header = new byte[8];
            ushort  uResult = 0;
            // Tenths of a degree as an integer; Convert.ToInt32 rounds to the nearest value, so
            // -2.5 becomes -25.
            int     iCJCOffset = Convert.ToInt32(Convert.ToSingle(numChCJCOffset.Value) * 10.0f);

            #region Stop the Input Module's Infomation

            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            #endregion

            #region Payload Clear
            Array.Clear(Data, 0, 255);
            #endregion

            if (IschbxSetAll == false)
            {
                Length = 9;
                Data[0] = DP.NetID[0];
                Data[1] = 0x10;
                Data[2] = 0x00;
                // Per-channel offset registers start at 0x40 (64); channel 3 writes 0x43.
                Data[3] = (byte)(0x40 + SelectedCH);
                Data[4] = 0x00;
                Data[5] = 0x01;
                Data[6] = 0x02;
                // Negative offsets are sent in two's complement: -25 becomes 0xFF, 0xE7.
                Data[7] = Convert.ToByte((iCJCOffset >> 8) & 0xff);
                Data[8] = Convert.ToByte(iCJCOffset & 0xff); 
            }
            else
            {
                // Set All writes 10 registers (20 bytes) from 0x40, covering channels 0 to 9, so 7
                // + 20 = 27 bytes follow the length field.
                Length = 27;
                Data[0] = DP.NetID[0];
                Data[1] = 0x10;
                Data[2] = 0x00;
                Data[3] = 0x40;
                Data[4] = 0x00;
                Data[5] = 10;
                Data[6] = 20;

                for (int i = 0; i < 10; i++)
                {

                    Data[7 + (i * 2)] = Convert.ToByte((iCJCOffset >> 8) & 0xff);
                    Data[8 + (i * 2)] = Convert.ToByte(iCJCOffset & 0xff);
                }
            }

            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//transaction
                Header[1] = 0x00;//transaction
                Header[2] = 0x00;//free
                Header[3] = 0x00;//free
                Header[4] = 0x00;//length
                Header[5] = Length;//length
                System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    uResult = 1;
                }
                catch
                {
                    uResult = 0;
                }

                if (uResult == 0)
                {
                    PutMeesageToLog("Set CJC CH "+ SelectedCH +" Offset Error !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x10)
                        { 
                            PutMeesageToLog("Set CJC CH " + SelectedCH + " Offset Error !");
                        }
                        else if (!IschbxSetAll)
                        {
                            // Stored high byte first at [ch,0]; lvChOverview_SelectedIndexChanged
                            // reverses this order when reading it back.
                            DP.AI_CH_TC_OFS[SelectedCH,0] = Convert.ToByte((iCJCOffset >> 8) & 0xff);
                            DP.AI_CH_TC_OFS[SelectedCH,1] = Convert.ToByte(iCJCOffset & 0xff);
                        }
                        else
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                DP.AI_CH_TC_OFS[i,0] = Convert.ToByte((iCJCOffset >> 8) & 0xff);
                                DP.AI_CH_TC_OFS[i,1] = Convert.ToByte(iCJCOffset & 0xff);
                            }
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Set CJC CH " + SelectedCH + " Offset Error !"); 
                    }

                    SendConfirmCMD(0xFF, 0x504A);
                }
            }

            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            #endregion

        }
        #endregion
        #region Set CJC
        /// <summary>
        /// Writes the CJC enable flag (0 or 1) to register 0x3E with the same stop, send, check,
        /// confirm and restart steps as the other writes.
        /// </summary>
        private void SetCJCEnable(byte by_CJCEnable)
        {
            byte    Length = 0;
            byte[]  Data = new byte[255];
            byte[]  Header = new byte[8];
            ushort  uResult = 0;

            #region Stop the Input Module's Infomation
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            #endregion


            #region Payload Clear
            Array.Clear(Data, 0, 255);
            #endregion

            Length = 9;
            Data[0] = DP.NetID[0];
            Data[1] = 0x10;
            Data[2] = 0x00;
            Data[3] = 0x3E;
            Data[4] = 0x00;
            Data[5] = 0x01;
            Data[6] = 0x02;
            Data[7] = 0x00;
            Data[8] = by_CJCEnable;

            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//transaction
                Header[1] = 0x00;//transaction
                Header[2] = 0x00;//free
                Header[3] = 0x00;//free
                Header[4] = 0x00;//length
                Header[5] = Length;//length
                System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    uResult = 1;
                }
                catch
                {
                    uResult = 0;
                }

                if (uResult == 0)
                {
                    PutMeesageToLog("Set CJC enable failure !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x10)
                        {
                            PutMeesageToLog("Set CJC enable failure !");
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Set CJC enable failure !");
                    }

                    SendConfirmCMD(0xFF, 0x504A);
                }
            }

            
            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            #endregion
        }
        /// <summary>
        /// Writes the CJC offset, in tenths, to register 0x3F as a 16-bit two's-complement value;
        /// for example, 1.5 arrives as 15 and is sent as 0x00 0x0F.
        /// </summary>
        private void SetCJCOffset(int SetCJCOffset)
        {
            byte    Length = 0;
            byte[]  Data = new byte[255];
            byte[]  Header = new byte[8];
            ushort   uResult = 0;

            #region Stop the Input Module's Infomation
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;            
            #endregion

            #region Payload Clear
            Array.Clear(Data, 0, 255);
            #endregion

            Length = 9;
            Data[0] = DP.NetID[0];
            Data[1] = 0x10;
            Data[2] = 0x00;
            Data[3] = 0x3F;
            Data[4] = 0x00;
            Data[5] = 0x01;
            Data[6] = 0x02;
            Data[7] = Convert.ToByte((SetCJCOffset >> 8) & 0xff);
            Data[8] = Convert.ToByte(SetCJCOffset & 0xff);


            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//transaction
                Header[1] = 0x00;//transaction
                Header[2] = 0x00;//free
                Header[3] = 0x00;//free
                Header[4] = 0x00;//length
                Header[5] = Length;//length
                System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    uResult = 1;
                }
                catch
                {
                    uResult = 0;
                }

                if (uResult == 0)
                {
                    PutMeesageToLog("Set CJC offset failure !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x10)
                        {
                            PutMeesageToLog("Set CJC offset failure !");
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Set CJC offset failure !");
                    }
                    
                    SendConfirmCMD(0xFF, 0x504A);
                }
            }

            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            #endregion
        }
        private void CJCSetting(bool bCJCEnable, int iCJCOffset)
        {
            // Two separate writes, each stopping and restarting polling and each followed by its
            // own confirm write. A failure in the first does not stop the second.
            SetCJCEnable(Convert.ToByte(bCJCEnable));
            SetCJCOffset(iCJCOffset);
        }
        private void btnSetCJCOffset_Click(object sender, EventArgs e)
        {
            // The control's range of ±40.9 gives ±409, which fits in the 16-bit register.
            int iCJCOffset = Convert.ToInt32(Convert.ToSingle(numCJCOffset.Value) * 10.0f);
            CJCSetting(IsEnableCJC, iCJCOffset);
        }
        #endregion
        
        /// <summary>
        /// Writes the three registers from 0x4B: format (always 0), filter rejection, and wire
        /// detection.
        /// </summary>
        private void btnSetDeviceSetting_Click(object sender, EventArgs e)
        {
            byte    Length = 0;
            byte[]  Data = new byte[255];
            byte[]  Header = new byte[8];
            ushort  uResult = 0;

            #region Stop the Input Module's Infomation
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            #endregion

            #region Payload Clear
            Array.Clear(Data, 0, 255);
            #endregion

            // 7 header-of-PDU bytes + 6 data bytes = 13.
            Length = 13;
            Data[0] = DP.NetID[0];
            Data[1] = 0x10;
            Data[2] = 0x00;
            Data[3] = 0x4B;
            Data[4] = 0x00;
            Data[5] = 0x03;
            Data[6] = 0x06;
            Data[7] = 0x00;
            Data[8] = 0x00;
            Data[9] = 0x00;
            // With no selection, the value last read into DP is sent unchanged. Otherwise the item
            // index is the value, so "50Hz" sends 1.
            Data[10] = cbxFilterRejection.SelectedIndex < 0 ? DP.AI_ADC_FLT[0] : Convert.ToByte(cbxFilterRejection.SelectedIndex);
            Data[11] = 0x00;
            Data[12] = cbxWireDetection.SelectedIndex < 0 ? DP.AI_BRK_DET[0] : Convert.ToByte(cbxWireDetection.SelectedIndex);

            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//transaction
                Header[1] = 0x00;//transaction
                Header[2] = 0x00;//free
                Header[3] = 0x00;//free
                Header[4] = 0x00;//length
                Header[5] = Length;//length
                System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    uResult = 1;
                }
                catch
                {
                    uResult = 0;
                }

                if (uResult == 0)
                {
                    PutMeesageToLog("Device Setting Error !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x10)
                        {
                            PutMeesageToLog("Device Setting Error !");
                        }
                        else
                        {
                            // The format register was written as 0, so the cache is set to 0 as
                            // well.
                            DP.AI_MOD_FMT[0] = 0;
                            DP.AI_ADC_FLT[0] = Data[10];
                            DP.AI_BRK_DET[0] = Data[12];
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Device Setting Error !"); 
                    }

                    SendConfirmCMD(0xFF, 0x504A);
                }
            }

            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            #endregion
        }

        private void timerRefreshCNTStatus_Tick(object sender, EventArgs e)
        {
            // Polled once a second so the title follows connects and disconnects made by the
            // reconnect thread and the failure counter.
            if (TCPSoc.bConnected)
            {
                this.Text = "WF-2017 Diagnostic (" + _ipAddress + ") - Connect";
            }
            else
                this.Text = "WF-2017 Diagnostic (" + _ipAddress + ") - Disconnect";
        }
        private void PutMeesageToLog(string i_szLog)
        {
            // Each entry is timestamped, and selecting the last one scrolls the list to it;
            // entries accumulate until Log Clear.
            lbLog.Items.Add(DateTime.Now.ToString() + " : " + i_szLog);
            lbLog.SelectedIndex = lbLog.Items.Count - 1;
        }

        private void LogClr_Click(object sender, EventArgs e)
        {
            lbLog.Items.Clear();
        }
        /// <summary>
        /// Shows the raw byte and lights the lamps by range. 0 leaves all three black; 1–40 lights
        /// green, yellow and red; 41–60 lights yellow and red; 61–80 lights red only; above 80
        /// leaves all black. For example, 50 lights two lamps.
        /// </summary>
        private void DisplayRSSI(byte RSSIval)
        {
            txtRSSI.Text = RSSIval.ToString();

            if(RSSIval ==0)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Black];
            }
            else if(RSSIval >0 && RSSIval<=40)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Green];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Yellow];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Red];
            }
            else if(RSSIval >40 && RSSIval<=60)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Yellow];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Red];
            }
            else if(RSSIval >60 && RSSIval<=80)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Red];
            }
            else if(RSSIval >80)
            {
                RSSI[0].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[1].Image = imgLEDList.Images[(int)ImgList.LED_Black];
                RSSI[2].Image = imgLEDList.Images[(int)ImgList.LED_Black];
            }
        }
        /// <summary>
        /// Reads one register to show signal strength, pausing polling around the request.
        /// </summary>
        private void btnGetRSSI_Click(object sender, EventArgs e)
        {
            byte    Length = 0;
            byte[]  Data = new byte[255];
            byte[]  Header = new byte[8];
            ushort   uResult = 0;

            #region Stop the Input Module's Infomation
            timerReqCmd.Stop();
            timerReqCmd.Enabled = false;
            #endregion

            #region Payload Clear
            Array.Clear(Data, 0, 255);
            #endregion

            // Function 3 read of one register at 0x00F6, so six bytes follow the length field.
            Length = 6;
            Data[0] = DP.NetID[0];
            Data[1] = 0x03;
            Data[2] = 0x00;
            Data[3] = 0xF6;
            Data[4] = 0x00;
            Data[5] = 0x01;

            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
            }
            else
            {
                Header[0] = 0x00;//transaction
                Header[1] = 0x00;//transaction
                Header[2] = 0x00;//free
                Header[3] = 0x00;//free
                Header[4] = 0x00;//length
                Header[5] = Length;//length
                System.Array.Copy(Header, 0, TCPSoc.SendBufer, 0, 6);
                System.Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Length);

                try
                {
                    TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                    uResult = 1;
                }
                catch
                {
                    uResult = 0;
                }

                if (uResult == 0)
                {
                    PutMeesageToLog("Configuration Error !");
                }
                else
                {
                    TCPSoc.ReceiveBufer = new byte[256];
                    try
                    {
                        TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
                        if (TCPSoc.ReceiveBufer[6] != DP.NetID[0] || TCPSoc.ReceiveBufer[7] != 0x03)
                        {
                            PutMeesageToLog("Get RSSI Error !");
                        }
                        else
                        {
                            // For one register the byte count is at byte 8 and the value at 9
                            // (high) and 10 (low). Only the low byte is shown: 0x0037 shows 55.
                            DisplayRSSI(TCPSoc.ReceiveBufer[10]);
                        }
                    }
                    catch
                    {
                        PutMeesageToLog("Get RSSI Error !");
                    }
                }
            }
            
            #region Start the Input Module's Infomation
            timerReqCmd.Start();
            timerReqCmd.Enabled = true;
            #endregion
        }

    }


}
