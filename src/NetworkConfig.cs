using System;
using System.Drawing;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace WF2KUtility
{
    /// <summary>
    /// Reads and writes the module's network block (holding registers 0x80..0xEA, one register per DevicePar byte)
    /// </summary>
    public class NetworkConfig : Form
    {
        /// <summary>
        /// Registers 0x80 through 0xEA are BLOCK_COUNT = 107 registers. Each register holds one
        /// DevicePar byte in its low half, so the field lengths in NetworkBlock must add up to 107.
        /// </summary>
        private const byte BLOCK_ADDRESS = 0x80;
        /// <summary>
        /// This must stay at most 127, because the write request carries 2 * BLOCK_COUNT (here 214)
        /// as a one-byte count. The 6-byte header plus 7 + 214 request bytes (227) must also fit
        /// the 255-byte send buffer.
        /// </summary>
        private const byte BLOCK_COUNT = 107;

        private string _ipAddress;
        private DevicePar DP;
        private TCPSocket TCPSoc;

        private Label labNetID;
        private Label labDHCP;
        private Label labIP;
        private Label labMask;
        private Label labGateway;
        private Label labMAC;
        private Label labWFMode;
        private Label labWLWM;
        private Label labWLCH;
        private Label labWLK;
        private Label labSSID;
        private NumericUpDown numNetID;
        private CheckBox chbxDHCP;
        private TextBox txtIP;
        private TextBox txtMask;
        private TextBox txtGateway;
        private TextBox txtMAC;
        private NumericUpDown numWFMode;
        private NumericUpDown numWLWM;
        private NumericUpDown numWLCH;
        private TextBox txtWLK;
        private TextBox txtSSID;
        private Button btnSet;
        private ListBox lbLog;

        public NetworkConfig(string ip, DevicePar DP, TCPSocket TCPSoc)
        {
            InitializeComponent();
            this._ipAddress = ip;
            this.DP = DP;
            this.TCPSoc = TCPSoc;
        }

        /// <summary>
        /// This is the register order of the block, and both read and write walk this list.
        /// Reordering or resizing a field shifts every register after it. Note that Gateway comes
        /// before Netmask here.
        /// </summary>
        private byte[][] NetworkBlock()
        {
            return new byte[][] { DP.NetID, DP.DHCP, DP.IPaddr, DP.Gateway, DP.Netmask, DP.MACaddr,
                                  DP.WFMode, DP.WLWM, DP.WLCH, DP.WLK, DP.SSID };
        }

        private void NetworkConfig_Load(object sender, EventArgs e)
        {
            // The reply has a 6-byte header, the unit at 6, the function at 7, the byte count at 8
            // and register data from 9. Each register is sent high byte first, and only the low
            // byte is kept.
            int idx = 9;

            // In direct mode this form opens its own connection, and FormClosed closes it again.
            if (TCPSoc.DirectConfig)
            {
                TCPSoc.TCP_connection(_ipAddress);
            }
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !");
                return;
            }

            // Reads holding registers (function 3) from 0x0080, quantity 107, addressed to the
            // current unit ID.
            byte[] Data = { DP.NetID[0], 0x03, 0x00, BLOCK_ADDRESS, 0x00, BLOCK_COUNT };
            // The byte count must equal 214, otherwise the copy below would take bytes that are
            // not part of the block.
            if (!SendModbusCMD(Data) || TCPSoc.ReceiveBufer[8] != 2 * BLOCK_COUNT)
            {
                PutMeesageToLog("Configuration Error !");
                return;
            }
            foreach (byte[] field in NetworkBlock())
            {
                for (int i = 0; i < field.Length; i++, idx += 2)
                {
                    field[i] = TCPSoc.ReceiveBufer[idx + 1];
                }
            }
            ShowDevicePar();
        }

        private void ShowDevicePar()
        {
            numNetID.Value = DP.NetID[0];
            chbxDHCP.Checked = DP.DHCP[0] != 0;
            txtIP.Text = AddressToString(DP.IPaddr);
            txtMask.Text = AddressToString(DP.Netmask);
            txtGateway.Text = AddressToString(DP.Gateway);
            txtMAC.Text = BitConverter.ToString(DP.MACaddr).Replace('-', ':');
            numWFMode.Value = DP.WFMode[0];
            numWLWM.Value = DP.WLWM[0];
            numWLCH.Value = DP.WLCH[0];
            txtWLK.Text = Encoding.ASCII.GetString(DP.WLK).TrimEnd('\0');
            txtSSID.Text = Encoding.ASCII.GetString(DP.SSID).TrimEnd('\0');
        }

        // IP bytes are kept in MainForm's order: [0] is the last octet
        private static string AddressToString(byte[] addr)
        {
            return addr[3] + "." + addr[2] + "." + addr[1] + "." + addr[0];
        }

        internal static bool StringToAddress(string str, byte[] addr, bool lastOctetFirst)
        {
            string[] dot = str.Trim().Split('.');
            byte[] tmp = new byte[4];
            if (dot.Length != 4)
                return false;
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(dot[i], out tmp[lastOctetFirst ? 3 - i : i]))
                    return false;
            }
            Array.Copy(tmp, addr, 4);
            return true;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Captured before NetID is overwritten below. The request goes to the unit ID the
            // module has now, while the new ID travels inside the block.
            byte unit = DP.NetID[0];
            byte[] ip = new byte[4], mask = new byte[4], gateway = new byte[4];

            // All three addresses are checked before DP is touched, so a bad entry leaves DP as it
            // was.
            if (!StringToAddress(txtIP.Text, ip, true))
            {
                PutMeesageToLog("Invalid IP Address !"); return;
            }
            if (!StringToAddress(txtMask.Text, mask, true))
            {
                PutMeesageToLog("Invalid Mask !"); return;
            }
            if (!StringToAddress(txtGateway.Text, gateway, true))
            {
                PutMeesageToLog("Invalid Gateway !"); return;
            }
            if (!TCPSoc.bConnected)
            {
                PutMeesageToLog("Wi-Fi Disconnected !"); return;
            }

            DP.NetID[0] = (byte)numNetID.Value;
            DP.DHCP[0] = Convert.ToByte(chbxDHCP.Checked);
            Array.Copy(ip, DP.IPaddr, 4);
            Array.Copy(mask, DP.Netmask, 4);
            Array.Copy(gateway, DP.Gateway, 4);
            DP.WFMode[0] = (byte)numWFMode.Value;
            DP.WLWM[0] = (byte)numWLWM.Value;
            DP.WLCH[0] = (byte)numWLCH.Value;
            // Cleared first so that a shorter text leaves zeros rather than the tail of the old
            // value; ShowDevicePar trims those zeros. Characters outside ASCII are stored as '?'.
            Array.Clear(DP.WLK, 0, DP.WLK.Length);
            Encoding.ASCII.GetBytes(txtWLK.Text, 0, txtWLK.Text.Length, DP.WLK, 0);
            Array.Clear(DP.SSID, 0, DP.SSID.Length);
            Encoding.ASCII.GetBytes(txtSSID.Text, 0, txtSSID.Text.Length, DP.SSID, 0);

            // Write multiple registers (function 0x10) from 0x0080. The frame is unit, function,
            // address, quantity, byte count, then 214 data bytes. High bytes stay zero, and the
            // field bytes go in the low bytes at 8, 10, 12, and so on.
            byte[] Data = new byte[7 + 2 * BLOCK_COUNT];
            Data[0] = unit;
            Data[1] = 0x10;
            Data[3] = BLOCK_ADDRESS;
            Data[5] = BLOCK_COUNT;
            Data[6] = 2 * BLOCK_COUNT;
            int idx = 8;
            foreach (byte[] field in NetworkBlock())
            {
                for (int i = 0; i < field.Length; i++, idx += 2)
                {
                    Data[idx] = field[i];
                }
            }

            // The single-register write to 0x00FF is sent only after the block write is
            // acknowledged.
            if (SendModbusCMD(Data) && SendModbusCMD(new byte[] { unit, 0x10, 0x00, 0xFF, 0x00, 0x01, 0x02, 0x50, 0x4A }))
                PutMeesageToLog("Network Configuration Done !");
            else
                PutMeesageToLog("Configuration Error !");
        }

        // Sends the request as a whole 255-byte buffer, as the diagnostics do; true when the reply echoes unit and function
        private bool SendModbusCMD(byte[] Data)
        {
            // Bytes 0 to 4 stay zero (transaction ID, protocol ID and the length high byte), and
            // byte 5 holds the length. Data must therefore be at most 249 bytes to fit after the
            // 6-byte header.
            TCPSoc.SendBufer = new byte[255];
            TCPSoc.SendBufer[5] = (byte)Data.Length;//length
            Array.Copy(Data, 0, TCPSoc.SendBufer, 6, Data.Length);
            TCPSoc.ReceiveBufer = new byte[256];
            try
            {
                TCPSoc.TcpSocket.Send(TCPSoc.SendBufer);
                TCPSoc.TcpSocket.Receive(TCPSoc.ReceiveBufer);
            }
            catch
            {
                return false;
            }
            // A Modbus exception reply sets the top bit of the function code and so fails this
            // check. Any send or receive exception also gives false.
            return TCPSoc.ReceiveBufer[6] == Data[0] && TCPSoc.ReceiveBufer[7] == Data[1];
        }

        private void NetworkConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a connection this form opened is closed. Shutdown errors are ignored, and
            // bConnected is cleared anyway so the next Load reconnects.
            if (TCPSoc.DirectConfig && TCPSoc.bConnected)
            {
                try
                {
                    TCPSoc.TcpSocket.Shutdown(SocketShutdown.Both);
                    TCPSoc.TcpSocket.Close();
                }
                catch
                {
                }
                TCPSoc.bConnected = false;
            }
        }

        private void PutMeesageToLog(string i_szLog)
        {
            lbLog.Items.Add(DateTime.Now.ToString() + " : " + i_szLog);
            // Selecting the newest entry keeps it scrolled into view.
            lbLog.SelectedIndex = lbLog.Items.Count - 1;
        }

        internal static Label AddLabel(Control parent, string text, int x, int y)
        {
            Label lab = new Label();
            lab.AutoSize = true;
            // Offset by 3 so the text lines up with the 22-pixel input on the same row.
            lab.Location = new Point(x, y + 3);
            lab.Text = text;
            parent.Controls.Add(lab);
            return lab;
        }

        internal static T AddInput<T>(Control parent, T ctl, int x, int y) where T : Control
        {
            ctl.Location = new Point(x, y);
            ctl.Size = new Size(200, 22);
            parent.Controls.Add(ctl);
            return ctl;
        }

        private Label AddLabel(string text, int row)
        {
            return AddLabel(this, text, 12, 12 + 28 * row);
        }

        private T AddInput<T>(T ctl, int row) where T : Control
        {
            return AddInput(this, ctl, 110, 12 + 28 * row);
        }

        /// <summary>
        /// Rows are 28 pixels apart starting at y = 12, so row 10 ends at 314, above the button at
        /// 320. The NumericUpDown maximum of 255 keeps the byte casts in btnSet_Click within range.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labNetID = AddLabel("Net ID", 0);
            this.numNetID = AddInput(new NumericUpDown(), 0);
            this.numNetID.Maximum = 255;
            this.labDHCP = AddLabel("DHCP", 1);
            this.chbxDHCP = AddInput(new CheckBox(), 1);
            this.chbxDHCP.Text = "Enable";
            this.labIP = AddLabel("IP Address", 2);
            this.txtIP = AddInput(new TextBox(), 2);
            this.labMask = AddLabel("Mask", 3);
            this.txtMask = AddInput(new TextBox(), 3);
            this.labGateway = AddLabel("Gateway", 4);
            this.txtGateway = AddInput(new TextBox(), 4);
            this.labMAC = AddLabel("MAC Address", 5);
            this.txtMAC = AddInput(new TextBox(), 5);
            this.txtMAC.ReadOnly = true;
            this.labWFMode = AddLabel("Wi-Fi Mode", 6);
            this.numWFMode = AddInput(new NumericUpDown(), 6);
            this.numWFMode.Maximum = 255;
            this.labWLWM = AddLabel("Encryption", 7);
            this.numWLWM = AddInput(new NumericUpDown(), 7);
            this.numWLWM.Maximum = 255;
            this.labWLCH = AddLabel("Channel", 8);
            this.numWLCH = AddInput(new NumericUpDown(), 8);
            this.numWLCH.Maximum = 255;
            this.labWLK = AddLabel("Key", 9);
            this.txtWLK = AddInput(new TextBox(), 9);
            this.txtWLK.MaxLength = 64;
            this.labSSID = AddLabel("SSID", 10);
            this.txtSSID = AddInput(new TextBox(), 10);
            this.txtSSID.MaxLength = 20;
            // 
            // btnSet
            // 
            this.btnSet = new Button();
            this.btnSet.Location = new Point(235, 320);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(75, 23);
            this.btnSet.Text = "Set";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            // 
            // lbLog
            // 
            this.lbLog = new ListBox();
            this.lbLog.Location = new Point(12, 352);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new Size(298, 80);
            // 
            // NetworkConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(322, 444);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.lbLog);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "NetworkConfig";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "NetworkConfig";
            this.FormClosed += new FormClosedEventHandler(this.NetworkConfig_FormClosed);
            this.Load += new EventHandler(this.NetworkConfig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
