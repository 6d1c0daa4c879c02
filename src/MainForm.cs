/*
 * Finds devices by sending a UDP search query, parses the text replies into a DataTable bound to
 * the grid, and opens a diagnostic or configuration dialog for the selected row. MainForm_Load
 * builds the sockets, the query packet and the table columns. A scan button clears the ARP cache,
 * starts the UDP hoster and arms tmSearch. On its tick, each buffered reply goes through
 * ReceiveUDPSearch, which fills the public NAME…MBID fields or the SSID arrays; the tick handler
 * copies those into a grid row or the SSIDList combo. The diagnostic handler reads the selected
 * row back by column index, so it depends on the column order fixed in MainForm_Load.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;

namespace WF2KUtility
{
    public partial class MainForm : Form
    {
        // + +------------------+--------------------+-----+------+-----------------+-------------+-----------+----------+
        // | | Name            | Alias              | LOCK| DHCP | IP              | Mask        | Gateway   | MAC      |
        // | +------------------+--------------------+-----+------+-----------------+-------------+-----------+----------+
        // |> LANNOTRA7188E,80,WF-2000-I,WF7188,LOCK=0,DHCP=1,IP=192.168.255.1,MASK=255.255.255.0,GATEWAY=192.168.255.254,MAC=1C:95:5D:00:00:A4,MBID=1234567890ABCDEFC\r\n |> LANNOTRA7188E,80 WF-2060-D,WF7188-EIP,LOCK=0,DHCP=1,IP=192.168.255.1,MASK=255.255.255.0,GATEWAY=192.168.255.254,MAC=1C:95:5D:00:00:A4,MBID=1234567890ABCDEFC\r\n         //LANNOTRA7188E,00
        //LANNOTRA7188E,00
        // + +------------------+--------------------+-----+------+-----------------+-------------+-----------+----------+
        private const int SEARCH_BUFFER_SIZE             = 20;

        public int DO_Value = -1;//AO,AI == -1; DO = > 0; 

        #region Global object declaration
        /// <summary>
        /// One parameter object reused by every diagnostic dispatch and by btnDeviceConfig_Click;
        /// fields a later branch does not overwrite keep the values an earlier selection left in
        /// it.
        /// </summary>
        DevicePar DP = new DevicePar();
        /// <summary>
        /// One socket object handed to the WF dialogs and to NetworkConfig; btnDeviceConfig_Click
        /// sets its DirectConfig flag to true and nothing in this class sets it back.
        /// </summary>
        TCPSocket TCPSoc = new TCPSocket();
        #endregion

        #region Global variable declaration

        /// <summary>
        /// These three are created in MainForm_Load, not in the constructor, so the scan handlers
        /// rely on Load having run first.
        /// </summary>
        public TcpSocketHoster      mTcpSocketHoster;
        private TUdpSocketHoster    mTUdpSocketHoster;
        /// <summary>
        /// Holds the search query bytes together with the target address and port; passed to Start
        /// on every network scan.
        /// </summary>
        private UDPPacketBuffer     mUDPPacketBuffer;

        /// <summary>
        /// Raw reply packets, stored at the index of the grid row they produced, so row n's packet
        /// is srhBuffer[n]; it has SEARCH_BUFFER_SIZE (20) slots.
        /// </summary>
        private byte[][] srhBuffer;
        /// <summary>
        /// Bound to dgvDeviceList; its column order (0 Name, 1 Alias, 2 IP, 3 Mask, 4 Gateway, 5
        /// MAC, 6 Net ID, 7 DHCP) is what the Cells[] indexes in btnDiagnostic_Click read.
        /// </summary>
        public readonly DataTable mDataTable = new DataTable();
        /// <summary>
        /// These index values do not follow mDataTable's columns, where column 1 is Alias and
        /// column 2 is IP.
        /// </summary>
        public static int IDX_COLUMN_CHANNEL = 0;//order > mDataTable.Add
        public static int IDX_COLUMN_TYPE = 1;//order > mDataTable.Add
        public static int IDX_COLUMN_VALUE = 2;
        public static int IDX_COLUMN_CH_STATUS = 3;
        public static int NUM_DATACOLUMN = 4;

        /// <summary>
        /// Scratch fields overwritten by each type-1 parse in ReceiveUDPSearch and read straight
        /// after by tmSearch_Tick; they hold only the last device reply parsed.
        /// </summary>
        public string NAME;
        public string ALIAS;
        public string LOCK;
        public string DHCP;
        public string IP;
        public string MASK;
        public string GATEWAY;
        public string MAC;
        public string MBID;

        /// <summary>
        /// Entry count from the last SSID reply; the three arrays below hold entries 0 to
        /// SSIDNum-1, each array being 20 long.
        /// </summary>
        private int SSIDNum = 0;
        public string[] tmpSSID = new string[SEARCH_BUFFER_SIZE];
        public string[] tmpRSSI = new string[SEARCH_BUFFER_SIZE];
        public string[] tmpSECU = new string[SEARCH_BUFFER_SIZE];

        /// <summary>
        /// Each field keeps the last dialog of its kind; every click creates a fresh instance.
        /// </summary>
        private formDiagnostic_2042 eipDiagnostic_2042;
        private formDiagnostic_2051 eipDiagnostic_2051;
        private formDiagnostic_2060 eipDiagnostic_2060;
        private formDiagnostic_2055 eipDiagnostic_2055;
        private formDiagnostic_2017 Diagnostic_2017;
        private formDiagnostic_2019 Diagnostic_2019;
        private NetworkConfig Diagnostic_NetworkConfig;



        #endregion

        public MainForm()
        {
            InitializeComponent();
        }

        public void AddMenuItemForTester(int itemCount, string ipAddress)
        {
        }

        private void AdapterEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the TCP hoster with argument 0 and the UDP hoster on port 54321, and encodes the
        /// query "LANNOTRA7188E,00\r" as ASCII, addressed to the SearchAddress app setting on port
        /// 57188.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();

            mTcpSocketHoster    = new TcpSocketHoster(0);
            mTUdpSocketHoster   = new TUdpSocketHoster(54321);
            byte[]  tByte       = ascii.GetBytes("LANNOTRA7188E,00\r");
            mUDPPacketBuffer    = new UDPPacketBuffer(tByte, System.Configuration.ConfigurationManager.AppSettings["SearchAddress"], 57188);

            // Columns are added before the table is bound, so the grid generates its columns in
            // this same order.
            mDataTable.Columns.Add("Name",      typeof(string));
            mDataTable.Columns.Add("Alias",     typeof(string));
            mDataTable.Columns.Add("IP",        typeof(string));
            mDataTable.Columns.Add("Mask",      typeof(string));
            mDataTable.Columns.Add("Gateway",   typeof(string));
            mDataTable.Columns.Add("MAC",       typeof(string));
            mDataTable.Columns.Add("Net ID",    typeof(string));
            mDataTable.Columns.Add("DHCP",      typeof(string));
            srhBuffer           = new byte[SEARCH_BUFFER_SIZE][];
            // Binding creates one grid column per table column, which is why the widths below can
            // be set by index 0 to 7.
            dgvDeviceList.DataSource = mDataTable;

            //Set display format
            this.dgvDeviceList.Columns[7].Width = 55;
            this.dgvDeviceList.Columns[6].Width = 55;
            this.dgvDeviceList.Columns[5].Width = 125;
            this.dgvDeviceList.Columns[4].Width = 100;
            this.dgvDeviceList.Columns[3].Width = 100;
            this.dgvDeviceList.Columns[2].Width = 100;
            this.dgvDeviceList.Columns[1].Width = 150;
            this.dgvDeviceList.Columns[0].Width = 60;

            //Disable diagnostic button
            btnDiagnostic.Enabled = false;

            // Disable DataGridView sorting.
            for (int i = 0; i < dgvDeviceList.Columns.Count; i++)
            {
                // With sorting off, grid rows stay in insertion order, the same order in which
                // srhBuffer slots were filled.
                dgvDeviceList.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        /// <summary>
        /// Runs cARP.bat from the application folder; Start returns without waiting for the batch
        /// to finish, and disposing the Process releases only the handle, not the running batch. If
        /// the file is missing, Start throws and the calling click handler stops before its scan
        /// begins.
        /// </summary>
        public void ClearARP()
        {
            string Batname = Application.StartupPath + "\\"+ "cARP.bat";
            ProcessStartInfo cmdBat = new ProcessStartInfo(Batname);

            using (Process p = new Process())
            {
                p.StartInfo = cmdBat;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
            }
        }

        /// <summary>
        /// Also wired to both network-scan menu items. Disables both buttons, arms the timer (4000
        /// ms, set in the designer), empties the table and starts the UDP search; replies are only
        /// read when the timer ticks. srhBuffer is not cleared, but its slots are overwritten from
        /// index 0 as rows are re-added.
        /// </summary>
        public void btnNetworkScan_Click(object sender, EventArgs e)
        {
            ClearARP();
            btnDiagnostic.Enabled = false;
            btnNetworkScan.Enabled = false;
            tmSearch.Enabled = true;
            mDataTable.Clear();
            mTUdpSocketHoster.Start(mUDPPacketBuffer);
         }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About about = new About();
            about.ShowDialog();
        }

        
        /// <summary>
        /// Works as a one-shot: the timer disables itself on its first tick, so each scan waits one
        /// interval and then collects everything buffered in that window.
        /// </summary>
        private void tmSearch_Tick(object sender, EventArgs e)
        {
            int i = 0;

            mTUdpSocketHoster.Stop();
            btnNetworkScan.Enabled = true;
            btnDiagnostic.Enabled = true;
            tmSearch.Enabled = false;

            if (mTUdpSocketHoster.GetBufferCount > 0)
            {
                byte[][] Buffer = mTUdpSocketHoster.GetBufferDArray;

                 for (i = 0; i < mTUdpSocketHoster.GetBufferCount; i++)
                 {
                     // Result 1 is a device reply; its packet is saved at Rows.Count before the
                     // Add, so with 2 rows present it lands in srhBuffer[2] and becomes row 2.
                     if (ReceiveUDPSearch(Buffer[i]) == 1)
                     {
                         srhBuffer[mDataTable.Rows.Count] = Buffer[i];

                         // Values follow the table's column order, so MBID fills the Net ID column
                         // and DHCP comes last.
                         mDataTable.Rows.Add(new Object[]
                                                { 
                                                    NAME, ALIAS, IP, MASK, GATEWAY, MAC, MBID,DHCP
                                                });
                     }
                     else if (ReceiveUDPSearch(Buffer[i]) == 2)
                     {
                         // Result 2 is an SSID reply; the parse runs again in the else-if
                         // condition, which refills the arrays from the same packet. Each combo
                         // entry reads SSID / SECU / RSSI.
                         SSIDList.Items.Clear();
                         for (int j = 0; j < SSIDNum; j++)
                         {
                             SSIDList.Items.Add(tmpSSID[j] + " / " + tmpSECU[j] + " / " + tmpRSSI[j]);
                             
                         }
                         // Selects the first entry only when the reply listed at least one
                         // network.
                         if (SSIDNum > 0) SSIDList.SelectedIndex = 0;      
                         // Adds a grid row whose Name and Alias cells are the first two SSIDs, so
                         // the scan does not count as empty.
                         mDataTable.Rows.Add(new Object[]
                                                { 
                                                    tmpSSID[0],tmpSSID[1]     
                                                }); 

                     }

                 }
            }
            else
            {
                // No replies arrived, so the diagnostic button stays off.
                btnDiagnostic.Enabled = false;
            }

            // The final enable decision rests on the grid row count and overrides the earlier
            // settings; rows added from SSID replies count too.
            if (dgvDeviceList.RowCount == 0)
            {
                MessageBox.Show("Can not find any modules.", "", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                btnDiagnostic.Enabled = false;
            }else
                btnDiagnostic.Enabled = true;

        }


        /// <summary>
        /// Also runs on every grid cell click. It acts only when TcpSocketHoster reports no IP
        /// conflict and a row is current, then dispatches on an exact, case-sensitive match of the
        /// Name cell. The first four branches pass only the IP cell and this form; the last two
        /// also fill DP from the row. A name matching no branch does nothing.
        /// </summary>
        private void btnDiagnostic_Click(object sender,EventArgs e)
        {
            if (TcpSocketHoster.IsIPConflict == false && dgvDeviceList.CurrentRow != null)
            {
                if (dgvDeviceList.CurrentRow.Cells[0].Value.ToString().Equals("EIP_2042"))
                {
                    eipDiagnostic_2042 = new formDiagnostic_2042(dgvDeviceList.CurrentRow.Cells[2].Value.ToString());
                    eipDiagnostic_2042.Text = "Diagnostic (" + dgvDeviceList.CurrentRow.Cells[2].Value.ToString() + ")";
                    eipDiagnostic_2042.mMainForm = this;
                    eipDiagnostic_2042.ShowDialog();
                    return;
                }
                if (dgvDeviceList.CurrentRow.Cells[0].Value.ToString().Equals("EIP_2051"))
                {
                    eipDiagnostic_2051 = new formDiagnostic_2051(dgvDeviceList.CurrentRow.Cells[2].Value.ToString());
                    eipDiagnostic_2051.Text = "Diagnostic (" + dgvDeviceList.CurrentRow.Cells[2].Value.ToString() + ")";
                    eipDiagnostic_2051.mMainForm = this;
                    eipDiagnostic_2051.ShowDialog();
                    return;
                }
                if (dgvDeviceList.CurrentRow.Cells[0].Value.ToString().Equals("EIP_2060"))
                {
                    eipDiagnostic_2060 = new formDiagnostic_2060(dgvDeviceList.CurrentRow.Cells[2].Value.ToString());
                    eipDiagnostic_2060.Text = "Diagnostic (" + dgvDeviceList.CurrentRow.Cells[2].Value.ToString() + ")";
                    eipDiagnostic_2060.mMainForm = this;
                    eipDiagnostic_2060.ShowDialog();
                    return;
                }
                
                if (dgvDeviceList.CurrentRow.Cells[0].Value.ToString().Equals("EIP_2055"))
                {
                    eipDiagnostic_2055 = new formDiagnostic_2055(dgvDeviceList.CurrentRow.Cells[2].Value.ToString());
                    eipDiagnostic_2055.Text = "Diagnostic (" + dgvDeviceList.CurrentRow.Cells[2].Value.ToString() + ")";
                    eipDiagnostic_2055.mMainForm = this;
                    eipDiagnostic_2055.ShowDialog();
                    return;
                }
               

                // The two WF branches below fill DP identically except for how SSID is built; any
                // cell that fails to parse throws before the dialog opens.
                if (dgvDeviceList.CurrentRow.Cells[0].Value.ToString().Equals("WF-2019"))
                {
                    string strdot = "";
                    string[] Ipdot;

                    // Encodes the name in the system default code page, then resizes to 20 bytes,
                    // which pads with zeros here.
                    DP.SSID = System.Text.Encoding.Default.GetBytes("WF-2019");
                    Array.Resize(ref DP.SSID, SEARCH_BUFFER_SIZE);


                    // Net ID and DHCP are parsed as decimal bytes; a non-numeric value or one
                    // above 255 throws.
                    DP.NetID[0]                      = Convert.ToByte(dgvDeviceList.CurrentRow.Cells[6].Value.ToString());
                    DP.DHCP[0]                      = Convert.ToByte(dgvDeviceList.CurrentRow.Cells[7].Value.ToString());
                    
                    //Set IP Address
                    strdot = dgvDeviceList.CurrentRow.Cells[2].Value.ToString();
                    Ipdot = strdot.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    DP.IPaddr[0] = Convert.ToByte(Ipdot[3]);
                    DP.IPaddr[1] = Convert.ToByte(Ipdot[2]);
                    DP.IPaddr[2] = Convert.ToByte(Ipdot[1]);
                    DP.IPaddr[3] = Convert.ToByte(Ipdot[0]);
                    //Set Mask
                    strdot = dgvDeviceList.CurrentRow.Cells[3].Value.ToString();
                    Ipdot = strdot.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    DP.Netmask[0] = Convert.ToByte(Ipdot[3]);
                    DP.Netmask[1] = Convert.ToByte(Ipdot[2]);
                    DP.Netmask[2] = Convert.ToByte(Ipdot[1]);
                    DP.Netmask[3] = Convert.ToByte(Ipdot[0]);
                    //Set gateway
                    strdot = dgvDeviceList.CurrentRow.Cells[4].Value.ToString();
                    Ipdot = strdot.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    DP.Gateway[0] = Convert.ToByte(Ipdot[3]);
                    DP.Gateway[1] = Convert.ToByte(Ipdot[2]);
                    DP.Gateway[2] = Convert.ToByte(Ipdot[1]);
                    DP.Gateway[3] = Convert.ToByte(Ipdot[0]);
                    //Set MAC Address
                    strdot = dgvDeviceList.CurrentRow.Cells[5].Value.ToString();
                    // The MAC keeps its order and is parsed as hex: "0A:0B:0C:0D:0E:0F" gives
                    // MACaddr[0] = 0x0A through MACaddr[5] = 0x0F.
                    Ipdot = strdot.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    DP.MACaddr[0] = Byte.Parse(Ipdot[0], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[1] = Byte.Parse(Ipdot[1], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[2] = Byte.Parse(Ipdot[2], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[3] = Byte.Parse(Ipdot[3], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[4] = Byte.Parse(Ipdot[4], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[5] = Byte.Parse(Ipdot[5], System.Globalization.NumberStyles.HexNumber);

                    // Unlike the first four branches, this dialog gets DP and the shared socket
                    // but no reference to this form.
                    Diagnostic_2019 = new formDiagnostic_2019(dgvDeviceList.CurrentRow.Cells[2].Value.ToString(), DP, TCPSoc);
                    Diagnostic_2019.Text = "WF-2019 Diagnostic (" + dgvDeviceList.CurrentRow.Cells[2].Value.ToString() + ")";
                    Diagnostic_2019.ShowDialog();
                    return;
                 }
                // Builds SSID as a zeroed 20-byte array with the seven name characters written one
                // by one, which gives the same bytes that encode-and-resize gives for an ASCII
                // name.
                if (dgvDeviceList.CurrentRow.Cells[0].Value.ToString().Equals("WF-2017"))
                {
                       string strdot = "";
                       string[] Ipdot;
                       
                       DP.SSID = new byte[SEARCH_BUFFER_SIZE];
                       DP.SSID[0] = (byte)'W';
                       DP.SSID[1] = (byte)'F';
                       DP.SSID[2] = (byte)'-';
                       DP.SSID[3] = (byte)'2';
                       DP.SSID[4] = (byte)'0';
                       DP.SSID[5] = (byte)'1';
                       DP.SSID[6] = (byte)'7';

                       DP.NetID[0] = Convert.ToByte(dgvDeviceList.CurrentRow.Cells[6].Value.ToString());
                       DP.DHCP[0] = Convert.ToByte(dgvDeviceList.CurrentRow.Cells[7].Value.ToString());
                       
                    //Set IP Address
                    strdot = dgvDeviceList.CurrentRow.Cells[2].Value.ToString();
                    Ipdot = strdot.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    DP.IPaddr[0] = Convert.ToByte(Ipdot[3]);
                    DP.IPaddr[1] = Convert.ToByte(Ipdot[2]);
                    DP.IPaddr[2] = Convert.ToByte(Ipdot[1]);
                    DP.IPaddr[3] = Convert.ToByte(Ipdot[0]);
                    //Set Mask
                    strdot = dgvDeviceList.CurrentRow.Cells[3].Value.ToString();
                    Ipdot = strdot.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    DP.Netmask[0] = Convert.ToByte(Ipdot[3]);
                    DP.Netmask[1] = Convert.ToByte(Ipdot[2]);
                    DP.Netmask[2] = Convert.ToByte(Ipdot[1]);
                    DP.Netmask[3] = Convert.ToByte(Ipdot[0]);
                    //Set gateway
                    strdot = dgvDeviceList.CurrentRow.Cells[4].Value.ToString();
                    Ipdot = strdot.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    DP.Gateway[0] = Convert.ToByte(Ipdot[3]);
                    DP.Gateway[1] = Convert.ToByte(Ipdot[2]);
                    DP.Gateway[2] = Convert.ToByte(Ipdot[1]);
                    DP.Gateway[3] = Convert.ToByte(Ipdot[0]);
                    //Set MAC Address
                    strdot = dgvDeviceList.CurrentRow.Cells[5].Value.ToString();
                    Ipdot = strdot.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    DP.MACaddr[0] = Byte.Parse(Ipdot[0], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[1] = Byte.Parse(Ipdot[1], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[2] = Byte.Parse(Ipdot[2], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[3] = Byte.Parse(Ipdot[3], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[4] = Byte.Parse(Ipdot[4], System.Globalization.NumberStyles.HexNumber);
                    DP.MACaddr[5] = Byte.Parse(Ipdot[5], System.Globalization.NumberStyles.HexNumber);

                    Diagnostic_2017 = new formDiagnostic_2017(dgvDeviceList.CurrentRow.Cells[2].Value.ToString(), DP, TCPSoc);
                    Diagnostic_2017.Text = "WF-2017 Diagnostic (" + dgvDeviceList.CurrentRow.Cells[2].Value.ToString() + ")";
                    Diagnostic_2017.ShowDialog();
                    return;
                     }

            }
            else 
                return;
        }    

        /// <summary>
        /// Any mouse click on a cell, including a right click, immediately runs the diagnostic
        /// dispatch for the current row.
        /// </summary>
        private void dgvDeviceList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            btnDiagnostic_Click(sender,e);
        }

        /// <summary>
        /// Decodes the packet as ASCII and returns 1 for a device reply, 2 for an SSID list and 0
        /// otherwise, storing the parsed values in this form's fields as a side effect. A device
        /// reply needs the text before "NAME=" to be exactly "LANNOTRA7188E,80,". The name's part
        /// before the first '-' must be "WF", else the result is 0. Each field is the text after
        /// the first "KEY=" up to the next comma.
        /// </summary>
        public int ReceiveUDPSearch(byte[] rxbuf)
        {
            string strMsg;
            string boardstr;
            string[] bstrarr;
            string strbuf;
            string ans;
            int j;

            strMsg = System.Text.Encoding.ASCII.GetString(rxbuf);

            bstrarr = strMsg.Split(new string[] { "NAME=" }, StringSplitOptions.RemoveEmptyEntries);
            boardstr = bstrarr[0];




            // For "LANNOTRA7188E,80,NAME=WF-A,ALIAS=B,…" the prefix matches, NAME becomes "WF-A",
            // and splitting on '-' yields "WF", so parsing continues.
            if (boardstr == "LANNOTRA7188E,80,")
            {
                strbuf = bstrarr[1];
                bstrarr = strbuf.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                NAME = bstrarr[0];

                boardstr = NAME;
                bstrarr = boardstr.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);

                if (bstrarr[0] != "WF")
                {
                    return 0;
                }

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "ALIAS=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                ALIAS = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "LOCK=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                LOCK = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "DHCP=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                DHCP = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "IP=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                IP = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "MASK=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                MASK = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "GATEWAY=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                GATEWAY = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "MAC=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                bstrarr = ans.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                MAC = bstrarr[0];

                strbuf = strMsg;
                bstrarr = strbuf.Split(new string[] { "MBID=" }, StringSplitOptions.RemoveEmptyEntries);
                ans = bstrarr[1];
                // MBID is read up to CRLF instead of a comma; with no CRLF it takes the rest of
                // the string.
                bstrarr = ans.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                MBID = bstrarr[0];


                return 1;
            }
            else
            {
                // The SSID reply must have exactly "LANNOTRA7188E,60," before "SSIDNum="; the
                // count is the text up to the first ';'. Each list after "SSID=", "RSSI=" and
                // "SECU=" is split on ';' and only the first SSIDNum items are kept:
                // "SSIDNum=2;SSID=A;B;RSSI=…" gives tmpSSID {A, B}.
                bstrarr = strMsg.Split(new string[] { "SSIDNum=" }, StringSplitOptions.RemoveEmptyEntries);
                boardstr = bstrarr[0];
                if (boardstr == "LANNOTRA7188E,60,")
                {
                    strbuf = bstrarr[1];
                    bstrarr = strbuf.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    SSIDNum = Convert.ToInt32(bstrarr[0]);

                    strbuf = strMsg;
                    bstrarr = strbuf.Split(new string[] { "SSID=" }, StringSplitOptions.RemoveEmptyEntries);
                    bstrarr = bstrarr[1].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    // Only tmpSSID is cleared; the RSSI and SECU arrays may keep entries beyond
                    // SSIDNum, which tmSearch_Tick does not read because it loops only to SSIDNum.
                    Array.Clear(tmpSSID, 0, tmpSSID.Length);
                    for (j = 0; j < SSIDNum; j++)
                        tmpSSID[j] = bstrarr[j];

                    strbuf = strMsg;
                    bstrarr = strbuf.Split(new string[] { "RSSI=" }, StringSplitOptions.RemoveEmptyEntries);
                    bstrarr = bstrarr[1].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < SSIDNum; j++)
                        tmpRSSI[j] = bstrarr[j];


                    strbuf = strMsg;
                    bstrarr = strbuf.Split(new string[] { "SECU=" }, StringSplitOptions.RemoveEmptyEntries);
                    bstrarr = bstrarr[1].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    for (j = 0; j < SSIDNum; j++)
                        tmpSECU[j] = bstrarr[j];

                    return 2;
                }
                else
                {
                    return 0;
                }
            }

        }

        /// <summary>
        /// SSID scan: same ARP clear, timer and table reset as the network scan, but it asks the
        /// hoster for SSIDs and leaves the buttons enabled. Replies come through tmSearch_Tick,
        /// where type-2 results fill SSIDList.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ClearARP();
            tmSearch.Enabled = true;
            mDataTable.Clear();
            mTUdpSocketHoster.GetSSID();
        }

        /// <summary>
        /// Also wired to the Configuration menu item and needs no scan first. Opens NetworkConfig
        /// at the DirectConfigAddress app setting with the shared DP, which holds whatever the last
        /// WF diagnostic dispatch wrote, or its initial values if none ran.
        /// </summary>
        private void btnDeviceConfig_Click(object sender, EventArgs e)
        {
           
            TCPSoc.DirectConfig = true;
                Diagnostic_NetworkConfig = new NetworkConfig(System.Configuration.ConfigurationManager.AppSettings["DirectConfigAddress"], DP, TCPSoc);
                Diagnostic_NetworkConfig.Text = "NetworkConfig ";
                Diagnostic_NetworkConfig.ShowDialog();
                return;
           }
   
    }
}
